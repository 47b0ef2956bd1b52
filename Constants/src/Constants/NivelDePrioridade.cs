/*
 * Two priority levels, Normal and Alta, which Niveis also returns together in a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NivelDePrioridade
    {
        public const string Normal = "Normal";
        public const string Alta = "Alta";

        public static List<string> Niveis { get { return new List<string>() { NivelDePrioridade.Normal, NivelDePrioridade.Alta }; } }
    }
}
