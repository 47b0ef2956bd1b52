/*
 * Carries a current-account balance projection with change notification through DTOBase.Set, and
 * each setter calls Set only when the value actually differs. The projected balance is not stored
 * but computed on read from the current balance plus future movements, so both of those setters
 * also pass the change args for ValorDoSaldoProjetado.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class ProjecaoDeSaldoEmContaCorrenteDTO : DTOBase
    {
        #region Declarações de campos

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDoSaldoAtual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDaMovimentacaoFutura;
        private DateTime dataDeReferencia;

        #endregion

        #region Declarações de propriedades

        public int IdContaCorrente
        {
            get { return idContaCorrente; }
            set { if (idContaCorrente != value) { this.Set(ref this.idContaCorrente, value, PropertyChangedEventArgsCache.IdContaCorrente); } }
        }

        public DateTime DataDeReferencia
        {
            get { return this.dataDeReferencia; }
            // The guard runs before relabeling, and DateTime equality compares ticks only, so a
            // value that differs only in Kind is skipped. SpecifyKind changes the Kind without
            // shifting the time: 10:00 Local is stored as 10:00 Utc.
            set { if (this.dataDeReferencia != value) { this.Set(ref this.dataDeReferencia, DateTime.SpecifyKind(value, DateTimeKind.Utc), PropertyChangedEventArgsCache.DataDeReferencia); } }
        }

        public decimal ValorDoSaldoAtual
        {
            get { return valorDoSaldoAtual; }
            set { if (valorDoSaldoAtual != value) { this.Set(ref valorDoSaldoAtual, value, PropertyChangedEventArgsCache.ValorDoSaldoProjetado, PropertyChangedEventArgsCache.ValorDoSaldoAtual); } }
        }

        public decimal ValorDaMovimentacaoFutura
        {
            get { return valorDaMovimentacaoFutura; }
            set { if (valorDaMovimentacaoFutura != value) { this.Set(ref valorDaMovimentacaoFutura, value, PropertyChangedEventArgsCache.ValorDoSaldoProjetado, PropertyChangedEventArgsCache.ValorDaMovimentacaoFutura); } }
        }

        public decimal ValorDoSaldoProjetado
        {
            // Example: a current balance of 100 and a future movement of -30 read as 70; this
            // value has no field or setter.
            get { return ValorDoSaldoAtual + ValorDaMovimentacaoFutura; }
        }
        #endregion
    }
}
