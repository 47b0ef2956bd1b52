/*
 * Holds one accounts-payable entry together with a list of recurrences, as a data-transfer object
 * mapped with LINQ to SQL attributes. Date properties pass every assigned value through the ToUtc
 * extension before storing it. Several read-only properties derive values from stored fields on
 * each read: amounts to pay, balance, display text and a composite key. The nested RecorrenciaDTO
 * repeats the per-occurrence fields (due date, installment, emission date, agricultural year), so
 * each recurrence can carry its own schedule.
 */
using Infra.TypeExtension;
using PropertyChanged;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The PropertyChanged weaver adds INotifyPropertyChanged to the class and raises change
    /// notification from the property setters.
    /// </summary>
    [Table]
    [AddINotifyPropertyChangedInterface]
    public class LancamentoDeContasAPagarRecorrentesDTO
    {
        public string Tipo { get; set; }

        /// <summary>
        /// The setter stores the ToUtc result, so the getter returns the converted value rather
        /// than the exact value that was assigned.
        /// </summary>
        private DateTime dataVencimento;
        public DateTime DataVencimento
        {
            get
            {
                return this.dataVencimento;
            }
            set
            {
                this.dataVencimento = value.ToUtc();
            }
        }

        private DateTime dataFluxoDeCaixa;
        public DateTime DataFluxoDeCaixa
        {
            get
            {
                return this.dataFluxoDeCaixa;
            }
            set
            {
                this.dataFluxoDeCaixa = value.ToUtc();
            }
        }

        public decimal ValorPrincipal { get; set; }
        public decimal ValorDosJurosProvisionados { get; set; }
        public decimal ValorDosJurosPagos { get; set; }
        public decimal ValorDaMulta { get; set; }
        public decimal ValorDeOutrosAcrescimos { get; set; }
        public decimal ValorDosDescontos { get; set; }
        public decimal Valor { get; set; }
        public int IdEmpresa { get; set; }
        public int IdFornecedor { get; set; }
        public string NumeroDocumento { get; set; }
        public string NumeroDoPedido { get; set; }
        public string NumeroParcela { get; set; }
        public Nullable<DateTime> DataLiquidacao { get; set; }
        public string Observacoes { get; set; }
        public Nullable<DateTime> DataPagamento { get; set; }
        public Nullable<int> IdContaCorrente { get; set; }
        public string FormaPagamento { get; set; }
        public string NumeroCheque { get; set; }
        public string NumeroComprovante { get; set; }
        public Nullable<int> IdMovimentacaoFinanceira { get; set; }

        /// <summary>
        /// Uses the nullable form of ToUtc; what a null assignment becomes depends on that
        /// extension.
        /// </summary>
        private Nullable<DateTime> dataEmissao;
        public Nullable<DateTime> DataEmissao
        {
            get
            {
                return this.dataEmissao;
            }
            set
            {
                this.dataEmissao = value.ToUtc();
            }
        }

        public int IdAnoAgricola { get; set; }
        public string Origem { get; set; }
        public Nullable<int> IdOrigem { get; set; }
        public Nullable<int> IdUnidadeDeNegocio { get; set; }
        public int IdMoeda { get; set; }
        public decimal ValorDaVariacaoCambial { get; set; }
        public string FormaDeCobranca { get; set; }
        public string Tag1 { get; set; }
        public string Tag2 { get; set; }
        public string CodigoDeBarras { get; set; }
        public Nullable<int> IdContratoDeFinanciamento { get; set; }
        public Nullable<int> CodigoDoTipoDeDocumento { get; set; }
        public string HistoricoLCDPR { get; set; }

        /// <summary>
        /// Recomputed on every read with no backing field. Example: principal 1000, discounts 50,
        /// fine 20, interest paid 10, other additions 5 gives 1000 - 50 + 20 + 10 + 5 = 985.
        /// Provisioned interest and exchange variation are not included.
        /// </summary>
        public decimal ValorParaPagamento
        {
            get
            {
                return this.ValorPrincipal - this.ValorDosDescontos + this.ValorDaMulta + this.ValorDosJurosPagos + this.ValorDeOutrosAcrescimos;
            }
        }

        public Nullable<DateTime> DataDoUltimoPagamento { get; set; }

        /// <summary>
        /// Read-only constant with no setter, so every instance reports the same origin value.
        /// </summary>
        public string OrigemDoLancamento
        {
            get
            {
                return "ContasAPagar";
            }
        }

        public string NomeDaEmpresa { get; set; }
        public Nullable<int> IdContaContabilFornecedor { get; set; }
        public string NomeDoFornecedor { get; set; }
        public string NomeFantasiaDoFornecedor { get; set; }
        public string RazaoSocialENomeFantasiaDoFornecedor { get; set; }

        /// <summary>
        /// Returns an empty string when IdFornecedor is 0 or NomeDoFornecedor is null or empty.
        /// Otherwise it formats the name with the id in parentheses, e.g. name "X" and id 42 give
        /// "X (42)".
        /// </summary>
        public string NomeECodigoDoFornecedor
        {
            get
            {
                if (this.IdFornecedor == 0 || string.IsNullOrEmpty(this.NomeDoFornecedor))
                    return string.Empty;
                else
                    return string.Format("{0} ({1})", this.NomeDoFornecedor, this.IdFornecedor);
            }
        }

        public decimal ValorIntegrado { get; set; }
        public decimal SaldoAIntegrar { get; set; }
        public string NomeDaUnidadeDeNegocio { get; set; }
        public string Contabilizacao { get; set; }
        public int IdNotaFiscal { get; set; }
        public decimal ValorNotaFiscal { get; set; }
        public LancamentoContabilDTO LancamentoContabil { get; set; }
        public LancamentoContabilDTO LancamentoContabilDaProvisaoDeJuros { get; set; }
        public int IdContaDeDebitoDaProvisaoDeJuros { get; set; }
        public int IdContaDeCreditoDaProvisaoDeJuros { get; set; }
        public int CodigoDaContaDeDebitoDaProvisaoDeJuros { get; set; }
        public int CodigoDaContaDeCreditoDaProvisaoDeJuros { get; set; }
        public string NomeDaContaDeDebitoDaProvisaoDeJuros { get; set; }
        public string NomeDaContaDeCreditoDaProvisaoDeJuros { get; set; }
        public decimal SaldoDeAdiantamentos { get; set; }

        /// <summary>
        /// Zero-pads IdEmpresa to 4 digits and IdFornecedor to 6, then concatenates them. For
        /// example, 12 and 345 give "0012000345". Ids wider than the padding are not cut, so the
        /// key then grows beyond 10 characters.
        /// </summary>
        public string ChaveEmpresaFornecedor
        {
            get
            {
                string codigoEmpresa = this.IdEmpresa.ToString("0000");
                string codigoFornecedor = this.IdFornecedor.ToString("000000");
                return codigoEmpresa + codigoFornecedor;
            }
        }

        public Nullable<int> IdNotaDeDebito { get; set; }
        public string DescricaoDaNotaDeDebito { get; set; }
        public string FormaDeBaixaDaPrevisao { get; set; }
        public int IdPrevisaoBase { get; set; }
        public string NomeDaMoeda { get; set; }
        public string SimboloDaMoeda { get; set; }
        public string NomeDaContaContabilDoFornecedor { get; set; }
        public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira { get; set; }
        public Nullable<decimal> ValorTotalEmMoedaEstrangeira { get; set; }
        public decimal ValorPrincipalPago { get; set; }
        public decimal ValorDaMultaPaga { get; set; }
        public decimal ValorDeOutrosAcrescimosPagos { get; set; }
        public decimal ValorDaVariacaoCambialPaga { get; set; }
        public decimal ValorDosDescontosAplicados { get; set; }
        public decimal ValorPago { get; set; }

        /// <summary>
        /// Based on Valor rather than ValorParaPagamento. For example, Valor 1000 and ValorPago 400
        /// give 600. The result is negative when ValorPago exceeds Valor.
        /// </summary>
        public decimal SaldoAPagar
        {
            get
            {
                return this.Valor - this.ValorPago;
            }
        }

        public int IdSituacaoDoCambio { get; set; }
        public string EmailNotificacaoPagamento { get; set; }
        public string NomeDoAnoAgricola { get; set; }
        public AlteracaoDeVencimentoDTO AlteracaoDeVencimento { get; set; }

        /// <summary>
        /// Exact, case-sensitive comparison, so a null or differently spelled Tipo makes both
        /// IsPrevisao and IsTitulo false.
        /// </summary>
        public bool IsPrevisao
        {
            get
            {
                return this.Tipo == "Previsao";
            }
        }

        public bool IsTitulo
        {
            get
            {
                return this.Tipo == "Titulo";
            }
        }

        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<RecorrenciaDTO> Recorrencias { get; set; }

        /// <summary>
        /// Each recurrence normalizes its dates through ToUtc in the same way as the parent entry.
        /// </summary>
        public class RecorrenciaDTO
        {
            public string Tipo { get; set; }

            private DateTime dataVencimento;
            public DateTime DataVencimento
            {
                get
                {
                    return this.dataVencimento;
                }
                set
                {
                    this.dataVencimento = value.ToUtc();
                }
            }

            public string NumeroParcela { get; set; }

            private Nullable<DateTime> dataEmissao;
            public Nullable<DateTime> DataEmissao
            {
                get
                {
                    return this.dataEmissao;
                }
                set
                {
                    this.dataEmissao = value.ToUtc();
                }
            }
            /// <summary>
            /// Stored per recurrence, independent of the parent's IdAnoAgricola.
            /// </summary>
            public int IdAnoAgricola { get; set; }
        }
    }
}
