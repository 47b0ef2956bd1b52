/*
 * Holds one record as bindable data through nine independent properties. Each setter skips a value
 * equal to the stored one and otherwise raises PropertyChanged with its own name alone. No
 * property depends on another, so no setter announces any other property. Strings are compared
 * ordinally, and the nullable date and id with Nullable.Equals.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.Proxy
{
    public class BalancaProxy : INotifyPropertyChanged
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from debugger variable windows, leaving
        /// only the properties visible.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prefixo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _comunicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoUsuarioBloqueador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _dataEHoraDoBloqueio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idBalancaAuxiliar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _layoutTicket;

        public int Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        public string Nome
        {
            get => _nome;
            set
            {
                // Ordinal comparison is case-sensitive: "abc" to "ABC" raises an event, null to
                // null does not, and null versus an empty string counts as a change.
                if (string.Equals(_nome, value, StringComparison.Ordinal)) return;
                _nome = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Nome)));
            }
        }

        public string Prefixo
        {
            get => _prefixo;
            set
            {
                if (string.Equals(_prefixo, value, StringComparison.Ordinal)) return;
                _prefixo = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Prefixo)));
            }
        }

        public string Comunicacao
        {
            get => _comunicacao;
            set
            {
                if (string.Equals(_comunicacao, value, StringComparison.Ordinal)) return;
                _comunicacao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Comunicacao)));
            }
        }

        public string NomeDoUsuarioBloqueador
        {
            get => _nomeDoUsuarioBloqueador;
            set
            {
                if (string.Equals(_nomeDoUsuarioBloqueador, value, StringComparison.Ordinal)) return;
                _nomeDoUsuarioBloqueador = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoUsuarioBloqueador)));
            }
        }

        public DateTime? DataEHoraDoBloqueio
        {
            get => _dataEHoraDoBloqueio;
            set
            {
                // Nullable.Equals raises nothing for null to null but does for null to a date or a
                // date to null. Two dates with the same ticks but a different Kind count as equal,
                // so the old Kind is kept.
                if (Nullable.Equals(_dataEHoraDoBloqueio, value)) return;
                _dataEHoraDoBloqueio = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataEHoraDoBloqueio)));
            }
        }

        public string Situacao
        {
            get => _situacao;
            set
            {
                if (string.Equals(_situacao, value, StringComparison.Ordinal)) return;
                _situacao = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Situacao)));
            }
        }

        public int? IdBalancaAuxiliar
        {
            get => _idBalancaAuxiliar;
            set
            {
                // Clearing a stored id to null raises an event, while assigning null again raises
                // nothing.
                if (Nullable.Equals(_idBalancaAuxiliar, value)) return;
                _idBalancaAuxiliar = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdBalancaAuxiliar)));
            }
        }

        /// <summary>
        /// Raised synchronously, once per setter call that actually changes a field, and named
        /// after that property only.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method is protected so derived classes can raise the event for their own
        /// properties, and without subscribers it does nothing. An exception thrown by a handler
        /// reaches the setter's caller after the new value is already stored.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        public string LayoutTicket
        {
            get => _layoutTicket;
            set
            {
                // The value is stored exactly as given, with no trimming or validation, so
                // switching between null and an empty string raises an event.
                if (string.Equals(_layoutTicket, value, StringComparison.Ordinal)) return;
                _layoutTicket = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LayoutTicket)));
            }
        }
    }
}
