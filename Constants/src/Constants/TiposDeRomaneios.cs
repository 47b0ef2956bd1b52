/*
 * Defines the three romaneio types and returns them in a new list per read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeRomaneios
    {
        /// <summary>
        /// Both reception values begin with a space, so comparisons must include it, and they never
        /// equal the TipoDeClassificacaoDeProduto texts.
        /// </summary>
        public const string RecepcaoPropria = " Recepção de produção própria";
        public const string RecepcaoTerceiros = " Recepção de produção de terceiros";
        public const string Expedicao = "Expedição";
        public static List<string> Tipos
        {
            get
            {
                return new List<string>() { TiposDeRomaneios.RecepcaoPropria, TiposDeRomaneios.RecepcaoTerceiros, TiposDeRomaneios.Expedicao };
            }
        }
    }
}
