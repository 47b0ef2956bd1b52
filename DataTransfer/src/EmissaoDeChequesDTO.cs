/*
 * Carries the inputs for issuing cheques from one checking account: the account id, a date, the
 * first and last available cheque numbers and the list of cheques to issue. Each setter skips
 * equal values. Otherwise it stores the value and calls RaisePropertyChanged, inherited from
 * DTOBase, with a cached event-args instance. The date setter also marks the stored value as UTC.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class EmissaoDeChequesDTO : DTOBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdContaCorrente;

        public int IdContaCorrente
        {
            get
            {
                return this._IdContaCorrente;
            }
            set
            {
                if (this._IdContaCorrente == value)
                {
                    return;
                }

                this._IdContaCorrente = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.IdContaCorrente);
            }
        }

        private System.DateTime _Data;

        public System.DateTime Data
        {
            get
            {
                return this._Data;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so setting 10:00 Local
                // over a stored 10:00 Utc returns here and the stored value keeps its Utc kind.
                if (System.DateTime.Equals(this._Data, value))
                {
                    return;
                }

                // SpecifyKind relabels without converting: a Local 10:00 is stored as 10:00 Utc,
                // not shifted by the time zone offset.
                this._Data = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);
                RaisePropertyChanged(PropertyChangedEventArgsCache.Data);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _NumeroDoPrimeiroChequeDisponivel;

        public int NumeroDoPrimeiroChequeDisponivel
        {
            get
            {
                return this._NumeroDoPrimeiroChequeDisponivel;
            }
            set
            {
                // No ordering against NumeroDoUltimoChequeDisponivel is enforced here; each bound
                // is set independently.
                if (this._NumeroDoPrimeiroChequeDisponivel == value)
                {
                    return;
                }

                this._NumeroDoPrimeiroChequeDisponivel = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDoPrimeiroChequeDisponivel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _NumeroDoUltimoChequeDisponivel;

        public int NumeroDoUltimoChequeDisponivel
        {
            get
            {
                return this._NumeroDoUltimoChequeDisponivel;
            }
            set
            {
                if (this._NumeroDoUltimoChequeDisponivel == value)
                {
                    return;
                }

                this._NumeroDoUltimoChequeDisponivel = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NumeroDoUltimoChequeDisponivel);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ChequeAEmitirDTO> _ChequesAEmitir;

        public List<ChequeAEmitirDTO> ChequesAEmitir
        {
            get
            {
                return this._ChequesAEmitir;
            }
            set
            {
                // Reference comparison: assigning the same list instance raises nothing, and
                // changes made inside the list are not reported by this setter.
                if (object.Equals(this._ChequesAEmitir, value))
                {
                    return;
                }

                this._ChequesAEmitir = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.ChequesAEmitir);
            }
        }
    }
}
