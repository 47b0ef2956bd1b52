/*
 * Names advance types as mixed-case display strings. Tipos builds a new list of Dinheiro,
 * Combustivel and Outros on each read and leaves Baixa out.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class TiposDeAdiantamentos
    {

        public const string Dinheiro = "Dinheiro";
        public const string Combustivel = "Combustível";
        public const string Outros = "Outros";
        public const string Baixa = "Baixa";

        public static List<string> Tipos
        {
            get { return new List<string>() { Dinheiro, Combustivel, Outros }; }
        }
    }
}
