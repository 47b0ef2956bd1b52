/*
 * Holds six values of one record, each behind a setter that returns early when the value is
 * unchanged. Otherwise the setter stores the value and raises PropertyChanged through
 * RaisePropertyChanged with a cached args object. The class implements INotifyPropertyChanged
 * itself rather than relying on a base class.
 */
using Infra.TypeExtension;
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DataTransfer.DTO
{
    public class PrevisaoDeContaAReceberDTO : INotifyPropertyChanged
    {
        public int Id
        {
            get { return this.id; }
            set
            {
                if (this.id == value) return;
                this.id = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Id);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        public int IdEmpresa
        {
            get { return this.idEmpresa; }
            set
            {
                if (this.idEmpresa == value) return;
                this.idEmpresa = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.IdEmpresa);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idEmpresa;

        public DateTime DataVencimento
        {
            get { return this.dataVencimento; }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, and the stored value has
                // already been through ToUtc. The incoming raw value is therefore checked against
                // the converted one before its own conversion runs.
                if (DateTime.Equals(this.dataVencimento, value)) return;
                this.dataVencimento = value.ToUtc();
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.DataVencimento);
            }
        }
        private DateTime dataVencimento;

        public string Observacoes
        {
            get { return this.observacoes; }
            set
            {
                // The comparison is ordinal, so "abc" and "ABC" differ and raise the event, while
                // assigning null over null raises nothing.
                if (String.Equals(this.observacoes, value, StringComparison.Ordinal)) return;
                this.observacoes = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Observacoes);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string observacoes;

        public decimal Valor
        {
            get { return this.valor; }
            set
            {
                // Decimal equality ignores scale, so setting 1.00m over a stored 1.0m returns
                // early and the stored value keeps its scale.
                if (Decimal.Equals(this.valor, value)) return;
                this.valor = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.Valor);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valor;

        public string FormaDeBaixa
        {
            get { return this.formaDeBaixa; }
            set
            {
                if (String.Equals(this.formaDeBaixa, value, StringComparison.Ordinal)) return;
                this.formaDeBaixa = value;
                this.RaisePropertyChanged(PropertyChangedEventArgsCache.FormaDeBaixa);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string formaDeBaixa;

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are not carried along by formatter-based serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [DebuggerNonUserCode]
        protected void RaisePropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot leave the call on null.
            var handler = this.PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }
    }
}
