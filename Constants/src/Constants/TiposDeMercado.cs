/*
 * Defines the internal and external market labels; Opcoes builds a new two-item list on every
 * read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeMercado
    {
        public const string Interno = "Interno";
        public const string Externo = "Externo";

        public static List<string> Opcoes
        {
            get
            {
                return new List<string> { Interno, Externo };
            }
        }
    }
}
