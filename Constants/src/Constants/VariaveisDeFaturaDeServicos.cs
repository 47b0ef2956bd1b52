/*
 * Defines the bracketed placeholder tokens of the services invoice set and pairs each with a
 * description in a Variavel object. Variaveis builds its list with one Add call per token, nine in
 * all, and returns a new list on each read. Several tokens stand for whole groups of related
 * records rather than single values.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeFaturaDeServicos
    {
        public const string NumeroDaFatura = "[NumeroDaFatura]";
        /// <summary>
        /// Gross and net totals are separate tokens. Only the net one, "[ValorTotalLiquido]",
        /// shares its string with the nota fiscal sets.
        /// </summary>
        public const string ValorTotalBruto = "[ValorTotalBruto]";
        public const string ValorTotalLiquido = "[ValorTotalLiquido]";
        public const string NomeDaEmpresa = "[NomeDaEmpresa]";
        public const string NomeDoCliente = "[NomeDoCliente]";
        /// <summary>
        /// The three "Dados" tokens are each described as possibly plural, "da(s)", covering one or
        /// many notas fiscais, debit notes or receivables. ListaDeDocumentos is a fourth token,
        /// separate from them.
        /// </summary>
        public const string NotasFiscais = "[NotasFiscais]";
        public const string NotasDeDebito = "[NotasDeDebito]";
        public const string ContasAReceber = "[ContasAReceber]";
        public const string ListaDeDocumentos = "[ListaDeDocumentos]";

        public static List<Variavel> Variaveis
        {
            get
            {
                // Add order fixes list order: invoice number, gross total, net total, client,
                // company, document list, then the notas fiscais, debit notes and receivables
                // data.
                List<Variavel> variaveis = new List<Variavel>();
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = NumeroDaFatura,
                        Descricao = "Número da fatura"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = ValorTotalBruto,
                        Descricao = "Valor total bruto"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = ValorTotalLiquido,
                        Descricao = "Valor total líquido"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = NomeDoCliente,
                        Descricao = "Nome do cliente"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = NomeDaEmpresa,
                        Descricao = "Nome da empresa emitente"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = ListaDeDocumentos,
                        Descricao = "Lista de documentos"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = NotasFiscais,
                        Descricao = "Dados da(s) nota(s) fiscal(is)"
                    }); ;
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = NotasDeDebito,
                        Descricao = "Dados da(s) nota(s) de débito"
                    });
                variaveis.Add(
                    new Variavel()
                    {
                        Nome = ContasAReceber,
                        Descricao = "Dados da(s) conta(s) a receber"
                    }); ;

                return variaveis;
            }
        }
    }
}
