/*
 * Invoice due-date calculation methods, calendar days or business days, which Metodos returns as a
 * new two-item list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetodosDeCalculoVencimentoFaturas
    {
        public const string DiasCorridos = "Dias corridos";
        public const string DiasUteis = "Dias úteis";

        public static List<string> Metodos
        {
            get
            {
                return new List<string>()
                {
                    DiasCorridos,
                    DiasUteis
                };
            }
        }
    }
}
