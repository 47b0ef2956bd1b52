/*
 * Holds a supplier quote line made of identity fields and decimal cost components, raising its own
 * PropertyChanged event from each setter only when the new value differs. Preco is stored as
 * given; nothing in this class derives it from ValorUnitario or the other components. Copia copies
 * every field through the setters, and Clona applies Copia to a new instance.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace DataTransfer.DTO
{
    public class DetalhamentoDeCotacaoDTO : INotifyPropertyChanged
    {
        private int _IdFornecedor;
        private string _NomeDoFornecedor;
        private string _NomeDoProduto;
        private decimal _ValorUnitario;
        private decimal _Frete;
        private decimal _Seguro;
        private decimal _OutrasDespesas;
        private decimal _Icms;
        private decimal _Ipi;
        private decimal _Desconto;
        private decimal _Preco;

        /// <summary>
        /// Raised by OnPropertyChanged with the name of the changed property; Copia and Clona do
        /// not carry subscribers over to another instance.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public int IdFornecedor
        {
            get { return _IdFornecedor;}
            set
            {
                if ((_IdFornecedor != value))
                                {
                    _IdFornecedor = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdFornecedor)));
                }
            }
        }

        public string NomeDoFornecedor
        {
            get { return _NomeDoFornecedor; }
            set
            {
                // String != compares content ordinally, so an equal string held in another
                // instance is not a change, while null to empty is a change.
                if ((_NomeDoFornecedor != value))
                {
                    _NomeDoFornecedor = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoFornecedor)));
                }
            }
        }

        public string NomeDoProduto
        {
            get { return _NomeDoProduto; }
            set
            {
                if ((_NomeDoProduto != value))
                {
                    _NomeDoProduto = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(NomeDoProduto)));
                }
            }
        }

        public decimal ValorUnitario
        {
            get { return _ValorUnitario; }
            set
            {
                // Decimal equality ignores scale: with 1.0 stored, assigning 1.00 is not a change,
                // so the stored value keeps scale 1 and nothing notifies.
                if ((_ValorUnitario != value))
                {
                    _ValorUnitario = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ValorUnitario)));
                }
            }
        }

        public decimal Frete
        {
            get { return _Frete; }
            set
            {
                if ((_Frete != value))
                {
                    _Frete = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Frete)));
                }
            }
        }

        public decimal Seguro
        {
            get { return _Seguro; }
            set
            {
                if ((_Seguro != value))
                {
                    _Seguro = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Seguro)));
                }
            }
        }

        public decimal OutrasDespesas
        {
            get { return _OutrasDespesas; }
            set
            {
                if ((_OutrasDespesas != value))
                {
                    _OutrasDespesas = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(OutrasDespesas)));
                }
            }
        }

        public decimal Icms
        {
            get { return _Icms; }
            set
            {
                if ((_Icms != value))
                {
                    _Icms = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Icms)));
                }
            }
        }

        public decimal Ipi
        {
            get { return _Ipi; }
            set
            {
                if ((_Ipi != value))
                {
                    _Ipi = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Ipi)));
                }
            }
        }

        public decimal Desconto
        {
            get { return _Desconto; }
            set
            {
                if ((_Desconto != value))
                {
                    _Desconto = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Desconto)));
                }
            }
        }

        /// <summary>
        /// A plain stored value; setting Frete, Icms, Desconto or any other component leaves it
        /// unchanged.
        /// </summary>
        public decimal Preco
        {
            get { return _Preco; }
            set
            {
                if ((_Preco != value))
                {
                    _Preco = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Preco)));
                }
            }
        }

        /// <summary>
        /// Copies all eleven values through the setters, so destino's subscribers hear of each
        /// property that differs; both arguments must be non-null.
        /// </summary>
        public static void Copia(DetalhamentoDeCotacaoDTO origem, DetalhamentoDeCotacaoDTO destino)
        {
            destino.IdFornecedor = origem.IdFornecedor;
            destino.NomeDoFornecedor = origem.NomeDoFornecedor;
            destino.NomeDoProduto = origem.NomeDoProduto;
            destino.ValorUnitario = origem.ValorUnitario;
            destino.Frete = origem.Frete;
            destino.Seguro = origem.Seguro;
            destino.OutrasDespesas = origem.OutrasDespesas;
            destino.Icms = origem.Icms;
            destino.Ipi = origem.Ipi;
            destino.Desconto = origem.Desconto;
            destino.Preco = origem.Preco;
        }

        /// <summary>
        /// The new instance has no subscribers while Copia runs, so none of the copy's
        /// notifications reach a handler.
        /// </summary>
        public DetalhamentoDeCotacaoDTO Clona()
        {
            var clone = new DetalhamentoDeCotacaoDTO();
            Copia(this, clone);
            return clone;
        }

        /// <summary>
        /// The null-conditional call reads the delegate once, so with no subscribers it does
        /// nothing, and a handler removed between the check and the call cannot cause a null
        /// dereference.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
