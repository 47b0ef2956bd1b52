/*
 * Labels payroll obligations, and Tipos builds a fresh four-item list on each read in the order
 * Salarios, FGTS, INSS, IRRF. The last three strings equal the values in
 * TiposDeTributosSobreFolha, which lists them in a different order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeCompromissosDaFolhaDePagamento
    {

        public const string Salarios = "Salários";
        public const string FGTS = "FGTS";
        public const string INSS = "INSS";
        public const string IRRF = "IRRF";

        public static List<string> Tipos
        {
            get
            {
                List<string> tipos = new List<string>();
                tipos.Add(Salarios);
                tipos.Add(FGTS);
                tipos.Add(INSS);
                tipos.Add(IRRF);
                return tipos;
            }
        }
    }

}
