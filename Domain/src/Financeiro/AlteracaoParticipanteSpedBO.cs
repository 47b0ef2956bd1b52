/*
 * Holds one business-partner change record for the tax file export as change-notifying properties:
 * a partner id, the change date, a field code and the content before the change. Each setter
 * compares the incoming value with the stored one and returns early when they are equal. Otherwise
 * it stores the value first and only then calls the inherited OnPropertyChanged with the matching
 * JsonLabels key, so a listener reading the property sees the new value. No property reads
 * another, so they can be set in any order.
 */
using Constants.Enums;

namespace Domain.Financeiro
{
    using System;
    using DataTransfer.DTO;

    /// <summary>
    /// Records one change to a business partner for the tax file export: which field changed, what
    /// it held before, and when.
    /// </summary>
    public class AlteracaoParticipanteSpedBO : BasicBO
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idClienteFornecedor;
        /// <summary>
        /// DateTime.Equals compares ticks and ignores Kind, so the same clock value re-sent as UTC
        /// or local is treated as unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime dataAlteracao;
        /// <summary>
        /// Kept as a string, so leading zeros and the exact field code are preserved as given.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string numeroDoCampo;
        /// <summary>
        /// Ordinal comparison: a change only in letter case still counts and is recorded.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string conteudoAnterior;
        public int IdClienteFornecedor
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idClienteFornecedor;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // The field starts at 0, so assigning 0 to a fresh object returns here and raises
                // no notification.
                if ((this.idClienteFornecedor == value))
                {
                    return;
                }

                this.idClienteFornecedor = value;
                this.OnPropertyChanged(JsonLabels.IdClienteFornecedor);
            }
        }

        public DateTime DataAlteracao
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.dataAlteracao;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (DateTime.Equals(this.dataAlteracao, value))
                {
                    return;
                }

                this.dataAlteracao = value;
                this.OnPropertyChanged(JsonLabels.DataAlteracao);
            }
        }

        public string NumeroDoCampo
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.numeroDoCampo;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Ordinal comparison on the field code: "01" and "1" differ, so changing one to
                // the other stores it and notifies.
                if (string.Equals(this.numeroDoCampo, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.numeroDoCampo = value;
                this.OnPropertyChanged(JsonLabels.NumeroDoCampo);
            }
        }

        public string ConteudoAnterior
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.conteudoAnterior;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Null and an empty string compare as different here, so clearing a recorded "" to
                // null still notifies.
                if (string.Equals(this.conteudoAnterior, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.conteudoAnterior = value;
                this.OnPropertyChanged(JsonLabels.ConteudoAnterior);
            }
        }

    }
}
