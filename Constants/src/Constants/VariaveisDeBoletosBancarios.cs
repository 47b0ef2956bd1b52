/*
 * Defines the bracketed placeholder tokens of the boleto set and pairs each with a Portuguese
 * description in a Variavel object. Variaveis builds a fresh list on every read, with exactly one
 * entry for each of the seven tokens.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeBoletosBancarios
    {
        /// <summary>
        /// The token text, brackets included, is what identifies a variable. The strings
        /// "[NomeDaEmpresa]" and "[NomeDoCliente]" recur unchanged in the invoice and nota fiscal
        /// sets, and "[NomeDaEmpresa]" also appears in the CTe set.
        /// </summary>
        public const string NomeDaEmpresa = "[NomeDaEmpresa]";
        public const string NomeDoCliente = "[NomeDoCliente]";
        public const string ValorTotal = "[ValorTotal]";
        public const string DataDeVencimento = "[DataDeVencimento]";
        public const string NumeroDoDocumento = "[NumeroDoDocumento]";
        public const string NumeroDaParcela = "[NumeroDaParcela]";
        public const string LinkNotaFiscal = "[LinkNotaFiscal]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // List order is client name, company, total, due date, document number,
                // installment and link, which is not declaration order. Anyone iterating the list
                // sees this order.
                List<Variavel> variaveis = new List<Variavel>()
                {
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
                        Nome = ValorTotal,
                        Descricao = "Valor total"
                    },
                    new Variavel()
                    {
                        Nome = DataDeVencimento,
                        Descricao = "Data de vencimento"
                    },
                    new Variavel()
                    {
                        Nome = NumeroDoDocumento,
                        Descricao = "Número do documento"
                    },
                    new Variavel()
                    {
                        Nome = NumeroDaParcela,
                        Descricao = "Número da parcela"
                    },
                    new Variavel()
                    {
                        Nome = LinkNotaFiscal,
                        Descricao = "Link nota fiscal"
                    },
                };
                return variaveis;
            }
        }
    }
}
