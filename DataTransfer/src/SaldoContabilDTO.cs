/*
 * Holds one account balance entry: an account id, optional company, business unit, cost centre and
 * client/supplier ids, a reference date, a value and a balance year. Every setter compares the new
 * value with the stored one and returns early when they are equal. It calls NotifyPropertyChanged
 * only after an actual change.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class SaldoContabilDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idConta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idEmpresa;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idUnidadeDeNegocio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCentroDeCustos;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idClienteFornecedor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataReferencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int anoDeBalanco;

        public int IdConta { get => idConta; set { if (idConta == value) return; idConta = value; NotifyPropertyChanged(nameof(IdConta)); } }
        /// <summary>
        /// Nullable.Equals treats two nulls as equal and null against any number as different, so
        /// setting null over 3 notifies once and setting null again does nothing.
        /// </summary>
        public int? IdEmpresa { get => idEmpresa; set { if (Nullable.Equals(idEmpresa, value)) return; idEmpresa = value; NotifyPropertyChanged(nameof(IdEmpresa)); } }
        public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (Nullable.Equals(idUnidadeDeNegocio, value)) return; idUnidadeDeNegocio = value; NotifyPropertyChanged(nameof(IdUnidadeDeNegocio)); } }
        public int? IdCentroDeCustos { get => idCentroDeCustos; set { if (Nullable.Equals(idCentroDeCustos, value)) return; idCentroDeCustos = value; NotifyPropertyChanged(nameof(IdCentroDeCustos)); } }
        public int? IdClienteFornecedor { get => idClienteFornecedor; set { if (Nullable.Equals(idClienteFornecedor, value)) return; idClienteFornecedor = value; NotifyPropertyChanged(nameof(IdClienteFornecedor)); } }
        /// <summary>
        /// DateTime equality compares ticks only, so assigning the same ticks with a different Kind
        /// returns early and the stored Kind stays as before.
        /// </summary>
        public DateTime DataReferencia { get => dataReferencia; set { if (DateTime.Equals(dataReferencia, value)) return; dataReferencia = value; NotifyPropertyChanged(nameof(DataReferencia)); } }
        /// <summary>
        /// Decimal equality ignores scale: setting 1.00 over 1.0 returns early, so the stored value
        /// keeps scale 1.
        /// </summary>
        public decimal Valor { get => valor; set { if (decimal.Equals(valor, value)) return; valor = value; NotifyPropertyChanged(nameof(Valor)); } }
        public int AnoDeBalanco { get => anoDeBalanco; set { if (anoDeBalanco == value) return; anoDeBalanco = value; NotifyPropertyChanged(nameof(AnoDeBalanco)); } }
    }
}
