using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RetornoFornecedorJMKDTO
    {
        public int IdCliente { get; set; }
        public string NumeroDaOS { get; set; }
    }
}
