using System.Collections.Generic;

namespace Constants.Constants
{
    /// <summary>
    /// Constantes para a Comunicação Serial
    /// </summary>
    public class BitsDeParada
    {
        /// <summary>
        /// The values are text for display and storage. Their order in Valores is None, 1, 1,5, 2.
        /// </summary>
        public const string None = "None";
        public const string One = "1";
        public const string OnePointFive = "1,5"; // Atenção nessa virgula! é o padrao do Brasil, nos EUA é 1.5 (com ponto) e isso no array da erro
        public const string Two = "2";

        /// <summary>
        /// A new list is built on each read.
        /// </summary>
        public static List<string> Valores
        {
            get
            {
                List<string> parada = new List<string>();
                parada.Add(BitsDeParada.None);
                parada.Add(BitsDeParada.One);
                parada.Add(BitsDeParada.OnePointFive);
                parada.Add(BitsDeParada.Two);
                return parada;
            }
        }
    }
}
