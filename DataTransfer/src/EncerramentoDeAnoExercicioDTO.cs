/*
 * Holds a company id, a year id, the company's name and a status text as a bindable object. It
 * implements INotifyPropertyChanged itself rather than inheriting from DTOBase. Each setter
 * ignores an unchanged value; otherwise it stores the value and calls its own RaisePropertyChanged
 * with a cached event-args instance. It has no data contract attributes, so a data contract
 * serializer sees its public properties under their own names.
 */
using PropertyChanged;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface()]
    public class EncerramentoDeAnoExercicioDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdEmpresa;

        public int IdEmpresa
        {
            get
            {
                return this._IdEmpresa;
            }
            set
            {
                // Plain value comparison: re-assigning the same id raises no event.
                if (this._IdEmpresa == value)
                {
                    return;
                }

                this._IdEmpresa = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdAnoAgricola;

        public int IdAnoAgricola
        {
            get
            {
                return this._IdAnoAgricola;
            }
            set
            {
                if (this._IdAnoAgricola == value)
                {
                    return;
                }

                this._IdAnoAgricola = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _NomeDaEmpresa;

        public string NomeDaEmpresa
        {
            get
            {
                return this._NomeDaEmpresa;
            }
            set
            {
                // Ordinal, case-sensitive comparison: changing "abc" to "ABC" raises the event,
                // while null over null does not.
                if (string.Equals(this._NomeDaEmpresa, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._NomeDaEmpresa = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Situacao;

        public string Situacao
        {
            get
            {
                return this._Situacao;
            }
            set
            {
                // Situacao is free text; the setter accepts any string, including null, and only
                // reports it when it differs ordinally.
                if (string.Equals(this._Situacao, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this._Situacao = value;
                RaisePropertyChanged(PropertyChangedEventArgsCache.Situacao);
            }
        }
        #region PropertyChanged

        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressPropertyChangedWarnings]
        [DebuggerNonUserCode]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The local copy keeps the null check and the call on the same delegate even if a
            // subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        #endregion
    }
}
