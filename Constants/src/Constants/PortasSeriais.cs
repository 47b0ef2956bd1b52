/*
 * Defines the serial port names COM1 through COM9 and lists them in ascending order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class PortasSeriais
    {
        public const string Com1 = "COM1";
        public const string Com2 = "COM2";
        public const string Com3 = "COM3";
        public const string Com4 = "COM4";
        public const string Com5 = "COM5";
        public const string Com6 = "COM6";
        public const string Com7 = "COM7";
        public const string Com8 = "COM8";
        public const string Com9 = "COM9";

        /// <summary>
        /// The list is rebuilt on every read and holds exactly these nine names, so a port numbered
        /// 10 or higher cannot be chosen from it.
        /// </summary>
        public static List<string> Valores
        {
            get
            {
                List<string> lista = new List<string>();
                lista.Add(Com1);
                lista.Add(Com2);
                lista.Add(Com3);
                lista.Add(Com4);
                lista.Add(Com5);
                lista.Add(Com6);
                lista.Add(Com7);
                lista.Add(Com8);
                lista.Add(Com9);
                return lista;
            }
        }
    }
}
