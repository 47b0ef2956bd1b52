/*
 * Holds the TATICO and OPERACIONAL agricultural budget levels; Niveis builds a new list on each
 * read, with tactical first.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NiveisDeOrcamentosAgricolas
    {
        public const string Tatico = "TATICO";
        public const string Operacional = "OPERACIONAL";

        public static List<string> Niveis
        {
            get
            {
                return new List<string> { Tatico, Operacional };
            }
        }
    }
}
