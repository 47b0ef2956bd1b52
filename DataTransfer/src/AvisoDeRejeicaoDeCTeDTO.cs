/*
 * Holds IdCTe, Motivo, ChaveDeAcesso and ArquivoXml in a change-notifying object. Each setter
 * compares the old and new value and returns early when they are equal. Otherwise it stores the
 * value and raises PropertyChanged with the property's name.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class AvisoDeRejeicaoDeCTeDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so only the notifying
        /// properties appear there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _motivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _arquivoXml;
        public int IdCTe { get => _idCTe; set { if (_idCTe == value) return; _idCTe = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdCTe))); } }
        /// <summary>
        /// The static string.Equals compares ordinally and accepts nulls. Setting null over null
        /// raises nothing, while changing null to an empty string does raise the event.
        /// </summary>
        public string Motivo { get => _motivo; set { if (string.Equals(_motivo, value)) return; _motivo = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Motivo))); } }
        public string ChaveDeAcesso { get => _chaveDeAcesso; set { if (string.Equals(_chaveDeAcesso, value)) return; _chaveDeAcesso = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ChaveDeAcesso))); } }
        public string ArquivoXml { get => _arquivoXml; set { if (string.Equals(_arquivoXml, value)) return; _arquivoXml = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ArquivoXml))); } }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
