using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The fields of every agricultural year, one item per field, in the order of the tree
    /// (year, farm, plot, season, crop).
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeLavourasDTO
    {
        public List<Item> Itens { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Item
        {
            public int IdLavoura { get; set; }
            public int IdAnoAgricola { get; set; }
            public string NomeDoAnoAgricola { get; set; }
            public string Safra { get; set; }
            public int IdFazenda { get; set; }
            public string NomeDaFazenda { get; set; }
            public int IdTalhao { get; set; }
            public string CodigoDoTalhao { get; set; }
            public string NomeDoTalhao { get; set; }
            public int IdCultura { get; set; }
            public string NomeDaCultura { get; set; }
            public string NomeDaVariedade { get; set; }
            public decimal Area { get; set; }
        }
    }
}
