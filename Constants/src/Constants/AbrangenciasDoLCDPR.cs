/*
 * Defines the two LCDPR scope labels; Valores builds a new list on each call, with Individual
 * first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class AbrangenciasDoLCDPR
    {
        public const string Individual = "Individual";
        public const string Grupo = "Grupo (condomínio ou parceria)";

        public static List<string> Valores => new List<string> { Individual, Grupo };
    }
}
