/*
 * Rebate posting modes, listed through Formas with the unset value first. These are mutable static
 * fields, not const, so they cannot serve as switch case labels, and Formas reads their current
 * values on each call.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class FormasDeLancamentoDeRebates
    {
        public static string NaoInformado = "";
        public static string NaoSeAplica = "Não se aplica";
        public static string Desconto = "Desconto";
        public static string Faturamento = "Faturamento";

        public static List<string> Formas
        {
            get
            {
                return new List<string>
                {
                    NaoInformado,
                    NaoSeAplica,
                    Desconto,
                    Faturamento,
                };
            }
        }
    }
}
