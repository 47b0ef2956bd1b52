/*
 * Labels the five purchase order types: purchase, general services, recurring services,
 * agricultural services and freight.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeOrdensDeCompras
    {
        public const string Compra = "Compra";

        public const string ServicosEmGeral = "Serviços em geral";

        public const string ServicosRecorrentes = "Serviços recorrentes";

        public const string ServicosAgricolas = "Serviços agrícolas";

        public const string Fretes = "Fretes";

        /// <summary>
        /// The getter is expression-bodied, so each read creates a new list in the declared order.
        /// </summary>
        public static List<string> Tipos => new List<string>
        {
            Compra, ServicosEmGeral, ServicosRecorrentes, ServicosAgricolas, Fretes
        };
    }
}
