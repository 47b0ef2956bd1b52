/*
 * Defines five parity names as strings and lists them through Valores.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class Paridades
    {
        public const string Even = "Even";
        public const string Odd = "Odd";
        public const string None = "None";
        public const string Mark = "Mark";
        public const string Space = "Space";

        /// <summary>
        /// Builds a new list on each read in the order Even, Odd, None, Mark, Space; each stored
        /// text equals its constant's name, so no mapping is needed to display it.
        /// </summary>
        public static List<string> Valores
        {
            get
            {
                List<string> lista = new List<string>();
                lista.Add(Even);
                lista.Add(Odd);
                lista.Add(None);
                lista.Add(Mark);
                lista.Add(Space);
                return lista;
            }
        }
    }
}
