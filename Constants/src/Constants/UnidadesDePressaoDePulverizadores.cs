/*
 * Defines the sprayer pressure units PSI and BAR plus Nenhuma; Opcoes returns a new list with
 * Nenhuma first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class UnidadesDePressaoDePulverizadores
    {
        public const string Nenhuma = "";

        public const string PSI = "PSI";

        public const string BAR = "BAR";

        public static List<string> Opcoes
        {
            get
            {
                return new List<string> { Nenhuma, PSI, BAR };
            }
        }
    }
}
