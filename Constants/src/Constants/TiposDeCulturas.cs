/*
 * Two upper-case crop type labels, commercial and cover, which Tipos returns together in a new
 * list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeCulturas
    {
        public const string Comercial = "COMERCIAL";
        public const string Cobertura = "COBERTURA";

        public static List<string> Tipos { get { return new List<string>() { TiposDeCulturas.Comercial, TiposDeCulturas.Cobertura }; } }

    }
}
