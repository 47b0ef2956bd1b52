/*
 * Lists the four flow-control labels for serial communication as text. Valores builds a fresh list
 * each time, in the order Xon/Xoff, Hardware, both, then None.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Constantes para a Comunicação Serial
    /// </summary>
    public class ControlesDeFluxo
    {
        public const string XonXoff = "Xon/Xoff";
        public const string Hardware = "Hardware";
        /// <summary>
        /// The combined option's label is the English text "Hardware and Xon/Xoff", so comparisons
        /// must use this exact string.
        /// </summary>
        public const string HardwareEXonXoff = "Hardware and Xon/Xoff";
        public const string None = "None";

        public static List<string> Valores
        {
            get
            {
                List<string> fluxos = new List<string>();
                fluxos.Add(ControlesDeFluxo.XonXoff);
                fluxos.Add(ControlesDeFluxo.Hardware);
                fluxos.Add(ControlesDeFluxo.HardwareEXonXoff);
                fluxos.Add(ControlesDeFluxo.None);
                return fluxos;
            }
        }

    }
}
