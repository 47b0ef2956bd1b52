/*
 * Defines the production and homologation environment labels for NF-e; Ambientes returns both in a
 * new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class AmbientesNFe
    {
        public const string Producao = "Produção";
        public const string Homologacao = "Homologação";

        public static List<string> Ambientes => new List<string> { Producao, Homologacao };
    }
}
