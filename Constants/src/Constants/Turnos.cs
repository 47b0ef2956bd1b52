/*
 * Defines the day and night shift labels; Opcoes returns a new list with Dia first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class Turnos
    {
        public const string Dia = "Dia";

        public const string Noite = "Noite";

        public static List<string> Opcoes
        {
            get
            {
                return new List<string> { Dia, Noite };
            }
        }
    }
}
