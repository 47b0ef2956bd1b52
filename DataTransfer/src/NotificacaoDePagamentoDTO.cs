/*
 * Carries payment notification data as plain auto-properties with no equality checks or change
 * notification. IdModeloDoRecibo and IdMovimentacaoFinanceira are nullable and hold null when no
 * receipt model or financial movement is set.
 */
using System;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Objeto de transferência que representa uma notificação de pagamento.
    /// </summary>
    public class NotificacaoDePagamentoDTO
    {
        public int Id { get; set; }

        public byte[] TimeStamp { get; set; }

        public Int32 IdEmpresa { get; set; }

        public Int32 IdFornecedor { get; set; }

        public Decimal ValorTotal { get; set; }

        public DateTime DataDoPagamento { get; set; }

        public DateTime DataDoEnvio { get; set; }

        public String FormaDePagamento { get; set; }

        public Int32? IdModeloDoRecibo { get; set; }

        public String Email { get; set; }

        public String Texto { get; set; }

        public String NomeDoFornecedor { get; set; }

        public String CnpjCpfDoFavorecido { get; set; }

        public Int32? IdMovimentacaoFinanceira { get; set; }
    }
}
