/*
 * Defines the normal and contingency CT-e mode labels; Modos returns both in a new list.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class ModosCTe
    {
        public const string Normal = "Normal";
        public const string Contingencia = "Contingência";

        public static List<string> Modos => new List<string> { Normal, Contingencia };
    }
}
