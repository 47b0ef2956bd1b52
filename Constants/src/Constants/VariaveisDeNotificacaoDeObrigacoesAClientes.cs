/*
 * Lists the four bracketed tokens for client obligation notices and returns them as plain strings
 * rather than Variavel objects, in a new list on each read.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotificacaoDeObrigacoesAClientes
    {
        /// <summary>
        /// Lowercase "cliente" makes this a different string from "[Nome do Cliente]" in
        /// VariaveisDeNotasDeDebito.
        /// </summary>
        public const string NomeDoCliente = "[Nome do cliente]";
        public const string NomeDaObrigacao = "[Nome da obrigação]";
        public const string DataDeVencimento = "[Data de vencimento]";
        public const string Obervacoes = "[Obervações]";

        public static List<string> Variaveis
        {
            get
            {
                List<string> variaveis = new List<string>();
                variaveis.Add(NomeDoCliente);
                variaveis.Add(NomeDaObrigacao);
                variaveis.Add(DataDeVencimento);
                variaveis.Add(Obervacoes);
                return variaveis;
            }
        }
    }
}
