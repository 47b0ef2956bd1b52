/*
 * Holds the two criteria codes, ORIGEM and DESTINO; Criterios returns them in a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class CriteriosDePesoEClassificacaoDeContratos
    {
        public const string Origem = "ORIGEM";
        public const string Destino = "DESTINO";

        public static List<string> Criterios => new List<string> { Origem, Destino };
    }
}
