using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Constantes/valores possíveis dos perfis do ICMSIPI na EFD
    /// </summary>
    public class PerfisEFD
    {
        public const string A = "A";
        public const string B = "B";
        public const string C = "C";
        /// <summary>
        /// The list holds the literals "A", "B" and "C", which equal the constants above. A new
        /// list is built on each read.
        /// </summary>
        public static List<string> Perfis
        {
            get
            {
                List<string> cs = new List<string>() { "A", "B", "C" };
                return cs;
            }
        }
    }
}
