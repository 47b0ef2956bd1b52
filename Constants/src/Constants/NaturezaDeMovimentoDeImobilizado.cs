/*
 * Fixed-asset movement directions in sentence case with an accented Saída, so they do not equal
 * the upper-case directions of the other movement kinds.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NaturezaDeMovimentoDeImobilizado
    {
        public const string Entrada = "Entrada";
        public const string Saida = "Saída";

        public static List<string> Naturezas
        {
            get
            {
                List<string> naturezas = new List<string>();

                naturezas.Add(Entrada);
                naturezas.Add(Saida);

                return naturezas;
            }
        }
    }
}
