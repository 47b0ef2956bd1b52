/*
 * Provides the three weather condition labels; Opcoes builds a new list on each read, in the order
 * clear, cloudy, rain.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class CondicoesAtmosfericas
    {
        public const string SemNuvens = "Sem nuvens";

        public const string Nublado = "Nublado";

        public const string Chuva = "Chuva";

        public static List<string> Opcoes
        {
            get
            {
                return new List<string> { SemNuvens, Nublado, Chuva };
            }
        }
    }
}
