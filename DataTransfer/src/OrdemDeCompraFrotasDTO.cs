/*
 * Defines a data-transfer object that serializes as a data contract under short member names and
 * notifies listeners, such as data bindings, when a stored value changes. Each settable property
 * keeps a hidden backing field and compares the incoming value with it. It stores the value only
 * on a real change and then raises PropertyChanged through OnPropertyChanged with a cached event
 * argument. Two read-only totals, ValorAFaturar and PercentagemDeDesconto, are computed on each
 * read from the stored amounts, so the setters of those amounts also announce the totals that
 * depend on them. Situacao and the computed totals stay out of the serialized form.
 */
namespace DataTransfer.DTO {
	using System;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using Constants;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Linq.Expressions;

    /// <summary>
    /// The contract name and the single-letter member Name values are what appear in the serialized
    /// form. Renaming a C# property leaves that form alone, but changing a Name value changes what
    /// any reader of this contract must match. The empty Namespace keeps the contract out of any
    /// XML namespace.
    /// </summary>
    [DataContract(Name = "DC026", Namespace = "")]
	public class OrdemDeCompraFrotasDTO : INotifyPropertyChanged
    {

        /// <summary>
        /// Hiding the backing field from debugger windows leaves only the property visible there;
        /// the same attribute sits on each backing field below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idItemDeOrdem;
        /// <summary>
        /// EmitDefaultValue = false drops the member from the output when it holds 0, so a zero
        /// identifier and an absent one both read back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "A")]
        public int IdItemDeOrdem
        {
            get { return this.idItemDeOrdem; }
            set
            {
                // The equality check keeps repeated assignments of the same value silent, so
                // handlers run only on an actual change; every setter in the class follows this
                // pattern.
                if (!(idItemDeOrdem == value))
                {
                    this.idItemDeOrdem = value;
                    // PropertyChangedEventArgsCache holds the event argument for each property name. Every setter passes the
                    // entry that matches its own property.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeOrdem);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idOrdem;
        [DataMember(EmitDefaultValue = false, Name = "B")]
        public int IdOrdem
        {
            get { return this.idOrdem; }
            set
            {
                if (!(idOrdem == value))
                {
                    this.idOrdem = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdOrdem);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idFornecedor;
        [DataMember(EmitDefaultValue = false, Name = "C")]
        public int IdFornecedor
        {
            get { return this.idFornecedor; }
            set
            {
                if (!(idFornecedor == value))
                {
                    this.idFornecedor = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdFornecedor);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idItemDeEstoque;
        [DataMember(EmitDefaultValue = false, Name = "D")]
        public int? IdItemDeEstoque
        {
            get { return this.idItemDeEstoque; }
            set
            {
                // Nullable Equals treats two nulls as equal and null versus a number as different,
                // so going from 5 to null stores null and raises the event.
                if (!(idItemDeEstoque.Equals(value)))
                {
                    this.idItemDeEstoque = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int numeroDaOS;
        [DataMember(EmitDefaultValue = false, Name = "E")]
        public int NumeroDaOS
        {
            get { return this.numeroDaOS; }
            set
            {
                if (!(numeroDaOS == value))
                {
                    this.numeroDaOS = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDaOS);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? medicao;
        [DataMember(EmitDefaultValue = false, Name = "F")]
        public int? Medicao
        {
            get { return this.medicao; }
            set
            {
                if (!(medicao.Equals(value)))
                {
                    this.medicao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Medicao);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? numeroDoOrcamento;
        [DataMember(EmitDefaultValue = false, Name = "G")]
        public int? NumeroDoOrcamento
        {
            get { return this.numeroDoOrcamento; }
            set
            {
                if (!(numeroDoOrcamento.Equals(value)))
                {
                    this.numeroDoOrcamento = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.NumeroDoOrcamento);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string placaOuIdentificacao;
        [DataMember(EmitDefaultValue = false, Name = "H")]
        public string PlacaOuIdentificacao
        {
            get { return this.placaOuIdentificacao; }
            set
            {
                // Ordinal comparison is case-sensitive, so a change in letter case alone counts as
                // a change, while null compared with null counts as equal.
                if (!(string.Equals(placaOuIdentificacao, value, StringComparison.Ordinal)))
                {
                    this.placaOuIdentificacao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.PlacaOuIdentificacao);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataDeElaboracao;
        [DataMember(EmitDefaultValue = false, Name = "I")]
        public DateTime DataDeElaboracao
        {
            get { return this.dataDeElaboracao; }
            set
            {
                // DateTime.Equals compares ticks only, so a value that differs only in
                // DateTimeKind is treated as unchanged and is neither stored nor announced. With
                // EmitDefaultValue = false, DateTime.MinValue is left out of the serialized form.
                if (!(DateTime.Equals(dataDeElaboracao, value)))
                {
                    this.dataDeElaboracao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.DataDeElaboracao);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorBruto;
        [DataMember(EmitDefaultValue = false, Name = "J")]
        public decimal ValorBruto
        {
            get { return this.valorBruto; }
            set
            {
                // Decimal equality ignores scale, so assigning 1.00 over 1.0 counts as no change
                // and the stored scale stays as first set.
                if (!(decimal.Equals(valorBruto, value)))
                {
                    this.valorBruto = value;
                    // The dependent totals are announced after the field is written, so a handler
                    // that reads ValorAFaturar or PercentagemDeDesconto already gets the result
                    // computed from the new ValorBruto.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorAFaturar);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.PercentagemDeDesconto);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorBruto);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDosDescontos;
        [DataMember(EmitDefaultValue = false, Name = "K")]
        public decimal ValorDosDescontos
        {
            get { return this.valorDosDescontos; }
            set
            {
                if (!(decimal.Equals(valorDosDescontos, value)))
                {
                    this.valorDosDescontos = value;
                    // Only the discount percentage depends on this amount; ValorAFaturar does not
                    // use it, so it is not announced here.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.PercentagemDeDesconto);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDosDescontos);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorLiquido;
        [DataMember(EmitDefaultValue = false, Name = "L")]
        public decimal ValorLiquido
        {
            get { return this.valorLiquido; }
            set
            {
                if (!(decimal.Equals(valorLiquido, value)))
                {
                    // ValorLiquido is stored as given and is not derived from ValorBruto or
                    // ValorDosDescontos, so changing those leaves it untouched.
                    this.valorLiquido = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorLiquido);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorFaturado;
        [DataMember(EmitDefaultValue = false, Name = "M")]
        public decimal ValorFaturado
        {
            get { return this.valorFaturado; }
            set
            {
                if (!(decimal.Equals(valorFaturado, value)))
                {
                    this.valorFaturado = value;
                    // ValorFaturado feeds only ValorAFaturar, so that is the one extra name
                    // raised.
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorAFaturar);
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorFaturado);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? idCliente;
        [DataMember(EmitDefaultValue = false, Name = "N")]
        public int? IdCliente
        {
            get { return this.idCliente; }
            set
            {
                if (!(idCliente.Equals(value)))
                {
                    this.idCliente = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.IdCliente);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorNaoReembolsavel;
        [DataMember(EmitDefaultValue = false, Name = "O")]
        public decimal ValorNaoReembolsavel
        {
            get { return this.valorNaoReembolsavel; }
            set
            {
                if (!(decimal.Equals(valorNaoReembolsavel, value)))
                {
                    this.valorNaoReembolsavel = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorNaoReembolsavel);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal valorDoRebateAFaturar;
        [DataMember(EmitDefaultValue = false, Name = "P")]
        public decimal ValorDoRebateAFaturar
        {
            get { return this.valorDoRebateAFaturar; }
            set
            {
                if (!(decimal.Equals(valorDoRebateAFaturar, value)))
                {
                    this.valorDoRebateAFaturar = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.ValorDoRebateAFaturar);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int situacao;
        /// <summary>
        /// IgnoreDataMember keeps this value out of the serialized form, so after a serialize and
        /// deserialize round trip Situacao comes back as 0.
        /// </summary>
        [IgnoreDataMember]
        public int Situacao
        {
            get { return this.situacao; }
            set
            {
                if (!(situacao == value))
                {
                    this.situacao = value;
                    this.OnPropertyChanged(PropertyChangedEventArgsCache.Situacao);
                }
            }
        }

        /// <summary>
        /// Computed on each read, with no backing field and no DataMember attribute, so it is not
        /// serialized and changes only through ValorBruto and ValorFaturado. Example: ValorBruto
        /// 1000 and ValorFaturado 250 give 750; nothing clamps the result, so ValorFaturado 1200
        /// gives -200.
        /// </summary>
        public decimal ValorAFaturar
        {
            get
            {
                return (ValorBruto - ValorFaturado);
            }
        }

        public decimal PercentagemDeDesconto
        {
            get
            {
                // The zero check avoids the DivideByZeroException that decimal division throws.
                // Example: ValorDosDescontos 15 and ValorBruto 200 give 15 / 200 * 100 = 7.5. For
                // 1 and 3 the result 33.3333333... is rounded to six places, giving 33.333333;
                // decimal.Round uses the to-even rule at midpoints.
                return ValorBruto == decimal.Zero ? decimal.Zero : decimal.Round(ValorDosDescontos / ValorBruto * 100, 6);
            }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are not carried along by serializers that honour that attribute. The data
        /// contract serializer skips the event in any case because it has no DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// DebuggerNonUserCode lets the debugger step over this helper when Just My Code is on.
        /// </summary>
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate into a local first means that a subscriber removed on another
            // thread after the null check cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // Handlers run synchronously on the setter's thread, in subscription order, after
                // the new value is already stored.
                handler(this, eventArgs);
            }
        }
    }

}
