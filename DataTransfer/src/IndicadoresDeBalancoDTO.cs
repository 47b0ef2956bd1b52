/*
 * Holds a fixed set of balance-sheet indicator values, each a decimal property that stores what it
 * is given and raises PropertyChanged with its own name only when the value actually changes. No
 * property is computed from another, so a percentage, ratio or coverage figure here is whatever
 * the caller assigns. Related fields can therefore disagree unless the caller keeps them in step.
 * Every setter follows the same order: compare, store, then notify.
 */
using System.ComponentModel;
using System.Diagnostics;
namespace DataTransfer.DTO
{
    public class IndicadoresDeBalancoDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so only the public properties
        /// show there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal ebitda;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal receitas;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal percEbitdaSobreReceitas;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal ativoCirculante;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal passivoTotal;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal dividaLiquida;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal alavancagemOperacional;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal passivoCirculante;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal liquidez;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal servicoDaDivida;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal indiceDeCoberturaDoServicoDaDivida;

        /// <summary>
        /// Raised once per effective change, after the backing field has been updated, with the
        /// property's name as argument.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public decimal Ebitda
        {
            get => this.ebitda;
            set
            {
                // decimal.Equals compares numeric value and ignores scale, so replacing 1.0 with
                // 1.00 raises no event and the stored value keeps its original scale.
                if (decimal.Equals(this.ebitda, value))
                    return;
                this.ebitda = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ebitda)));
            }
        }
        
        public decimal Receitas
        {
            get => this.receitas;
            set
            {
                if (decimal.Equals(this.receitas, value))
                    return;
                this.receitas = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Receitas)));
            }
        }
        
        /// <summary>
        /// Stored as given, not derived from Ebitda and Receitas; setting those two leaves this
        /// value untouched.
        /// </summary>
        public decimal PercEbitdaSobreReceitas
        {
            get => this.percEbitdaSobreReceitas;
            set
            {
                if (decimal.Equals(this.percEbitdaSobreReceitas, value))
                    return;
                this.percEbitdaSobreReceitas = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PercEbitdaSobreReceitas)));
            }
        }
        
        public decimal AtivoCirculante
        {
            get => this.ativoCirculante;
            set
            {
                if (decimal.Equals(this.ativoCirculante, value))
                    return;
                this.ativoCirculante = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AtivoCirculante)));
            }
        }
        
        public decimal PassivoTotal
        {
            get => this.passivoTotal;
            set
            {
                if (decimal.Equals(this.passivoTotal, value))
                    return;
                this.passivoTotal = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PassivoTotal)));
            }
        }
        
        /// <summary>
        /// Like every value here, it is set directly; nothing recomputes it when PassivoTotal or
        /// AtivoCirculante change.
        /// </summary>
        public decimal DividaLiquida
        {
            get => this.dividaLiquida;
            set
            {
                if (decimal.Equals(this.dividaLiquida, value))
                    return;
                this.dividaLiquida = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(DividaLiquida)));
            }
        }
        
        public decimal AlavancagemOperacional
        {
            get => this.alavancagemOperacional;
            set
            {
                if (decimal.Equals(this.alavancagemOperacional, value))
                    return;
                this.alavancagemOperacional = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(AlavancagemOperacional)));
            }
        }
        
        public decimal PassivoCirculante
        {
            get => this.passivoCirculante;
            set
            {
                if (decimal.Equals(this.passivoCirculante, value))
                    return;
                this.passivoCirculante = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(PassivoCirculante)));
            }
        }
        
        /// <summary>
        /// Not computed from AtivoCirculante and PassivoCirculante; a caller changing either must
        /// also assign this value to keep them consistent.
        /// </summary>
        public decimal Liquidez
        {
            get => this.liquidez;
            set
            {
                if (decimal.Equals(this.liquidez, value))
                    return;
                this.liquidez = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Liquidez)));
            }
        }
        
        public decimal ServicoDaDivida
        {
            get => this.servicoDaDivida;
            set
            {
                if (decimal.Equals(this.servicoDaDivida, value))
                    return;
                this.servicoDaDivida = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(ServicoDaDivida)));
            }
        }
        
        /// <summary>
        /// Kept separately from ServicoDaDivida; assigning the debt-service value does not update
        /// this index.
        /// </summary>
        public decimal IndiceDeCoberturaDoServicoDaDivida
        {
            get => this.indiceDeCoberturaDoServicoDaDivida;
            set
            {
                if (decimal.Equals(this.indiceDeCoberturaDoServicoDaDivida, value))
                    return;
                this.indiceDeCoberturaDoServicoDaDivida = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IndiceDeCoberturaDoServicoDaDivida)));
            }
        }

        /// <summary>
        /// Protected, so a subclass can raise the event for its own properties through the same
        /// path.
        /// </summary>
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Does nothing when no handler is subscribed. Handlers run synchronously inside the
            // setter, so a throwing handler propagates out of the setter after the field has
            // already changed.
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
