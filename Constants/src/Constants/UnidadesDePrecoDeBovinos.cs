/*
 * Cattle price units Kg, Arroba and Cabeca. Unidades returns a new three-item list in that order
 * on every read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class UnidadesDePrecoDeBovinos
    {
        public const string Kg = "Kg";
        public const string Arroba = "Arroba";
        public const string Cabeca = "Cabeça";

        public static List<string> Unidades
        {
            get
            {
                return new List<string>() { Kg, Arroba, Cabeca };
            }
        }
    }
}
