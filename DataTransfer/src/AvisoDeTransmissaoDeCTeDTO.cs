/*
 * Holds IdCTe and ChaveDeAcesso in a change-notifying object whose setters raise PropertyChanged
 * only when the new value differs from the stored one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class AvisoDeTransmissaoDeCTeDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        public int IdCTe { get => _idCTe; set { if (_idCTe == value) return; _idCTe = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCTe))); } }
        public string ChaveDeAcesso { get => _chaveDeAcesso; set { if (string.Equals(_chaveDeAcesso, value)) return; _chaveDeAcesso = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ChaveDeAcesso))); } }

        /// <summary>
        /// The field target puts the attribute on the compiler-generated delegate field. Subscribed
        /// handlers are then left out when a formatter that honors NonSerialized serializes the
        /// object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
