/*
 * Defines the bracketed placeholder tokens of the services nota fiscal set and pairs each with a
 * description in a Variavel object. Variaveis builds a new six-item list on every read, one entry
 * per token, so each caller gets its own copy.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotaFiscalDeServicos
    {
        /// <summary>
        /// LinkConsulta is described as the link for looking up the note. Its token differs from
        /// "[LinkNotaFiscal]" in the boleto set, so the two never match.
        /// </summary>
        public const string LinkConsulta = "[LinkConsulta]";
        public const string NomeDaEmpresa = "[NomeDaEmpresa]";
        public const string NomeDoCliente = "[NomeDoCliente]";
        public const string NumeroDaNota = "[NumeroDaNota]";
        public const string DataDeVencimento = "[DataDeVencimento]";
        public const string ValorTotalLiquido = "[ValorTotalLiquido]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // Order is number, client, company, lookup link, due date, then net total. The
                // lookup link is declared first but listed fourth.
                List<Variavel> variaveis = new List<Variavel>()
                {
                    new Variavel()
                    {
                        Nome = NumeroDaNota,
                        Descricao = "Número da nota"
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
                        Nome = LinkConsulta,
                        Descricao = "Link para consulta da nota"
                    },
                    new Variavel()
                    {
                        Nome = DataDeVencimento,
                        Descricao = "Data de vencimento"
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
