/*
 * Person kinds as upper-case texts, with JURIDICA listed first by Naturezas; unlike
 * FisicaJuridica, these are strings rather than integer codes.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NaturezaDePessoa
    {
        public const string Juridica = "JURIDICA";
        public const string Fisica = "FISICA";

        public static List<string> Naturezas
        {
            get
            {
                return new List<string>()
                {
                    Juridica,
                    Fisica,
                };
            }
        }
    }
}
