/*
 * Gives the two bracketed tokens for user obligation notices, returning them as plain strings,
 * user name first, in a new list built on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotificacaoDeObrigacoesAUsuarios
    {
        public const string NomeDoUsuario = "[Nome do usuário]";
        public const string QuadroDeObrigacoes = "[Quadro de obrigações]";

        public static List<string> Variaveis
        {
            get
            {
                List<string> variaveis = new List<string>();
                variaveis.Add(NomeDoUsuario);
                variaveis.Add(QuadroDeObrigacoes);
                return variaveis;
            }
        }
    }
}
