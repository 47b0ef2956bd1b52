/*
 * Defines two upper-case origin labels for romaneios and returns them through Itens.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OrigensDeRomaneios
    {
        public const string Lavoura = "LAVOURA";
        public const string Armazem = "ARMAZÉM";

        /// <summary>
        /// Each read builds a new two-element list, Lavoura first, then Armazem.
        /// </summary>
        public static List<string> Itens
        {
            get
            {
                List<string> lista = new List<string>();
                lista.Add(Lavoura);
                lista.Add(Armazem);
                return lista;
            }
        }
    }
}
