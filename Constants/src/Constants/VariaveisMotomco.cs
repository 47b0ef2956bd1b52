/*
 * Returns the two uppercase, unbracketed labels as plain strings, UMIDADE first, in a new list per
 * read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisMotomco
    {
        public const string Umidade = "UMIDADE";
        public const string Impureza = "IMPUREZA";

        public static List<string> Variaveis
        {
            get {
                List<string> variaveis = new List<string>();
                variaveis.Add(Umidade);
                variaveis.Add(Impureza);
                return variaveis;
             }
        }
    }
}
