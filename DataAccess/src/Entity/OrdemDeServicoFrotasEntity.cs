/*
 * Maps one table row to a LINQ to SQL entity whose public properties are the columns, each backed
 * by a private field. Every setter compares the incoming value with its field, stores it, then
 * calls SendPropertyChanged with the property's name. Id and TimeStamp override members of
 * BasicEntity and carry the key and version roles, while the other properties are plain columns
 * named after the property. No Storage is named on any column, so LINQ to SQL reads and writes
 * values through the properties, and loading a row runs the setters too.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeServicoFrotas table (fleet service orders brought from the fleet system: the vehicle, the supplier, the approved parts and services values and the documents the supplier must attach). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeServicoFrotas")]
    public class OrdemDeServicoFrotasEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows so each value shows once,
        /// through its property; in this class they are read and written only inside their own
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        /// <summary>
        /// Nullable ints keep "not set" apart from zero: a row with NULL loads as null here, not 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _medicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDoOrcamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _placaOuIdentificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeOrdemDeCompraPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeOrdemDeCompraServicos;
        /// <summary>
        /// Bruto and liquido values for Pecas, Servicos and their Prejuizo variants are nullable,
        /// so an absent amount stays null rather than becoming 0m.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorBrutoPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorLiquidoPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorBrutoServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorLiquidoServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorBrutoPrejuizoPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorLiquidoPrejuizoPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorBrutoPrejuizoServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorLiquidoPrejuizoServicos;
        /// <summary>
        /// Boolean flags start as false on a new instance and keep that value until set or loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExigePdf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExigeXml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExigeRse;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isExigeAutorizacaoDeServico;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isFornecedorEmiteBoleto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjDoOrgaoDoEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaNotaDeEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaDotacao;
        /// <summary>
        /// Non-nullable date; on an instance that never assigns it, the field holds
        /// DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeOrgao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDepartamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeUnidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequencia;
        /// <summary>
        /// Non-nullable decimals start at 0m on a new instance, unlike the nullable value fields
        /// above.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoContratualPecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoContratualServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeRebatePecas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDeRebateServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDePagamento;

        /// <summary>
        /// Primary key filled by the database: a new instance keeps 0 until LINQ to SQL inserts it
        /// and reads the generated value back into this property.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // Plain int comparison; assigning the same key again, for example 42 over 42,
                // stores nothing and sends no notification.
                if (this._id != value)
                {
                    this._id = value;
                    // The string must match the property name exactly; renaming the property
                    // without changing this literal would report a name that no longer exists.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column: LINQ to SQL includes it in the conditions of updates and deletes, so a
        /// row changed elsewhere since it was loaded no longer matches and the change is refused as
        /// a conflict.
        /// </summary>
        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // object.Equals on arrays compares references, not bytes: a new array holding
                // identical bytes counts as a change, while reassigning the same array instance
                // does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Ordinary column, not part of the key; the Guid inequality compares all its bytes.
        /// </summary>
        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
                }
            }
        }

        /// <summary>
        /// Non-nullable int, so a new instance holds 0 until it is set or loaded.
        /// </summary>
        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public System.Nullable<int> Medicao
        {
            get
            {
                return this._medicao;
            }
            set
            {
                // The lifted nullable comparison treats null and null as equal but null and 0 as
                // different, so setting 0 over null stores it and notifies.
                if (this._medicao != value)
                {
                    this._medicao = value;
                    this.SendPropertyChanged("Medicao");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDoOrcamento
        {
            get
            {
                return this._numeroDoOrcamento;
            }
            set
            {
                if (this._numeroDoOrcamento != value)
                {
                    this._numeroDoOrcamento = value;
                    this.SendPropertyChanged("NumeroDoOrcamento");
                }
            }
        }

        /// <summary>
        /// Non-nullable date, so a missing entry date cannot be represented as null in this
        /// property.
        /// </summary>
        [Column]
        public System.DateTime DataDaEntrada
        {
            get
            {
                return this._dataDaEntrada;
            }
            set
            {
                // DateTime inequality looks only at ticks and ignores Kind: the same instant
                // tagged Local over one tagged Unspecified counts as unchanged and the old Kind
                // stays.
                if (this._dataDaEntrada != value)
                {
                    this._dataDaEntrada = value;
                    this.SendPropertyChanged("DataDaEntrada");
                }
            }
        }

        /// <summary>
        /// Free text column; no allowed values are checked here, so any string, including null, is
        /// stored as given.
        /// </summary>
        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                // String inequality is ordinal and case-sensitive: "aberta" over "Aberta" counts
                // as a change, and null over "" counts as a change too.
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        /// <summary>
        /// Stored exactly as given; no trimming or normalizing happens before the comparison below.
        /// </summary>
        [Column]
        public string PlacaOuIdentificacao
        {
            get
            {
                return this._placaOuIdentificacao;
            }
            set
            {
                if (this._placaOuIdentificacao != value)
                {
                    this._placaOuIdentificacao = value;
                    this.SendPropertyChanged("PlacaOuIdentificacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable, unlike the supplier and purchase-order ids that follow, so every row
        /// carries an IdCliente value, 0 if never set.
        /// </summary>
        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// Nullable foreign id; null means no supplier value, which is distinct from id 0.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        /// <summary>
        /// Nullable like the two item ids after it; the three are set independently and nothing
        /// here checks that they agree.
        /// </summary>
        [Column]
        public System.Nullable<int> IdOrdemDeCompra
        {
            get
            {
                return this._idOrdemDeCompra;
            }
            set
            {
                if (this._idOrdemDeCompra != value)
                {
                    this._idOrdemDeCompra = value;
                    this.SendPropertyChanged("IdOrdemDeCompra");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeOrdemDeCompraPecas
        {
            get
            {
                return this._idItemDeOrdemDeCompraPecas;
            }
            set
            {
                if (this._idItemDeOrdemDeCompraPecas != value)
                {
                    this._idItemDeOrdemDeCompraPecas = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompraPecas");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdItemDeOrdemDeCompraServicos
        {
            get
            {
                return this._idItemDeOrdemDeCompraServicos;
            }
            set
            {
                if (this._idItemDeOrdemDeCompraServicos != value)
                {
                    this._idItemDeOrdemDeCompraServicos = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompraServicos");
                }
            }
        }

        /// <summary>
        /// Bruto and liquido amounts are stored independently; no value is derived from another in
        /// this class.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorBrutoPecas
        {
            get
            {
                return this._valorBrutoPecas;
            }
            set
            {
                // Decimal comparison ignores scale: 10.00m over a stored 10.0m counts as equal, so
                // the field keeps 10.0m and no notification is sent.
                if (this._valorBrutoPecas != value)
                {
                    this._valorBrutoPecas = value;
                    this.SendPropertyChanged("ValorBrutoPecas");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorLiquidoPecas
        {
            get
            {
                return this._valorLiquidoPecas;
            }
            set
            {
                if (this._valorLiquidoPecas != value)
                {
                    this._valorLiquidoPecas = value;
                    this.SendPropertyChanged("ValorLiquidoPecas");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorBrutoServicos
        {
            get
            {
                return this._valorBrutoServicos;
            }
            set
            {
                if (this._valorBrutoServicos != value)
                {
                    this._valorBrutoServicos = value;
                    this.SendPropertyChanged("ValorBrutoServicos");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorLiquidoServicos
        {
            get
            {
                return this._valorLiquidoServicos;
            }
            set
            {
                if (this._valorLiquidoServicos != value)
                {
                    this._valorLiquidoServicos = value;
                    this.SendPropertyChanged("ValorLiquidoServicos");
                }
            }
        }

        /// <summary>
        /// Prejuizo amounts follow the same nullable pattern and comparison rules as the Pecas and
        /// Servicos values above.
        /// </summary>
        [Column]
        public System.Nullable<decimal> ValorBrutoPrejuizoPecas
        {
            get
            {
                return this._valorBrutoPrejuizoPecas;
            }
            set
            {
                if (this._valorBrutoPrejuizoPecas != value)
                {
                    this._valorBrutoPrejuizoPecas = value;
                    this.SendPropertyChanged("ValorBrutoPrejuizoPecas");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorLiquidoPrejuizoPecas
        {
            get
            {
                return this._valorLiquidoPrejuizoPecas;
            }
            set
            {
                if (this._valorLiquidoPrejuizoPecas != value)
                {
                    this._valorLiquidoPrejuizoPecas = value;
                    this.SendPropertyChanged("ValorLiquidoPrejuizoPecas");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorBrutoPrejuizoServicos
        {
            get
            {
                return this._valorBrutoPrejuizoServicos;
            }
            set
            {
                if (this._valorBrutoPrejuizoServicos != value)
                {
                    this._valorBrutoPrejuizoServicos = value;
                    this.SendPropertyChanged("ValorBrutoPrejuizoServicos");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorLiquidoPrejuizoServicos
        {
            get
            {
                return this._valorLiquidoPrejuizoServicos;
            }
            set
            {
                if (this._valorLiquidoPrejuizoServicos != value)
                {
                    this._valorLiquidoPrejuizoServicos = value;
                    this.SendPropertyChanged("ValorLiquidoPrejuizoServicos");
                }
            }
        }

        /// <summary>
        /// Flags for the documents to attach are independent; any combination, including all false,
        /// is accepted here.
        /// </summary>
        [Column]
        public bool IsExigePdf
        {
            get
            {
                return this._isExigePdf;
            }
            set
            {
                if (this._isExigePdf != value)
                {
                    this._isExigePdf = value;
                    this.SendPropertyChanged("IsExigePdf");
                }
            }
        }

        [Column]
        public bool IsExigeXml
        {
            get
            {
                return this._isExigeXml;
            }
            set
            {
                if (this._isExigeXml != value)
                {
                    this._isExigeXml = value;
                    this.SendPropertyChanged("IsExigeXml");
                }
            }
        }

        [Column]
        public bool IsExigeRse
        {
            get
            {
                return this._isExigeRse;
            }
            set
            {
                if (this._isExigeRse != value)
                {
                    this._isExigeRse = value;
                    this.SendPropertyChanged("IsExigeRse");
                }
            }
        }

        [Column]
        public bool IsExigeAutorizacaoDeServico
        {
            get
            {
                return this._isExigeAutorizacaoDeServico;
            }
            set
            {
                if (this._isExigeAutorizacaoDeServico != value)
                {
                    this._isExigeAutorizacaoDeServico = value;
                    this.SendPropertyChanged("IsExigeAutorizacaoDeServico");
                }
            }
        }

        /// <summary>
        /// Stored as given; nothing in this class links it to FormaDePagamento.
        /// </summary>
        [Column]
        public bool IsFornecedorEmiteBoleto
        {
            get
            {
                return this._isFornecedorEmiteBoleto;
            }
            set
            {
                if (this._isFornecedorEmiteBoleto != value)
                {
                    this._isFornecedorEmiteBoleto = value;
                    this.SendPropertyChanged("IsFornecedorEmiteBoleto");
                }
            }
        }

        /// <summary>
        /// Text column stored exactly as given, with no format or digit check in this class.
        /// </summary>
        [Column]
        public string CnpjDoCliente
        {
            get
            {
                return this._cnpjDoCliente;
            }
            set
            {
                // object.Equals on strings compares content and handles null on either side: null
                // over null is no change, null over "x" is a change.
                if (!object.Equals(this._cnpjDoCliente, value))
                {
                    this._cnpjDoCliente = value;
                    this.SendPropertyChanged("CnpjDoCliente");
                }
            }
        }

        [Column]
        public string CnpjDoOrgaoDoEmpenho
        {
            get
            {
                return this._cnpjDoOrgaoDoEmpenho;
            }
            set
            {
                if (!object.Equals(this._cnpjDoOrgaoDoEmpenho, value))
                {
                    this._cnpjDoOrgaoDoEmpenho = value;
                    this.SendPropertyChanged("CnpjDoOrgaoDoEmpenho");
                }
            }
        }

        /// <summary>
        /// Held as a string, so leading zeros and separators are kept exactly as provided.
        /// </summary>
        [Column]
        public string NumeroDaNotaDeEmpenho
        {
            get
            {
                return this._numeroDaNotaDeEmpenho;
            }
            set
            {
                if (!object.Equals(this._numeroDaNotaDeEmpenho, value))
                {
                    this._numeroDaNotaDeEmpenho = value;
                    this.SendPropertyChanged("NumeroDaNotaDeEmpenho");
                }
            }
        }

        [Column]
        public string NumeroDaDotacao
        {
            get
            {
                return this._numeroDaDotacao;
            }
            set
            {
                if (!object.Equals(this._numeroDaDotacao, value))
                {
                    this._numeroDaDotacao = value;
                    this.SendPropertyChanged("NumeroDaDotacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable date; with no value assigned it holds DateTime.MinValue and uses the same
        /// tick-only comparison as DataDaEntrada.
        /// </summary>
        [Column]
        public System.DateTime DataDeFaturamento
        {
            get
            {
                return this._dataDeFaturamento;
            }
            set
            {
                if (this._dataDeFaturamento != value)
                {
                    this._dataDeFaturamento = value;
                    this.SendPropertyChanged("DataDeFaturamento");
                }
            }
        }

        /// <summary>
        /// Stored as provided; it is not computed from the parts, services, discount or rebate
        /// values held in this class.
        /// </summary>
        [Column]
        public decimal ValorTotal
        {
            get
            {
                return this._valorTotal;
            }
            set
            {
                // Decimal equality compares numeric value, so 150.0m over 150m is no change and
                // the stored scale is unchanged.
                if (this._valorTotal != value)
                {
                    this._valorTotal = value;
                    this.SendPropertyChanged("ValorTotal");
                }
            }
        }

        /// <summary>
        /// The Nome values are plain text copies held on the row itself, not ids of other rows.
        /// </summary>
        [Column]
        public string NomeOrgao
        {
            get
            {
                return this._nomeOrgao;
            }
            set
            {
                if (!object.Equals(this._nomeOrgao, value))
                {
                    this._nomeOrgao = value;
                    this.SendPropertyChanged("NomeOrgao");
                }
            }
        }

        [Column]
        public string NomeDepartamento
        {
            get
            {
                return this._nomeDepartamento;
            }
            set
            {
                if (!object.Equals(this._nomeDepartamento, value))
                {
                    this._nomeDepartamento = value;
                    this.SendPropertyChanged("NomeDepartamento");
                }
            }
        }

        [Column]
        public string NomeUnidade
        {
            get
            {
                return this._nomeUnidade;
            }
            set
            {
                if (!object.Equals(this._nomeUnidade, value))
                {
                    this._nomeUnidade = value;
                    this.SendPropertyChanged("NomeUnidade");
                }
            }
        }

        [Column]
        public string NomeCentroDeCusto
        {
            get
            {
                return this._nomeCentroDeCusto;
            }
            set
            {
                if (!object.Equals(this._nomeCentroDeCusto, value))
                {
                    this._nomeCentroDeCusto = value;
                    this.SendPropertyChanged("NomeCentroDeCusto");
                }
            }
        }

        /// <summary>
        /// Non-nullable int defaulting to 0; no ordering or uniqueness is enforced by this class.
        /// </summary>
        [Column]
        public int Sequencia
        {
            get
            {
                return this._sequencia;
            }
            set
            {
                if (this._sequencia != value)
                {
                    this._sequencia = value;
                    this.SendPropertyChanged("Sequencia");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so a missing contractual discount reads as 0m rather than null.
        /// </summary>
        [Column]
        public decimal ValorDescontoContratualPecas
        {
            get
            {
                return this._valorDescontoContratualPecas;
            }
            set
            {
                if (this._valorDescontoContratualPecas != value)
                {
                    this._valorDescontoContratualPecas = value;
                    this.SendPropertyChanged("ValorDescontoContratualPecas");
                }
            }
        }

        [Column]
        public decimal ValorDescontoContratualServicos
        {
            get
            {
                return this._valorDescontoContratualServicos;
            }
            set
            {
                if (this._valorDescontoContratualServicos != value)
                {
                    this._valorDescontoContratualServicos = value;
                    this.SendPropertyChanged("ValorDescontoContratualServicos");
                }
            }
        }

        /// <summary>
        /// No range check: any decimal is accepted, and this class does not fix whether the value
        /// is a fraction or a whole percentage.
        /// </summary>
        [Column]
        public decimal PercentagemDeRebatePecas
        {
            get
            {
                return this._percentagemDeRebatePecas;
            }
            set
            {
                if (this._percentagemDeRebatePecas != value)
                {
                    this._percentagemDeRebatePecas = value;
                    this.SendPropertyChanged("PercentagemDeRebatePecas");
                }
            }
        }

        [Column]
        public decimal PercentagemDeRebateServicos
        {
            get
            {
                return this._percentagemDeRebateServicos;
            }
            set
            {
                if (this._percentagemDeRebateServicos != value)
                {
                    this._percentagemDeRebateServicos = value;
                    this.SendPropertyChanged("PercentagemDeRebateServicos");
                }
            }
        }

        /// <summary>
        /// Free text compared by content through object.Equals, like the other string columns above
        /// it.
        /// </summary>
        [Column]
        public string FormaDePagamento
        {
            get
            {
                return this._formaDePagamento;
            }
            set
            {
                if (!object.Equals(this._formaDePagamento, value))
                {
                    this._formaDePagamento = value;
                    this.SendPropertyChanged("FormaDePagamento");
                }
            }
        }
    }
}
