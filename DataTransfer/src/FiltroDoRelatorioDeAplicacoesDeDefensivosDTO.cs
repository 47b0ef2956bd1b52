/*
 * Holds report filter values in a change-notifying object: company ids, an agricultural-year id,
 * Safra, company names and an include-any-company flag. The values can be copied onto another
 * instance or into a new one. Copia assigns through the destination's setters, so each value that
 * differs fires PropertyChanged on the destination. Clona creates a fresh instance and fills it
 * through Copia.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoRelatorioDeAplicacoesDeDefensivosDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IEnumerable<int> _idsEmpresas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _safra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomesDasEmpresas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isIncluirQualquerEmpresa;
        /// <summary>
        /// object.Equals defers to the collection's own Equals, which for List&lt;int&gt; is
        /// reference equality. Assigning a different list with the same ids still raises the event,
        /// and changing the stored list in place raises nothing.
        /// </summary>
        public IEnumerable<int> IdsEmpresas { get { return this._idsEmpresas; } set { if (object.Equals(this._idsEmpresas, value)) return; this._idsEmpresas = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdsEmpresas))); } }
        public int IdAnoAgricola { get { return this._idAnoAgricola; } set { if (this._idAnoAgricola == value) return; this._idAnoAgricola = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAnoAgricola))); } }
        public string Safra { get { return this._safra; } set { if (string.Equals(_safra, value)) return; this._safra = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(Safra))); } }
        public string NomesDasEmpresas { get { return _nomesDasEmpresas; } set { if (string.Equals(_nomesDasEmpresas, value)) return; this._nomesDasEmpresas = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomesDasEmpresas))); } }
        public bool IsIncluirQualquerEmpresa { get { return _isIncluirQualquerEmpresa; } set { if (_isIncluirQualquerEmpresa == value) return; _isIncluirQualquerEmpresa = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsIncluirQualquerEmpresa))); } }

        public static void Copia(FiltroDoRelatorioDeAplicacoesDeDefensivosDTO origem, FiltroDoRelatorioDeAplicacoesDeDefensivosDTO destino)
        {
            destino.IdAnoAgricola = origem.IdAnoAgricola;
            // ToList gives the destination its own list, so later changes to the source's list
            // don't reach it. If IdsEmpresas is null, ToList throws ArgumentNullException after
            // IdAnoAgricola has already been copied, leaving destino partly updated.
            destino.IdsEmpresas = origem.IdsEmpresas.ToList();
            destino.IsIncluirQualquerEmpresa = origem.IsIncluirQualquerEmpresa;
            destino.NomesDasEmpresas = origem.NomesDasEmpresas;
            destino.Safra = origem.Safra;
        }

        /// <summary>
        /// The clone starts with no PropertyChanged subscribers, because Copia copies only the
        /// properties and not the event.
        /// </summary>
        public FiltroDoRelatorioDeAplicacoesDeDefensivosDTO Clona()
        {
            var c = new FiltroDoRelatorioDeAplicacoesDeDefensivosDTO();
            Copia(this, c);
            return c;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
