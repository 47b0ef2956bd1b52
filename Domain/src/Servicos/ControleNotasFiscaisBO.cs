/*
 * Holds one record of six values: IdEmpresa, TipoDeNota, Serie and three integer counters. Each is
 * a property whose setter stores the value and then calls RaisePropertyChanged from BasicBO with
 * the matching PropertyNames entry. A setter does neither when the new value equals the current
 * one, so listeners hear only real changes. Nothing here reads, advances or checks the counters;
 * callers set them directly.
 */
using System.Diagnostics;

namespace Domain.Servicos
{
    public class ControleNotasFiscaisBO : BasicBO
    {
        #region Extern members
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from the debugger's variable windows,
        /// so only the properties show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaUltimaNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoUltimoRPS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoUltimoLoteDeRPS;
        #endregion

        #region Properties
        public int IdEmpresa
        {
            get { return _idEmpresa; }
            set
            {
                if (_idEmpresa == value) return;
                _idEmpresa = value;
                RaisePropertyChanged(PropertyNames.IdEmpresa);
            }
        }
        public string TipoDeNota
        {
            get { return _tipoDeNota; }
            set
            {
                // The == check on strings compares by value, so assigning an equal string held in
                // a separate instance still returns early and raises nothing.
                if (_tipoDeNota == value) return;
                _tipoDeNota = value;
                RaisePropertyChanged(PropertyNames.TipoDeNota);
            }
        }
        public string Serie
        {
            get { return _serie; }
            set
            {
                if (_serie == value) return;
                _serie = value;
                RaisePropertyChanged(PropertyNames.Serie);
            }
        }
        /// <summary>
        /// Nothing here keeps this nonnegative or only growing, so a caller that reads 41 and wants
        /// the next number has to write 42 itself.
        /// </summary>
        public int NumeroDaUltimaNota
        {
            get { return _numeroDaUltimaNota; }
            set
            {
                if (_numeroDaUltimaNota == value) return;
                _numeroDaUltimaNota = value;
                RaisePropertyChanged(PropertyNames.NumeroDaUltimaNota);
            }
        }
        public int NumeroDoUltimoRPS
        {
            get { return _numeroDoUltimoRPS; }
            set
            {
                if (_numeroDoUltimoRPS == value) return;
                _numeroDoUltimoRPS = value;
                RaisePropertyChanged(PropertyNames.NumeroDoUltimoRPS);
            }
        }
        public int NumeroDoUltimoLoteDeRPS
        {
            get { return _numeroDoUltimoLoteDeRPS; }
            set
            {
                if (_numeroDoUltimoLoteDeRPS == value) return;
                _numeroDoUltimoLoteDeRPS = value;
                RaisePropertyChanged(PropertyNames.NumeroDoUltimoLoteDeRPS);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves every field at its default: the three ints at 0 and the two strings at null, with
        /// no event raised.
        /// </summary>
        public ControleNotasFiscaisBO()
        {
        }
        #endregion
    }
}
