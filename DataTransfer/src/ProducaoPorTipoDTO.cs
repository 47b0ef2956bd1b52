/*
 * Holds a list of types, each tied to a stock item by id and name, and a list of rows identifying
 * a year, farm, plot and optional variety, with an integer array of productions. Only replacing
 * the Tipos or Itens list raises change notification; edits to elements do not.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ProducaoPorTipoDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Tipo> tipos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Item> itens;

        public List<Tipo> Tipos { get => tipos; set { if (Equals(tipos, value)) return; tipos = value; NotifyPropertyChanged(nameof(Tipos)); } }
        public List<Item> Itens { get => itens; set { if (Equals(itens, value)) return; itens = value; NotifyPropertyChanged(nameof(Itens)); } }

        public class Tipo
        {
            public int Sequencia { get; set; }

            public int IdItemDeEstoque { get; set; }

            public string NomeDoItemDeEstoque { get; set; }
        }

        public class Item
        {
            public int IdLavoura { get; set; }

            public int IdAnoAgricola { get; set; }

            public int IdFazenda { get; set; }

            public int IdTalhao { get; set; }

            /// <summary>
            /// This is the only nullable id on the row, so a row may carry no variety.
            /// </summary>
            public int? IdVariedade { get; set; }

            public string AnoFormatado { get; set; }

            public string NomeDaFazenda { get; set; }

            public string CodigoDoTalhao { get; set; }

            public string NomeDoTalhao { get; set; }

            public string NomeDaVariedade { get; set; }

            /// <summary>
            /// Kept as a plain int array; nothing in this class sizes or fills it.
            /// </summary>
            public int[] Producoes { get; set; }
        }
    }
}
