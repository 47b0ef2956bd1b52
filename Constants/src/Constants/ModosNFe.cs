/*
 * Defines the normal and contingency NFe issuing modes. Modos returns both, normal first, in a new
 * list on every read, so callers may edit it without side effects.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Modos de emissão da NFe
    /// </summary>
    public class ModosNFe
    {
        public const string Normal = "Normal";
        public const string Contingencia = "Contingência";

        public static List<string> Modos
        {
            get 
            {
                return new List<string>()
                {
                    ModosNFe.Normal,
                    ModosNFe.Contingencia
                };
            }
        }
    }
}
