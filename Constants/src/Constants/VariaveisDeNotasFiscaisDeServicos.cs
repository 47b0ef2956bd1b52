/*
 * Holds the bracketed tokens for service invoices as string constants. It returns them, in
 * declaration order, as a fresh list of Variavel objects whose Descricao is the token with its
 * brackets stripped.
 */
using System.Collections.Generic;

namespace Constants.Constants
{
    public class VariaveisDeNotasFiscaisDeServicos
    {
        public const string NomeDoSacado = "[Nome do Sacado]";
        /// <summary>
        /// Same text as the ValorTotal token of VariaveisDeNotificacaoDePagamento, so the two can't
        /// be told apart by value.
        /// </summary>
        public const string ValorTotal = "[Valor Total]";
        /// <summary>
        /// Accented and unaccented spellings are mixed: this token has "Peças" while the next has
        /// "Servicos", and each spelling is a different string from its counterpart.
        /// </summary>
        public const string ValorTotalPecas = "[Valor Total das Peças]";
        public const string ValorTotalServicos = "[Valor Total dos Servicos]";
        public const string PercentagemTaxaDeAdministracao = "[Percentagem Taxa De Administracao]";
        public const string ValorTaxaDeAdministracao = "[Valor Taxa De Administracao]";
        public const string NomeDoDepartamento = "[Nome do Departamento]";
        public const string NomeDaUnidade = "[Nome da Unidade]";
        public const string NomeDoCentroDeCustos = "[Nome do Centro de Custos]";
        public const string NumerosDasOrdensDeServicos = "[Números das Ordens de Serviços]";
        public const string NumerosDasDotacoesOrcamentarias = "[Números das Dotações Orçamentárias]";
        public const string NumerosDasNotasDeEmpenho = "[Números das Notas de Empenho]";
        public const string NumeroDeVeiculos = "[Número de Veículos]";
        public const string PlacasDosVeiculos = "[Placas dos Veículos]";
        public const string Descricao = "[Descrição]";

        /// <summary>
        /// Each read allocates a new fifteen-item list, so changes a caller makes to it never reach
        /// other callers.
        /// </summary>
        public static List<Variavel> Variaveis
        {
            get
            {
                // Variavel keeps accents when it strips brackets: "[Números das Dotações
                // Orçamentárias]" gets Descricao "Números das Dotações Orçamentárias".
                List<Variavel> variaveis = new List<Variavel>() {
                    new Variavel(NomeDoSacado),
                    new Variavel(ValorTotal),
                    new Variavel(ValorTotalPecas),
                    new Variavel(ValorTotalServicos),
                    new Variavel(PercentagemTaxaDeAdministracao),
                    new Variavel(ValorTaxaDeAdministracao),
                    new Variavel(NomeDoDepartamento),
                    new Variavel(NomeDaUnidade),
                    new Variavel(NomeDoCentroDeCustos),
                    new Variavel(NumerosDasOrdensDeServicos),
                    new Variavel(NumerosDasDotacoesOrcamentarias),
                    new Variavel(NumerosDasNotasDeEmpenho),
                    new Variavel(NumeroDeVeiculos),
                    new Variavel(PlacasDosVeiculos),
                    new Variavel(Descricao)
                };

                return variaveis;
            }
        }
    }
}
