/*
 * Defines the units a maintenance cycle can be counted in, hours, kilometres or days. Valores
 * returns them in that order in a new list on every read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeCiclosDeManutencao
    {
        public const string Horas = "Horas";
        public const string Km = "Km";
        public const string Dias = "Dias";

        public static List<string> Valores
        {
            get
            {
                List<string> cs = new List<string>() {
                    TiposDeCiclosDeManutencao.Horas,
                    TiposDeCiclosDeManutencao.Km,
                    TiposDeCiclosDeManutencao.Dias
                };
                return cs;
            }
        }
    }
}
