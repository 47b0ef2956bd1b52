/*
 * Plain carrier of a plot list and an input list with per-entry doses. Unlike most DTOs here, it
 * does not derive from DTOBase and raises no change notification.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class QuadroDeInsumosAplicadosDTO
    {
        public List<Lavoura> Lavouras { get; set; }

        public List<Item> Itens { get; set; }

        public class Lavoura
        {
            public int Sequencia { get; set; }

            public int IdLavoura { get; set; }

            public string CodigoDoTalhao { get; set; }

            public decimal Area { get; set; }
        }

        public class Item
        {
            public int IdItemDeEstoque { get; set; }

            public string NomeDoItemDeEstoque { get; set; }

            public string AbreviaturaDaUnidadeDeMedida { get; set; }

            public decimal[] Doses { get; set; }

            /// <summary>
            /// Stored as given; nothing in this class derives it from Doses or Area.
            /// </summary>
            public decimal DoseMediaPonderada { get; set; }
        }
    }
}
