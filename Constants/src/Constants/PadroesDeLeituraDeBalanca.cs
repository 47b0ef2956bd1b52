/*
 * Names the five supported scale reading patterns as string constants and offers them together as
 * a list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class PadroesDeLeituraDeBalanca
    {
        public const string Linha = "Linha";
        public const string Caractere = "Caractere";
        public const string Toledo = "Toledo";
        public const string EPM = "EPM";
        public const string Matrix = "Matrix";

        /// <summary>
        /// A new list is built on every read, always in the fixed order Linha, Caractere, Toledo,
        /// EPM, Matrix, so editing it affects only that caller's copy.
        /// </summary>
        public static List<string> Padroes
        {
            get
            {
                List<string> lista = new List<string>();
                lista.Add(Linha);
                lista.Add(Caractere);
                lista.Add(Toledo);
                lista.Add(EPM);
                lista.Add(Matrix);
                return lista;
            }

        }
    }
}
