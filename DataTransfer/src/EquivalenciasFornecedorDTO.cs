/*
 * List form of the supplier equivalences. Its Item has the same fields as
 * EquivalenciaFornecedorDTO minus the Id, and Itens stays null until assigned.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class EquivalenciasFornecedorDTO
    {
        public List<Item> Itens { get; set; }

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
