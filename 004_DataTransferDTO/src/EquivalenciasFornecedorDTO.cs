using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EquivalenciasFornecedorDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Classe { get; set; }
            public int IdEquivalente { get; set; }
            public int IdFornecedor { get; set; }
            public string Valor { get; set; }
        }
    }
}
