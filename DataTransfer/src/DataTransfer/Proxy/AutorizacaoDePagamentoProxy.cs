/*
 * Holds one record as bindable data, where each setter stores its value and raises PropertyChanged
 * only when it differs from the stored one. DataDeReferencia is the one property that transforms
 * its input: it stores the result of ToUtc from Infra.TypeExtension instead of the value as
 * assigned.
 */
using Infra.TypeExtension;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.Proxy
{
    public class AutorizacaoDePagamentoProxy : INotifyPropertyChanged
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// Unlike the other backing fields, this one has no DebuggerBrowsable attribute, so
        /// debuggers list it alongside the DataDeReferencia property.
        /// </summary>
        private DateTime dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _pagamentoAutorizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAutorizado;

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

        public DateTime DataDeReferencia
        {
            get
            {
                return dataDeReferencia;
            }
            set
            {
                // The guard compares the incoming value with the stored, already converted value.
                // DateTime.Equals looks only at ticks and ignores Kind.
                if (DateTime.Equals(dataDeReferencia, value)) return;
                // The getter returns this converted value, so reading the property back may not
                // give exactly what was assigned.
                dataDeReferencia = value.ToUtc();
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DataDeReferencia)));
            }
        }

        public int IdContaCorrente
        {
            get => _idContaCorrente;
            set
            {
                if (_idContaCorrente == value) return;
                _idContaCorrente = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdContaCorrente)));
            }
        }

        public bool PagamentoAutorizado
        {
            get => _pagamentoAutorizado;
            set
            {
                if (_pagamentoAutorizado == value) return;
                _pagamentoAutorizado = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PagamentoAutorizado)));
            }
        }

        public decimal ValorAutorizado
        {
            get => _valorAutorizado;
            set
            {
                // Equality is by numeric value, so assigning 100.00 over a stored 100.0 raises
                // nothing and keeps the old scale.
                if (decimal.Equals(_valorAutorizado, value)) return;
                _valorAutorizado = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorAutorizado)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the null-conditional call does nothing. Handlers run synchronously,
        /// after the field has been updated.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
