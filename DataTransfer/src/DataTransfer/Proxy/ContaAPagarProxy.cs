/*
 * A payable-account record that crosses process boundaries through the data-contract serializer
 * and also feeds data binding. Each settable property has a private backing field; its setter
 * compares the incoming value with the stored one and, only when they differ, stores it and hands
 * a cached event-args object to NotifyPropertyChanged, which raises PropertyChanged. Setters whose
 * values feed the two computed amounts at the end also announce those amounts, so bound views
 * refresh them. The issue and due dates are relabelled as UTC on the way in. Display names are
 * kept out of the serialized form and must be filled in again after a round trip.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
    /// <summary>
    /// The contract name and the short member names below are what appear on the wire, so renaming
    /// any of them breaks exchange with peers that still use the old names.
    /// </summary>
    [DataContract(Name = "DC029")]
    public class ContaAPagarProxy : INotifyPropertyChanged
    {
        /// <summary>
        /// These two date fields back DataVencimento and DataEmissao; their setters keep any value
        /// stored through them labelled as UTC.
        /// </summary>
        private DateTime dataVencimento;
        private DateTime? dataEmissao;

        /// <summary>
        /// Hiding the fields from the debugger's variable windows leaves only the properties listed
        /// there, so each value is not shown twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _idSituacaoDoCambio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _tipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _numeroDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _numeroParcela;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal? _valorTotalEmMoedaEstrangeira;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _valorPrincipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _valorPago;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? _dataDoUltimoPagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _saldoAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _saldoDeAdiantamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _contabilizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _formaDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _valorPrincipalPago;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _tag1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _tag2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal _valorAutorizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _situacaoDoCodigoDeBarras;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _idsCategorias;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeECodigoDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeFantasiaDoFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeDaEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeDaUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeDaMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomeDaSituacaoDoCambio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _nomesDasCategorias;

        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so serializers that honour
        /// NonSerialized do not try to write out the subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "A")]
        public int Id { get => _id;
            // The inequality check is the pattern every setter follows: assigning the current
            // value again raises no event, which avoids redundant refreshes and loops between
            // two-way bound controls.
            set { if (_id != value) { _id = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Id); } } }

        [DataMember(Name = "B")]
        public int IdEmpresa { get => _idEmpresa;
            set { if (_idEmpresa != value) { _idEmpresa = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdEmpresa); } } }

        [DataMember(Name = "C")]
        public int IdFornecedor { get => _idFornecedor;
            set { if (_idFornecedor != value) { _idFornecedor = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdFornecedor); } } }

        [DataMember(Name = "D")]
        public int IdAnoAgricola { get => _idAnoAgricola;
            set { if (_idAnoAgricola != value) { _idAnoAgricola = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola); } } }

        [DataMember(Name = "E")]
        public int IdMoeda { get => _idMoeda;
            set { if (_idMoeda != value) { _idMoeda = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdMoeda); } } }

        [DataMember(Name = "F")]
        public int IdSituacaoDoCambio { get => _idSituacaoDoCambio;
            set { if (_idSituacaoDoCambio != value) { _idSituacaoDoCambio = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdSituacaoDoCambio); } } }

        [DataMember(Name = "G")]
        public DateTime DataVencimento
        {
            get { return dataVencimento; }
            // DateTime equality compares ticks only and ignores Kind, so the same clock time with
            // another Kind is treated as unchanged. SpecifyKind relabels without converting: 10:00
            // Local is stored as 10:00 Utc, not shifted. On a new instance the field is
            // default(DateTime) with Unspecified kind, and assigning that same default leaves it
            // Unspecified.
            set { if (! Equals(dataVencimento, value)) { dataVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc); NotifyPropertyChanged(PropertyChangedEventArgsCache.DataVencimento); } }
        }

        [DataMember(Name = "H")]
        public DateTime? DataEmissao
        {
            get { return dataEmissao; }
            // Null stays null and raises the event only if a date was present before; any other
            // value is relabelled as UTC in the same way as DataVencimento, with no clock shift.
            set { if (! Equals(dataEmissao, value)) { dataEmissao = (value == null ? new DateTime?() : DateTime.SpecifyKind(value.Value, DateTimeKind.Utc)); NotifyPropertyChanged(PropertyChangedEventArgsCache.DataEmissao); } }
        }

        [DataMember(Name = "I")]
        public string Tipo { get => _tipo;
            // Ordinal comparison is case-sensitive, so "a" to "A" raises the event, and null and
            // the empty string count as different values.
            set { if (!string.Equals(_tipo, value, StringComparison.Ordinal)) { _tipo = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Tipo); } } }

        /// <summary>
        /// With EmitDefaultValue false a null value is left out of the output; on reading, the
        /// missing member leaves the property at null. The same holds for the other members marked
        /// this way.
        /// </summary>
        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string NumeroDocumento { get => _numeroDocumento;
            set { if (!string.Equals(_numeroDocumento, value, StringComparison.Ordinal)) { _numeroDocumento = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NumeroDocumento); } } }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public string NumeroParcela { get => _numeroParcela;
            set { if (!string.Equals(_numeroParcela, value, StringComparison.Ordinal)) { _numeroParcela = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NumeroParcela); } } }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public decimal? ValorTotalEmMoedaEstrangeira { get => _valorTotalEmMoedaEstrangeira;
            set { if (! Equals(_valorTotalEmMoedaEstrangeira, value)) { _valorTotalEmMoedaEstrangeira = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorTotalEmMoedaEstrangeira); } } }

        [DataMember(Name = "M")]
        public decimal Valor { get => _valor;
            // ValorAcrescimosEDescontos is computed from Valor, so its change is announced first,
            // then Valor's own.
            set { if (_valor != value) { _valor = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorAcrescimosEDescontos); NotifyPropertyChanged(PropertyChangedEventArgsCache.Valor); } } }

        [DataMember(Name = "N")]
        public decimal ValorPrincipal { get => _valorPrincipal;
            // ValorPrincipal feeds both computed amounts, so both are announced before
            // ValorPrincipal itself.
            set { if (_valorPrincipal != value) { _valorPrincipal = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorAcrescimosEDescontos); NotifyPropertyChanged(PropertyChangedEventArgsCache.SaldoPrincipalAPagar); NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipal); } } }

        [DataMember(Name = "O")]
        public decimal ValorPago { get => _valorPago;
            set { if (_valorPago != value) { _valorPago = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorPago); } } }

        [DataMember(Name = "P", EmitDefaultValue = false)]
        public DateTime? DataDoUltimoPagamento { get => _dataDoUltimoPagamento;
            // Unlike the two dates above, this value is stored with whatever Kind the caller
            // supplies.
            set { if (! Equals(_dataDoUltimoPagamento, value)) { _dataDoUltimoPagamento = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.DataDoUltimoPagamento); } } }

        [DataMember(Name = "Q")]
        public decimal SaldoAPagar { get => _saldoAPagar;
            set { if (_saldoAPagar != value) { _saldoAPagar = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.SaldoAPagar); } } }

        [DataMember(Name = "R")]
        public decimal SaldoDeAdiantamentos { get => _saldoDeAdiantamentos;
            set { if (_saldoDeAdiantamentos != value) { _saldoDeAdiantamentos = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.SaldoDeAdiantamentos); } } }

        [DataMember(Name = "S")]
        public string Contabilizacao { get => _contabilizacao;
            set { if (!string.Equals(_contabilizacao, value, StringComparison.Ordinal)) { _contabilizacao = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Contabilizacao); } } }

        [DataMember(Name = "T")]
        public string FormaDeCobranca { get => _formaDeCobranca;
            set { if (!string.Equals(_formaDeCobranca, value, StringComparison.Ordinal)) { _formaDeCobranca = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.FormaDeCobranca); } } }

        [DataMember(Name = "U")]
        public decimal ValorPrincipalPago { get => _valorPrincipalPago;
            // SaldoPrincipalAPagar depends on this value, so its change is announced as well.
            set { if (_valorPrincipalPago != value) { _valorPrincipalPago = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.SaldoPrincipalAPagar); NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorPrincipalPago); } } }

        [DataMember(Name = "V", EmitDefaultValue = false)]
        public string Tag1 { get => _tag1;
            set { if (!string.Equals(_tag1, value, StringComparison.Ordinal)) { _tag1 = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Tag1); } } }

        [DataMember(Name = "W", EmitDefaultValue = false)]
        public string Tag2 { get => _tag2;
            set { if (!string.Equals(_tag2, value, StringComparison.Ordinal)) { _tag2 = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Tag2); } } }

        [DataMember(Name = "X")]
        public decimal ValorAutorizado { get => _valorAutorizado;
            set { if (_valorAutorizado != value) { _valorAutorizado = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorAutorizado); } } }

        [DataMember(Name = "Y", EmitDefaultValue = false)]
        public int? IdUnidadeDeNegocio { get => _idUnidadeDeNegocio;
            set { if (! Equals(_idUnidadeDeNegocio, value)) { _idUnidadeDeNegocio = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdUnidadeDeNegocio); } } }

        [DataMember(Name = "Z", EmitDefaultValue = false)]
        public string Observacoes { get => _observacoes;
            set { if (!string.Equals(_observacoes, value, StringComparison.Ordinal)) { _observacoes = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.Observacoes); } } }

        [DataMember(Name = "a", EmitDefaultValue = false)]
        public string SituacaoDoCodigoDeBarras { get => _situacaoDoCodigoDeBarras;
            set { if (!string.Equals(_situacaoDoCodigoDeBarras, value, StringComparison.Ordinal)) { _situacaoDoCodigoDeBarras = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.SituacaoDoCodigoDeBarras); } } }

        [DataMember(Name = "b", EmitDefaultValue = false)]
        public string IdsCategorias { get => _idsCategorias;
            set { if (!string.Equals(_idsCategorias, value, StringComparison.Ordinal)) { _idsCategorias = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.IdsCategorias); } } }

        /// <summary>
        /// Ignored members are not written out, so after deserialization this and the other name
        /// properties stay null until the receiving side sets them.
        /// </summary>
        [IgnoreDataMember]
        public string NomeECodigoDoFornecedor { get => _nomeECodigoDoFornecedor;
            set { if (!string.Equals(_nomeECodigoDoFornecedor, value, StringComparison.Ordinal)) { _nomeECodigoDoFornecedor = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeECodigoDoFornecedor); } } }

        [IgnoreDataMember]
        public string NomeFantasiaDoFornecedor { get => _nomeFantasiaDoFornecedor;
            set { if (!string.Equals(_nomeFantasiaDoFornecedor, value, StringComparison.Ordinal)) { _nomeFantasiaDoFornecedor = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeFantasiaDoFornecedor); } } }

        [IgnoreDataMember]
        public string NomeDaEmpresa { get => _nomeDaEmpresa;
            set { if (!string.Equals(_nomeDaEmpresa, value, StringComparison.Ordinal)) { _nomeDaEmpresa = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaEmpresa); } } }

        [IgnoreDataMember]
        public string NomeDaUnidadeDeNegocio { get => _nomeDaUnidadeDeNegocio;
            set { if (!string.Equals(_nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal)) { _nomeDaUnidadeDeNegocio = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaUnidadeDeNegocio); } } }

        [IgnoreDataMember]
        public string NomeDaMoeda { get => _nomeDaMoeda;
            set { if (!string.Equals(_nomeDaMoeda, value, StringComparison.Ordinal)) { _nomeDaMoeda = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaMoeda); } } }

        [IgnoreDataMember]
        public string NomeDaSituacaoDoCambio { get => _nomeDaSituacaoDoCambio;
            set { if (!string.Equals(_nomeDaSituacaoDoCambio, value, StringComparison.Ordinal)) { _nomeDaSituacaoDoCambio = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaSituacaoDoCambio); } } }

        [IgnoreDataMember]
        public string NomesDasCategorias { get => _nomesDasCategorias;
            set { if (!string.Equals(_nomesDasCategorias, value, StringComparison.Ordinal)) { _nomesDasCategorias = value; NotifyPropertyChanged(PropertyChangedEventArgsCache.NomesDasCategorias); } } }

        /// <summary>
        /// Get-only and not a data member, so it is recomputed on each read and never serialized.
        /// For example, Valor 1050 and ValorPrincipal 1000 give 50; a Valor of 950 gives -50.
        /// </summary>
        public decimal ValorAcrescimosEDescontos => Valor - ValorPrincipal;
        /// <summary>
        /// Uses only principal values, not ValorPago or SaldoAPagar: ValorPrincipal 1000 with
        /// ValorPrincipalPago 400 gives 600.
        /// </summary>
        public decimal SaldoPrincipalAPagar => ValorPrincipal - ValorPrincipalPago;

        /// <summary>
        /// Marked so that, with Just My Code on, the debugger steps through this helper straight
        /// into the handlers.
        /// </summary>
        [DebuggerNonUserCode]
        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The event field is read once, so a handler removed from another thread cannot cause
            // a null dereference here. An exception thrown by a handler reaches the setter after
            // the field has already been updated.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
