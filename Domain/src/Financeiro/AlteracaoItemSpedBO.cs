/*
 * Holds one record of a change to a stock item: the item's id, when the change happened, the
 * description it had before, a start and end date, and an optional export date. Each property
 * keeps its value in a private field. It raises OnPropertyChanged with a JsonLabels key only when
 * an assignment actually changes that value, so observers get one notification per real change and
 * none when the same value is assigned again.
 */
using Constants.Enums;

namespace Domain.Financeiro
{
    using System;
    using DataTransfer.DTO;

    public class AlteracaoItemSpedBO : BasicBO
    {
        /// <summary>
        /// Every backing field here is hidden from debugger views, so only the public property
        /// appears when the object is inspected.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int idItemDeEstoque;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime dataAlteracao;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string descricaoAnterior;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime dataInicial;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime dataFinal;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private DateTime? dataExportacao;
        public int IdItemDeEstoque
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.idItemDeEstoque;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // The early return skips the notification when the same id is assigned again; for
                // example, setting 5 over 5 changes nothing and raises nothing.
                if ((this.idItemDeEstoque == value))
                {
                    return;
                }

                this.idItemDeEstoque = value;
                this.OnPropertyChanged(JsonLabels.IdItemDeEstoque);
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
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // instant marked Utc over one marked Local counts as unchanged and raises no
                // notification.
                if (DateTime.Equals(this.dataAlteracao, value))
                {
                    return;
                }

                this.dataAlteracao = value;
                this.OnPropertyChanged(JsonLabels.DataAlteracao);
            }
        }

        public string DescricaoAnterior
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.descricaoAnterior;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // The ordinal comparison is case-sensitive and treats two nulls as equal, so
                // changing "abc" to "ABC" notifies, while assigning null over null does not.
                if (string.Equals(this.descricaoAnterior, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.descricaoAnterior = value;
                this.OnPropertyChanged(JsonLabels.DescricaoAnterior);
            }
        }

        public DateTime DataInicial
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.dataInicial;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (DateTime.Equals(this.dataInicial, value))
                {
                    return;
                }

                this.dataInicial = value;
                this.OnPropertyChanged(JsonLabels.DataInicial);
            }
        }

        public DateTime DataFinal
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.dataFinal;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                if (DateTime.Equals(this.dataFinal, value))
                {
                    return;
                }

                this.dataFinal = value;
                this.OnPropertyChanged(JsonLabels.DataFinal);
            }
        }

        public DateTime? DataExportacao
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return this.dataExportacao;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                // Nullable.Equals treats null and null as equal and treats null against any date
                // as different, so clearing a set export date back to null does raise a
                // notification.
                if (Nullable.Equals(this.dataExportacao, value))
                {
                    return;
                }

                this.dataExportacao = value;
                this.OnPropertyChanged(JsonLabels.DataExportacao);
            }
        }

    }
}
