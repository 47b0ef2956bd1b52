/*
 * Names the four DF-e schema types by their exact case-sensitive identifiers; Tipos returns them
 * in a new list on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TipoDeSchemaDeDFe
    {
        public const string resNFe = "resNFe";
        public const string procNFe = "procNFe";
        public const string procEventoNFe = "procEventoNFe";
        public const string resEvento = "resEvento";

        public static List<string> Tipos =>
            new List<string> { resNFe, procNFe, procEventoNFe, resEvento };
    }
}
