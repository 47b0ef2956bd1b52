/*
 * Returns a split of payroll taxes: each item is one eSocial revenue id with its amount and the
 * cost centers it is spread over, each with its own amount.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RateioDeTributoSobreFolhaResponse
    {
        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdReceitaESocial { get; set; }
            public List<Rateio> Rateios { get; set; } = new List<Rateio>();
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Nothing here checks that the Rateios of an item add up to its Valor.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Rateio
        {
            public int IdCentroDeCustos { get; set; }
            public string NomeDoCentroDeCustos { get; set; }
            public decimal Valor { get; set; }
        }

        public List<Item> Itens { get; set; } = new List<Item>();
    }
}
