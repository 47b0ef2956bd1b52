/*
 * Labels payroll event kinds and caches a list of Provento, Desconto and Tributo in a static field
 * that is filled on the first read of Tipos.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeEventosDeFolhaDePagamento
    {

        public const string Provento = "Provento";
        public const string Desconto = "Desconto";
        public const string Tributo = "Tributo ";
        public const string LiquidoAPagar = "Líquido a pagar";

        /// <summary>
        /// Null until the first read. After that, every caller gets this same instance, so an Add
        /// or Remove by one caller is seen by all.
        /// </summary>
        private static List<string> tipos;
        public static List<string> Tipos
        {
            get
            {
                if (tipos == null)
                    inicializa();
                return tipos;
            }
        }

        private static void inicializa()
        {
            tipos = new List<string>();
            tipos.Add(Provento);
            tipos.Add(Desconto);
            tipos.Add(Tributo);
        }
    }
}
