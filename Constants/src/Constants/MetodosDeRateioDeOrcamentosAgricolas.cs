/*
 * Holds the agricultural budget apportionment codes AREA and RECEITA plus the Selecione entry;
 * Niveis returns all three, with Selecione last.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class MetodosDeRateioDeOrcamentosAgricolas
    {
        public const string Area = "AREA";
        public const string Receita = "RECEITA";
        public const string Selecione = "";

        public static List<string> Niveis
        {
            get
            {
                return new List<string> { Area, Receita, Selecione };
            }
        }
    }
}
