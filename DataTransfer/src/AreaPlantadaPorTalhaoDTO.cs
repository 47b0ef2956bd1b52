/*
 * Holds one agricultural year, farm and crop with its list of plots, and raises PropertyChanged
 * only when a setter stores a different value. Reassigning an equal value fires nothing. The
 * nested Talhao type is a plain holder whose Descricao builds a display label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PropertyChanged;

namespace DataTransfer.DTO
{
    public class AreaPlantadaPorTalhaoDTO : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idAnoAgricola;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFazenda;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string safra;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Talhao> talhoes;

        /// <summary>
        /// The attribute applies to the event's generated delegate field, so subscribers stay out
        /// of binary serialization of the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value)
                    return;

                idAnoAgricola = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAnoAgricola)));
            }
        }

        public int IdFazenda
        {
            get { return idFazenda; }
            set
            {
                if (idFazenda == value)
                    return;

                idFazenda = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdFazenda)));
            }
        }

        public string Safra
        {
            get { return safra; }
            set
            {
                if (string.Equals(safra, value, StringComparison.Ordinal))
                    return;

                safra = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Safra)));
            }
        }

        public List<Talhao> Talhoes
        {
            get { return talhoes; }
            set
            {
                // Equals on a List compares references. A different list with the same plots still
                // raises the event, while adding to the current list raises nothing.
                if (Equals(talhoes, value))
                    return;

                talhoes = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Talhoes)));
            }
        }

        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread,
            // between the null check and the call, cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, eventArgs);
        }

        #region Contratos

        public class Talhao
        {
            public int IdTalhao { get; set; }
            public string Codigo { get; set; }
            public string Nome { get; set; }
            public decimal AreaUtil { get; set; }
            public decimal AreaPlantada { get; set; }

            public string Descricao
            {
                // When Codigo equals Nome, the name is not repeated. Codigo "T1", Nome "T1",
                // AreaUtil 1234.5 gives "T1 (1,234.50 ha)", and Nome "N" gives "T1 N (1,234.50
                // ha)". The separators follow the current culture.
                get { return Codigo == Nome ? string.Format("{0} ({1:#,##0.00} ha)", Codigo, AreaUtil) : string.Format("{0} {1} ({2:#,##0.00} ha)", Codigo, Nome, AreaUtil); }
            }
        }

        #endregion
    }
}
