/*
 * Cash generation result: a list of Item rows, each with a nature, an origin and a value, plus
 * entry, exit and result totals.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class GeracaoDeCaixaDTO
    {
        public List<Item> Itens { get; set; }
        public decimal ValorDasEntradas { get; set; }
        public decimal ValorDasSaidas { get; set; }
        /// <summary>
        /// Stored as set; nothing here derives it from ValorDasEntradas and ValorDasSaidas.
        /// </summary>
        public decimal Resultado { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public string Natureza { get; set; }
            public string Origem { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
