/*
 * Carries a payment authorization, its bills (Item) and each bill's payee account (ContaCorrente)
 * as data contracts whose members travel under single-letter names. Every settable property
 * follows the same path: compare the incoming value with its backing field, return early when
 * equal, store it, then call the inherited RaisePropertyChanged with a key from PropertyNames. The
 * authorization's three totals keep no state of their own. They are recomputed from Itens on each
 * read, and each Item's SaldoAPagar is recomputed from its own two amounts, so the setters that
 * feed a derived value also announce that value. Dates are relabelled as UTC when assigned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace DataTransfer.DTO;

/// <summary>
/// Data contract for an authorization that groups payable bills. Property setters raise change
/// notifications only when the value actually changes, so bound screens refresh without redundant
/// events.
/// </summary>
[DataContract(Name = "DC079", Namespace = "")]
public class AutorizacaoDePagamentoDTO : DTOBase
{
    /// <summary>
    /// Backing field for Id. DebuggerBrowsable Never hides it from the debugger's variable windows,
    /// so only the property appears there.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _id;

    /// <summary>
    /// Holds whatever array reference is assigned. The setter neither copies nor inspects the
    /// bytes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[]? _timeStamp;

    /// <summary>
    /// Unlike its neighbours, this field has no DebuggerBrowsable attribute, so the debugger shows
    /// it alongside DataDeReferencia.
    /// </summary>
    private DateTime dataDeReferencia;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _idContaCorrente;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _idEmpresa;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string? _descricaoDaContaCorrente;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _pagamentoAutorizado;

    /// <summary>
    /// Null until a list is assigned. The three totals read null as zero instead of failing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<Item>? _itens;

    /// <summary>
    /// EmitDefaultValue = false leaves an Id of 0 out of the serialized message, and after
    /// deserialization the missing member simply reads as 0.
    /// </summary>
    [DataMember(Name = "A", EmitDefaultValue = false)]
    public int Id
    {
        get => _id;
        set
        {
            if (_id == value) return;
            _id = value;
            RaisePropertyChanged(PropertyNames.Id);
        }
    }

    /// <summary>
    /// A null array is omitted from the message for the same reason, and it arrives as null.
    /// </summary>
    [DataMember(Name = "B", EmitDefaultValue = false)]
    public byte[]? TimeStamp
    {
        get => _timeStamp;
        set
        {
            // For byte arrays Equals compares references, so assigning a new array with the same
            // bytes still raises a notification.
            if (Equals(_timeStamp, value)) return;
            _timeStamp = value;
            RaisePropertyChanged(PropertyNames.TimeStamp);
        }
    }

    /// <summary>
    /// default(DateTime), which is DateTime.MinValue, counts as the default value, so an unset
    /// reference date is left out of the output.
    /// </summary>
    [DataMember(Name = "C", EmitDefaultValue = false)]
    public DateTime DataDeReferencia
    {
        get => dataDeReferencia;
        set
        {
            // The comparison looks at ticks only, so a value that differs only in Kind is skipped
            // and keeps the Kind it already had.
            if (DateTime.Equals(dataDeReferencia, value)) return;
            // SpecifyKind relabels the Kind without converting the time. A local value keeps its
            // clock reading and is simply marked as UTC.
            dataDeReferencia = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            // Example: assigning 10:00 with Kind Local stores 10:00 with Kind Utc. Later UTC
            // conversions then treat it as 10:00 UTC, not as the local instant that was meant.
            RaisePropertyChanged(PropertyNames.DataDeReferencia);
        }
    }

    [DataMember(Name = "D", EmitDefaultValue = false)]
    public int IdContaCorrente
    {
        get => _idContaCorrente;
        set
        {
            if (_idContaCorrente == value) return;
            _idContaCorrente = value;
            RaisePropertyChanged(PropertyNames.IdContaCorrente);
        }
    }

    [DataMember(Name = "E", EmitDefaultValue = false)]
    public int IdEmpresa
    {
        get => _idEmpresa;
        set
        {
            if (_idEmpresa == value) return;
            _idEmpresa = value;
            RaisePropertyChanged(PropertyNames.IdEmpresa);
        }
    }

    [DataMember(Name = "F", EmitDefaultValue = false)]
    public string? DescricaoDaContaCorrente
    {
        get => _descricaoDaContaCorrente;
        set
        {
            // The comparison is ordinal, so changing only the case, such as "abc" to "ABC", counts
            // as a change and raises a notification. A null replaced by an empty string also
            // counts as a change.
            if (string.Equals(_descricaoDaContaCorrente, value, StringComparison.Ordinal)) return;
            _descricaoDaContaCorrente = value;
            RaisePropertyChanged(PropertyNames.DescricaoDaContaCorrente);
        }
    }

    /// <summary>
    /// false is the default value, so a payment that is not authorized is omitted from the message
    /// and reads as false on the receiving side.
    /// </summary>
    [DataMember(Name = "G", EmitDefaultValue = false)]
    public bool PagamentoAutorizado
    {
        get => _pagamentoAutorizado;
        set
        {
            if (_pagamentoAutorizado == value) return;
            _pagamentoAutorizado = value;
            RaisePropertyChanged(PropertyNames.PagamentoAutorizado);
        }
    }

    [DataMember(Name = "H", EmitDefaultValue = false)]
    public List<Item>? Itens
    {
        get => _itens;
        set
        {
            // The list is compared by reference. Adding or removing items in the same list raises
            // nothing, and the totals on screen stay stale until a new list is assigned.
            if (Equals(_itens, value)) return;
            // The field is stored before any notification, so a listener that reads a total in
            // response already gets the sum over the new list.
            _itens = value;
            // The three totals are derived from Itens, so they are announced together with the
            // list itself.
            RaisePropertyChanged(PropertyNames.ValorTotal);
            RaisePropertyChanged(PropertyNames.SaldoAPagar);
            RaisePropertyChanged(PropertyNames.ValorAutorizado);
            // Itens is announced last, after the totals derived from it.
            RaisePropertyChanged(PropertyNames.Itens);
        }
    }

    /// <summary>
    /// The totals are summed from the items on every read. Reading them while Itens is null yields
    /// zero.
    /// </summary>
    public decimal ValorTotal => Itens?.Sum(i => i.ValorTotal) ?? 0m;

    /// <summary>
    /// Example: items of 100 paid 40 and 50 paid 0 give a pending balance of 60 + 50 = 110.
    /// </summary>
    public decimal SaldoAPagar => Itens?.Sum(i => i.SaldoAPagar) ?? 0m;

    /// <summary>
    /// Sums each item's stored ValorAutorizado. That value is set apart from ValorTotal and
    /// ValorPago, and nothing here limits it to the pending balance.
    /// </summary>
    public decimal ValorAutorizado => Itens?.Sum(i => i.ValorAutorizado) ?? 0m;

    /// <summary>
    /// A payable bill inside the authorization. Its SaldoAPagar is derived from ValorTotal and
    /// ValorPago.
    /// </summary>
    [DataContract(Name = "DC079a", Namespace = "")]
    public class Item : DTOBase
    {
        /// <summary>
        /// Item reuses the letters A onward for its members. They only need to be unique within its
        /// own contract, DC079a.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAutorizacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaAPagar;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;

        /// <summary>
        /// Like dataDeReferencia, this field has no DebuggerBrowsable attribute and stays visible
        /// in the debugger.
        /// </summary>
        private DateTime dataDeVencimento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPago;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAutorizado;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _formaDeCobranca;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _codigoDeBarras;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _observacoes;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _chavesPix;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _nomeDaUnidadeDeNegocio;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ContaCorrente? _contaFavorecida;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _numeroDocumento;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _nomeDoFornecedor;

        [DataMember(Name = "A", EmitDefaultValue = false)]
        public int Id
        {
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                RaisePropertyChanged(PropertyNames.Id);
            }
        }

        [DataMember(Name = "B", EmitDefaultValue = false)]
        public int IdAutorizacao
        {
            get => _idAutorizacao;
            set
            {
                if (_idAutorizacao == value) return;
                _idAutorizacao = value;
                RaisePropertyChanged(PropertyNames.IdAutorizacao);
            }
        }

        [DataMember(Name = "C", EmitDefaultValue = false)]
        public int IdContaAPagar
        {
            get => _idContaAPagar;
            set
            {
                if (_idContaAPagar == value) return;
                _idContaAPagar = value;
                RaisePropertyChanged(PropertyNames.IdContaAPagar);
            }
        }

        [DataMember(Name = "D", EmitDefaultValue = false)]
        public int IdFornecedor
        {
            get => _idFornecedor;
            set
            {
                if (_idFornecedor == value) return;
                _idFornecedor = value;
                RaisePropertyChanged(PropertyNames.IdFornecedor);
            }
        }

        [DataMember(Name = "E", EmitDefaultValue = false)]
        public DateTime DataDeVencimento
        {
            get => dataDeVencimento;
            set
            {
                if (DateTime.Equals(dataDeVencimento, value)) return;
                // Follows the same rule as DataDeReferencia: equality is checked on ticks, then
                // the Kind is relabelled to UTC without moving the clock reading. Example: 2 PM
                // Local is kept as 2 PM Utc.
                dataDeVencimento = DateTime.SpecifyKind(value, DateTimeKind.Utc);
                RaisePropertyChanged(PropertyNames.DataDeVencimento);
            }
        }

        /// <summary>
        /// A total of 0 is omitted from the message because EmitDefaultValue is false. The receiver
        /// still reads 0, and SaldoAPagar then equals minus ValorPago.
        /// </summary>
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public decimal ValorTotal
        {
            get => _valorTotal;
            set
            {
                // SaldoAPagar depends on this value, so its notification is raised as well.
                if (decimal.Equals(_valorTotal, value)) return;
                _valorTotal = value;
                // SaldoAPagar is announced before ValorTotal. Because the field was already
                // assigned, a listener reacting to either notification sees the new balance.
                RaisePropertyChanged(PropertyNames.SaldoAPagar);
                RaisePropertyChanged(PropertyNames.ValorTotal);
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public decimal ValorPago
        {
            get => _valorPago;
            set
            {
                // decimal.Equals compares numeric value and ignores scale. Assigning 1.00m over
                // 1.0m therefore raises nothing and keeps the old scale.
                if (decimal.Equals(_valorPago, value)) return;
                _valorPago = value;
                // ValorPago also feeds SaldoAPagar.
                RaisePropertyChanged(PropertyNames.SaldoAPagar);
                RaisePropertyChanged(PropertyNames.ValorPago);
            }
        }

        [DataMember(Name = "H", EmitDefaultValue = false)]
        public decimal ValorAutorizado
        {
            get => _valorAutorizado;
            set
            {
                // The same scale rule applies here, so 5.0m replaced by 5.00m is treated as no
                // change.
                if (decimal.Equals(_valorAutorizado, value)) return;
                // ValorAutorizado does not take part in SaldoAPagar, so only its own notification
                // is raised.
                _valorAutorizado = value;
                RaisePropertyChanged(PropertyNames.ValorAutorizado);
            }
        }

        [DataMember(Name = "I", EmitDefaultValue = false)]
        public string? FormaDeCobranca
        {
            get => _formaDeCobranca;
            set
            {
                if (string.Equals(_formaDeCobranca, value, StringComparison.Ordinal)) return;
                _formaDeCobranca = value;
                RaisePropertyChanged(PropertyNames.FormaDeCobranca);
            }
        }

        [DataMember(Name = "J", EmitDefaultValue = false)]
        public string? CodigoDeBarras
        {
            get => _codigoDeBarras;
            set
            {
                // Empty string and null are treated as different values, and only null is omitted
                // from the serialized message.
                if (string.Equals(_codigoDeBarras, value, StringComparison.Ordinal)) return;
                _codigoDeBarras = value;
                RaisePropertyChanged(PropertyNames.CodigoDeBarras);
            }
        }

        [DataMember(Name = "K", EmitDefaultValue = false)]
        public string? Observacoes
        {
            get => _observacoes;
            set
            {
                if (string.Equals(_observacoes, value, StringComparison.Ordinal)) return;
                _observacoes = value;
                RaisePropertyChanged(PropertyNames.Observacoes);
            }
        }

        [DataMember(Name = "L", EmitDefaultValue = false)]
        public string? ChavesPix
        {
            get => _chavesPix;
            set
            {
                // Kept as a single string exactly as assigned. The setter does not split, trim or
                // validate it.
                if (string.Equals(_chavesPix, value, StringComparison.Ordinal)) return;
                _chavesPix = value;
                RaisePropertyChanged(PropertyNames.ChavesPix);
            }
        }

        [DataMember(Name = "M", EmitDefaultValue = false)]
        public string? NomeDaUnidadeDeNegocio
        {
            get => _nomeDaUnidadeDeNegocio;
            set
            {
                if (string.Equals(_nomeDaUnidadeDeNegocio, value, StringComparison.Ordinal)) return;
                _nomeDaUnidadeDeNegocio = value;
                RaisePropertyChanged(PropertyNames.NomeDaUnidadeDeNegocio);
            }
        }

        /// <summary>
        /// Serialized as a nested DC079b contract, which carries only the bank details. The
        /// identifiers on that object are not part of the message.
        /// </summary>
        [DataMember(Name = "N", EmitDefaultValue = false)]
        public ContaCorrente? ContaFavorecida
        {
            get => _contaFavorecida;
            set
            {
                // Compared by reference, because ContaCorrente does not override Equals in the
                // code shown here.
                if (Equals(_contaFavorecida, value)) return;
                // Keeps the reference that was passed in. Later edits made through that same
                // ContaCorrente instance raise notifications on the account, not on this Item.
                _contaFavorecida = value;
                RaisePropertyChanged(PropertyNames.ContaFavorecida);
            }
        }

        [DataMember(Name = "O", EmitDefaultValue = false)]
        public string? NumeroDocumento
        {
            get => _numeroDocumento;
            set
            {
                // Compared ordinally like the other text members, so leading or trailing spaces
                // make a value distinct.
                if (string.Equals(_numeroDocumento, value, StringComparison.Ordinal)) return;
                _numeroDocumento = value;
                RaisePropertyChanged(PropertyNames.NumeroDocumento);
            }
        }

        /// <summary>
        /// Excluded from the contract, so the receiving side gets null here and has to fill it in
        /// itself.
        /// </summary>
        [IgnoreDataMember]
        public string? NomeDoFornecedor
        {
            get => _nomeDoFornecedor;
            set
            {
                if (string.Equals(_nomeDoFornecedor, value, StringComparison.Ordinal)) return;
                _nomeDoFornecedor = value;
                RaisePropertyChanged(PropertyNames.NomeDoFornecedor);
            }
        }

        /// <summary>
        /// Example: a total of 100 with 40 paid gives 60. Overpayment yields a negative balance.
        /// </summary>
        public decimal SaldoAPagar => ValorTotal - ValorPago;
    }

    /// <summary>
    /// Bank account of the payee. Only the bank details travel over the wire; the three identifiers
    /// are excluded and arrive as zero after deserialization.
    /// </summary>
    [DataContract(Name = "DC079b", Namespace = "")]
    public class ContaCorrente : DTOBase
    {
        /// <summary>
        /// The three identifier fields exist only in memory. The contract excludes them, so after
        /// deserialization they read as 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAutorizacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _codigoDoBanco;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _nomeDoBanco;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _tipoDeConta;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _codigoAgencia;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _numero;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _operacao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string? _variacao;

        /// <summary>
        /// Because this member is ignored, setting it changes nothing in the serialized form; it
        /// only raises a notification for local listeners.
        /// </summary>
        [IgnoreDataMember]
        public int IdAutorizacao
        {
            get => _idAutorizacao;
            set
            {
                if (_idAutorizacao == value) return;
                _idAutorizacao = value;
                RaisePropertyChanged(PropertyNames.IdAutorizacao);
            }
        }

        [IgnoreDataMember]
        public int IdFornecedor
        {
            get => _idFornecedor;
            set
            {
                if (_idFornecedor == value) return;
                _idFornecedor = value;
                RaisePropertyChanged(PropertyNames.IdFornecedor);
            }
        }

        /// <summary>
        /// Like the other two identifiers, it is not restored after a round trip, so the value has
        /// to be set again on the receiving side if it is needed.
        /// </summary>
        [IgnoreDataMember]
        public int IdConta
        {
            get => _idConta;
            set
            {
                if (_idConta == value) return;
                _idConta = value;
                RaisePropertyChanged(PropertyNames.IdConta);
            }
        }

        /// <summary>
        /// Bank details are held as text. The setter compares them ordinally and does no parsing,
        /// padding or trimming.
        /// </summary>
        [DataMember(Name = "A", EmitDefaultValue = false)]
        public string? CodigoDoBanco
        {
            get => _codigoDoBanco;
            set
            {
                if (string.Equals(_codigoDoBanco, value, StringComparison.Ordinal)) return;
                _codigoDoBanco = value;
                RaisePropertyChanged(PropertyNames.CodigoDoBanco);
            }
        }

        /// <summary>
        /// A null bank name is omitted from the message and stays null after deserialization.
        /// </summary>
        [DataMember(Name = "B", EmitDefaultValue = false)]
        public string? NomeDoBanco
        {
            get => _nomeDoBanco;
            set
            {
                if (string.Equals(_nomeDoBanco, value, StringComparison.Ordinal)) return;
                _nomeDoBanco = value;
                RaisePropertyChanged(PropertyNames.NomeDoBanco);
            }
        }

        /// <summary>
        /// The account type is free text here. Any value, including an empty string, is stored as
        /// given.
        /// </summary>
        [DataMember(Name = "C", EmitDefaultValue = false)]
        public string? TipoDeConta
        {
            get => _tipoDeConta;
            set
            {
                if (string.Equals(_tipoDeConta, value, StringComparison.Ordinal)) return;
                _tipoDeConta = value;
                RaisePropertyChanged(PropertyNames.TipoDeConta);
            }
        }

        /// <summary>
        /// Kept as text, so whatever form the caller supplies is sent unchanged.
        /// </summary>
        [DataMember(Name = "D", EmitDefaultValue = false)]
        public string? CodigoAgencia
        {
            get => _codigoAgencia;
            set
            {
                if (string.Equals(_codigoAgencia, value, StringComparison.Ordinal)) return;
                _codigoAgencia = value;
                RaisePropertyChanged(PropertyNames.CodigoAgencia);
            }
        }

        /// <summary>
        /// Numero is compared and stored exactly as given. Two spellings of the same account number
        /// count as different values.
        /// </summary>
        [DataMember(Name = "E", EmitDefaultValue = false)]
        public string? Numero
        {
            get => _numero;
            set
            {
                if (string.Equals(_numero, value, StringComparison.Ordinal)) return;
                _numero = value;
                RaisePropertyChanged(PropertyNames.Numero);
            }
        }

        /// <summary>
        /// Operacao and Variacao both travel only when non-null, because EmitDefaultValue is false.
        /// </summary>
        [DataMember(Name = "F", EmitDefaultValue = false)]
        public string? Operacao
        {
            get => _operacao;
            set
            {
                if (string.Equals(_operacao, value, StringComparison.Ordinal)) return;
                _operacao = value;
                RaisePropertyChanged(PropertyNames.Operacao);
            }
        }

        [DataMember(Name = "G", EmitDefaultValue = false)]
        public string? Variacao
        {
            get => _variacao;
            set
            {
                // A change from null to a value, or the reverse, raises a notification. Assigning
                // the same string again raises nothing.
                if (string.Equals(_variacao, value, StringComparison.Ordinal)) return;
                _variacao = value;
                RaisePropertyChanged(PropertyNames.Variacao);
            }
        }
    }
}
