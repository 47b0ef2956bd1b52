/*
 * Holds the upper-case origin labels for incoming romaneios: the same two values as
 * OrigensDeRomaneios plus TERCEIROS.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class OrigensDeRomaneiosDeEntrada
    {
        public const string Lavoura = "LAVOURA";
        public const string Armazem = "ARMAZÉM";
        public const string Terceiros = "TERCEIROS";

        /// <summary>
        /// Builds a fresh three-item list on every read, in the order Lavoura, Armazem, Terceiros.
        /// </summary>
        public static List<string> Itens
        {
            get
            {
                List<string> lista = new List<string>();
                lista.Add(Lavoura);
                lista.Add(Armazem);
                lista.Add(Terceiros);
                return lista;
            }

        }
    }
}
