/*
 * The debit or credit nature of an account, which Naturezas returns as a new list with CREDORA
 * before DEVEDORA.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class NaturezasContabeis
    {
        public const string Credora = "CREDORA";
        public const string Devedora = "DEVEDORA";

        public static List<string> Naturezas
        {
            get
            {
                return new List<string>()
                {
                    Credora,
                    Devedora
                };
            }
        }
    }
}
