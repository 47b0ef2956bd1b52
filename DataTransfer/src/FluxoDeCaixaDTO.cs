/*
 * Describes a cash-flow table as rows of values across date columns. The class declares string
 * constants, a row type, a column type, a bindable row list, a column list and a column count.
 * Each constant's value equals its own name, so it can serve as a text key. Rows carry their own
 * key, parent key, level and summary flags. The text padding for display comes from the level.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
	public class FluxoDeCaixaDTO
    {
        /// <summary>
        /// The 17 constants from Ingressos through ServicoAFaturar pair with the 17 from
        /// Desembolsos through OrdemDeCompra: Positivo with Negativo, Credito with Debito, and
        /// receivables and services with payables and purchase orders. Saldo stands alone. Changing
        /// a value breaks any match on the literal string.
        /// </summary>
        public const string Ingressos = "Ingressos";
        public const string SaldoPositivoDinheiro = "SaldoPositivoDinheiro";
        public const string SaldoPositivoBanco = "SaldoPositivoBanco";
        public const string SaldoPositivoAplicacao = "SaldoPositivoAplicacao";
        public const string SaldoPositivoPassivo = "SaldoPositivoPassivo";
        public const string SaldoPositivoCompensacao = "SaldoPositivoCompensacao";
        public const string ContaDinheiroSaldoPositivo = "ContaDinheiroSaldoPositivo";
        public const string ContaBancoSaldoPositivo = "ContaBancoSaldoPositivo";
        public const string ContaAplicacaoSaldoPositivo = "ContaAplicacaoSaldoPositivo";
        public const string ContaPassivoSaldoPositivo = "ContaPassivoSaldoPositivo";
        public const string ContaCompensacaoSaldoPositivo = "ContaCompensacaoSaldoPositivo";
        public const string CreditoACompensar = "CreditoACompensar";
        public const string LancamentoCreditoACompensar = "LancamentoCreditoACompensar";
        public const string TotalContaAReceber = "TotalContaAReceber";
        public const string ContaAReceber = "ContaAReceber";
        public const string TotalServicoAFaturar = "TotalServicoAFaturar";
        public const string ServicoAFaturar = "ServicoAFaturar";
        public const string Desembolsos = "Desembolsos";
        public const string SaldoNegativoDinheiro = "SaldoNegativoDinheiro";
        public const string SaldoNegativoBanco = "SaldoNegativoBanco";
        public const string SaldoNegativoAplicacao = "SaldoNegativoAplicacao";
        public const string SaldoNegativoPassivo = "SaldoNegativoPassivo";
        public const string SaldoNegativoCompensacao = "SaldoNegativoCompensacao";
        public const string ContaDinheiroSaldoNegativo = "ContaDinheiroSaldoNegativo";
        public const string ContaBancoSaldoNegativo = "ContaBancoSaldoNegativo";
        public const string ContaAplicacaoSaldoNegativo = "ContaAplicacaoSaldoNegativo";
        public const string ContaPassivoSaldoNegativo = "ContaPassivoSaldoNegativo";
        public const string ContaCompensacaoSaldoNegativo = "ContaCompensacaoSaldoNegativo";
        public const string DebitoACompensar = "DebitoACompensar";
        public const string LancamentoDebitoACompensar = "LancamentoDebitoACompensar";
        public const string TotalContaAPagar = "TotalContaAPagar";
        public const string TotalOrdemDeCompra = "TotalOrdemDeCompra";
        public const string ContaAPagar = "ContaAPagar";
        public const string OrdemDeCompra = "OrdemDeCompra";
        public const string Saldo = "Saldo";

        /// <summary>
        /// Each row has an integer Key and ParentKey, plus flags for summary and collapsed state.
        /// Nothing here checks that ParentKey refers to an existing Key.
        /// </summary>
        public class ItemDeFluxoDeCaixaDTO
        {
            public int Key { get; set; }
            public int ParentKey { get; set; }
            public bool IsSummary { get; set; }
            public bool IsCollapsed { get; set; }

            public int Id { get; set; }
            /// <summary>
            /// Nullable, so a row can have no origin id, while Id is always an int.
            /// </summary>
            public int? IdOrigem { get; set; }

            public string Descricao { get; set; }
            /// <summary>
            /// Adds five spaces per level above 1 before Descricao. For example, Nivel 1 adds none
            /// and Nivel 3 adds (3 - 1) * 5 = 10 spaces.
            /// </summary>
            public string DescricaoEdentada
            {
                get
                {
                    return MyString.Repeat((this.Nivel - 1) * 5, " ") + this.Descricao;
                }
            }
            public string Tipo { get; set; }

            public int Nivel { get; set; }

            /// <summary>
            /// The entries are nullable, so a cell can be empty, which is different from zero. The
            /// array length is not tied to Colunas or NumeroDeColunas here.
            /// </summary>
            public decimal?[] Valores { get; set; }
        }

        public class ColunaDTO
        {
            public DateTime DataInicial { get; set; }
            /// <summary>
            /// Only the end date is nullable, so a column can have a start and no end.
            /// </summary>
            public DateTime? DataFinal { get; set; }
            public string Descricao { get; set; }
        }

        /// <summary>
        /// BindingList raises list-changed events when rows are added, removed or replaced, so
        /// bound views follow the changes.
        /// </summary>
        public BindingList<ItemDeFluxoDeCaixaDTO> Itens { get; set; }

        public List<ColunaDTO> Colunas { get; set; }

        /// <summary>
        /// Stored separately from Colunas.Count. Nothing in this class keeps the two equal.
        /// </summary>
        public int NumeroDeColunas { get; set; }
    }
}
