/*
 * One moisture-meter model text, which Modelos returns as a single-entry list built anew on each
 * read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class ModelosDeDeterminadoresDeUmidade
    {
        public const string Motomco999FB = "Motomco 999FB";

        public static List<string> Modelos
        {
            get
            {
                return new List<string>()
                {
                    Motomco999FB
                };
            }
        }
    }
}
