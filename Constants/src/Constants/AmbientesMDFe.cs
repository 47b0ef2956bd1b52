/*
 * Holds the production and homologation labels for MDFe issuing. Ambientes returns both, in that
 * order, in a new list on every read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Ambientes de emissão do MDFe
    /// </summary>
    public class AmbientesMDFe
    {
        public const string Producao = "Produção";
        public const string Homologacao = "Homologação";

        public static List<string> Ambientes
        {
            get { return new List<string>() { AmbientesMDFe.Producao, AmbientesMDFe.Homologacao }; }
        }
    }
}
