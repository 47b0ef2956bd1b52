/*
 * Budget account natures: the same CREDORA and DEVEDORA texts as the accounting natures, plus
 * INDICADOR, all three returned by Naturezas in a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NaturezasDeContasDoBudget
    {
        public const string Credora = "CREDORA";
        public const string Devedora = "DEVEDORA";
        public const string Indicador = "INDICADOR";

        public static List<string> Naturezas
        {
            get
            {
                return new List<string>()
                {
                    Credora,
                    Devedora,
                    Indicador
                };
            }
        }
    }
}
