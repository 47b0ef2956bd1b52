/*
 * Holds a financial movement record with many optional links to other records as nullable ids,
 * plus flags derived from its string codes and ids. Both dates are passed through the ToUtc
 * extension whenever they are assigned. The reference date starts as today's date passed through
 * ToUtc, while the due date keeps the DateTime default until a value is set. The flags compare
 * exact, case-sensitive strings, so any other spelling makes them false.
 */
using System;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
    public class MovimentacaoFinanceiraDTO
    {
        /// <summary>
        /// This initializer runs for each new instance, so the default is the current day when the
        /// object is created.
        /// </summary>
        private DateTime dataReferencia = DateTime.Today.ToUtc();
        /// <summary>
        /// Unlike dataReferencia this has no initializer and is not passed through ToUtc until
        /// first set.
        /// </summary>
        private DateTime dataVencimento;

        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public int IdContaCorrente { get; set; }

        public DateTime Data
        {
            get
            {
                return this.dataReferencia;
            }
            set
            {
                this.dataReferencia = value.ToUtc();
            }
        }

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

        public Decimal Valor { get; set; }

        public string Descricao { get; set; }

        public string Situacao { get; set; }

        public int? IdConciliacaoDeSaldo { get; set; }

        public string Origem { get; set; }

        public string Natureza { get; set; }

        public int IdAnoAgricola { get; set; }

        public string NomeFavorecido { get; set; }

        public string NumeroDoDocumento { get; set; }

        public int IdClienteFornecedor { get; set; }

        public string NumeroDoDocumentoBancario { get; set; }

        public int? IdTransferencia { get; set; }

        public int IdOperacao { get; set; }

        public int? IdContratoDeFinanciamento { get; set; }

        public int? CodigoDoTipoDeDocumento { get; set; }

        public int IdEmpresa { get; set; }

        public string NomeDoAnoAgricola { get; set; }

        public string NumeroDoContratoDeFinanciamento { get; set; }

        public int? IdAdiantamentoAFornecedor { get; set; }

        public int? IdNotaDeDebito { get; set; }

        public string NomeDoClienteDaNotaDeDebito { get; set; }

        public int? IdContratoDeVendaDeGraos { get; set; }

        public string NumeroDoContratoDeVendaDeGraos { get; set; }

        public LancamentoContabilDTO LancamentoContabil { get; set; }

        public ParcelamentoDTO Parcelamento { get; set; }

        public bool IsEntrada
        {
            get
            {
                // IsEntrada and IsSaida are both false when Natureza is null or any value other
                // than these two strings.
                return this.Natureza == "ENTRADA";
            }
        }

        public bool IsSaida
        {
            get
            {
                return this.Natureza == "SAIDA";
            }
        }

        public bool IsAdiantamentoAFornecedor
        {
            get
            {
                // Both parts are required: an Origem of "Adiantamento" without an
                // IdAdiantamentoAFornecedor still gives false.
                return this.Origem == "Adiantamento" && this.IdAdiantamentoAFornecedor.HasValue;
            }
        }

        public bool IsAdiantamentoDeCliente
        {
            get
            {
                // Decided only by the operation id matching the constant's Id, not by Origem or
                // any nullable link.
                return this.IdOperacao == Constants.VO.OperacaoFinanceiraVO.AdiantamentoDeCliente.Id;
            }
        }

        public bool IsTransferencia
        {
            get
            {
                // Any IdTransferencia value, including zero, marks the movement as a transfer.
                return this.IdTransferencia.HasValue;
            }
        }

        public bool IsReconciliada
        {
            get
            {
                // Only the exact code "R" counts as reconciled.
                return this.Situacao == "R";
            }
        }
    }
}
