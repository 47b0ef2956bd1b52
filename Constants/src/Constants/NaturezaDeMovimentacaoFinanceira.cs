/*
 * Financial-movement directions in upper case without accents, which Naturezas returns as Entrada
 * then Saida in a new list on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NaturezaDeMovimentacaoFinanceira
    {
        public const string Entrada = "ENTRADA";
        public const string Saida = "SAIDA";

        public static List<string> Naturezas
        {
            get
            {
                List<string> naturezas = new List<string>()
                {
                    Entrada,
                    Saida,
                };

                return naturezas;
            }
        }
    }
}
