/*
 * Labels payroll taxes, and Tipos returns a new list ordered INSS, IRRF, FGTS on each read. The
 * strings match those in TiposDeCompromissosDaFolhaDePagamento.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeTributosSobreFolha
    {
        
        public const string Inss = "INSS";
        public const string Irrf = "IRRF";
        public const string Fgts = "FGTS";

        public static List<string> Tipos
        {
            get
            {
                return new List<string>
                {
                    Inss,
                    Irrf,
                    Fgts
                };
            }
        }
    }
}
