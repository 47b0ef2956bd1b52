/*
 * Defines the bracketed placeholder tokens of the outgoing nota fiscal set and pairs each with a
 * description in a Variavel object. Variaveis returns a new six-item list on each read, one entry
 * per token, and the list order differs from declaration order.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotaFiscalDeSaida
    {
        public const string NomeDaEmpresa = "[NomeDaEmpresa]";
        public const string NomeDoCliente = "[NomeDoCliente]";
        public const string NumeroDaNota = "[NumeroDaNota]";
        public const string SerieDaNota = "[SerieDaNota]";
        /// <summary>
        /// "[ChaveDeAcesso]" is the same string as in the CTe set, described identically there as
        /// "Chave de acesso".
        /// </summary>
        public const string ChaveDeAcesso = "[ChaveDeAcesso]";
        public const string ValorTotalLiquido = "[ValorTotalLiquido]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // Order is number, series, access key, client, company, then net total. The list
                // opens with the note number, not with the NomeDaEmpresa declared first.
                List<Variavel> variaveis = new List<Variavel>()
                {
                    new Variavel()
                    {
                        Nome = NumeroDaNota,
                        Descricao = "Número da nota"
                    },
                            new Variavel()
                    {
                        Nome = SerieDaNota,
                        Descricao = "Série da nota"
                    },
                    new Variavel()
                    {
                        Nome = ChaveDeAcesso,
                        Descricao = "Chave de acesso"
                    },
                    new Variavel()
                    {
                        Nome = NomeDoCliente,
                        Descricao = "Nome do cliente"
                    },
                    new Variavel()
                    {
                        Nome = NomeDaEmpresa,
                        Descricao = "Nome da empresa emitente"
                    },
                    new Variavel()
                    {
                        Nome = ValorTotalLiquido,
                        Descricao = "Valor total líquido"
                    }
                };
                return variaveis;
            }
        }
    }
}
