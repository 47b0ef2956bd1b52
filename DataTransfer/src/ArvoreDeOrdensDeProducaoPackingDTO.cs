/*
 * A tree of packing houses, each with its years and each year with its months; all lists start
 * empty.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeOrdensDeProducaoPackingDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class NodePacking
        {
            public int IdPackingHouse { get; set; }
            public string NomeDaPackingHouse { get; set; }
            public List<NodeAno> Anos { get; set; } = new List<NodeAno>();
        }

        [AddINotifyPropertyChangedInterface]
        public class NodeAno
        {
            /// <summary>
            /// Each child node repeats its parents' keys, so a month node alone names its packing
            /// house, year and month.
            /// </summary>
            public int IdPackingHouse { get; set; }
            public int Ano { get; set; }
            public List<NodeMes> Meses { get; set; } = new List<NodeMes>();
        }

        [AddINotifyPropertyChangedInterface]
        public class NodeMes
        {
            public int IdPackingHouse { get; set; }
            public int Ano { get; set; }
            public int Mes { get; set; }
        }

        public List<NodePacking> Packings { get; set; } = new List<NodePacking>();
    }
}
