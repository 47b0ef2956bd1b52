/*
 * Maps one row of the NotaFiscalDeServicos table onto a LINQ to SQL entity. Each mapped member is
 * a public property with a private backing field and a bare [Column] attribute, so the column name
 * comes from the property name. Id and TimeStamp override members of BasicEntity and take the key
 * and row-version roles; every other property is a plain column. Each setter compares the incoming
 * value with its field and writes the field before calling SendPropertyChanged with its own name,
 * so anything reacting to that call already reads the new value. Value types are compared with !=,
 * the byte array and some strings with object.Equals.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NotaFiscalDeServicos table (service invoices a company issues to its customers). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NotaFiscalDeServicos")]
    public class NotaFiscalDeServicosEntity : BasicEntity
    {
        /// <summary>
        /// The DebuggerBrowsable Never attribute on every backing field hides it from debugger
        /// variable windows, so inspecting an instance shows only the properties. Within this
        /// class, each field is read and written only by its own property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        /// <summary>
        /// The setter keeps the array reference it is given, not a copy. Bytes changed later
        /// through another reference to that same array therefore alter this field without any
        /// change call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Nullable int fields like this one start as null on a new instance, while the plain int
        /// fields start at 0. That starting value decides whether a first assignment counts as a
        /// difference.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCfop;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serie;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDeVerificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _condicoesDePagamento;
        /// <summary>
        /// Decimal fields start at 0m, so assigning 0m to a new instance is not seen as a change.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorImpostosRetidos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDoRPS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLoteDeRPS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _discriminacaoDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeFantasiaDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _municipioDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _estadoDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emailDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpfDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadualDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDeducoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoIncondicionado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoCondicionado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDoReembolso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorTotalDaNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _modoDeDescricaoDosServicos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _naturezaTributacaoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _optanteSimplesNacional;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _incentivadorCultural;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idRegimeTributacaoMunicipal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idServicoISS;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoEnderecoDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDoEnderecoDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairroDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoIbgeDoMunicipioDoCliente;
        /// <summary>
        /// Starts false, and this column has no null state on the entity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _baseDeCalculoPersonalizada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoMunicipalDoCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMunicipioDePrestacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoIbgeDoMunicipioDePrestacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoCnae;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _linkNFSe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoResumida;

        /// <summary>
        /// No Storage is named on the attribute, so LINQ to SQL reads and writes this column
        /// through the property itself, and loaded values also pass through the comparison below.
        /// IsDbGenerated leaves the column out of inserts and copies the key the database assigns
        /// back into Id afterwards.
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
                // On a new instance _id is 0, so assigning 0 does nothing. When an insert brings
                // back a key such as 42, it differs from 0, so the field is written and the change
                // call fires with "Id".
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// IsVersion makes LINQ to SQL treat this column as the row version. Updates and deletes
        /// include the stored TimeStamp in their WHERE clause, so if another writer changed the row
        /// in the meantime, no row matches and a ChangeConflictException is raised instead of
        /// overwriting. After a successful insert or update, the new version is read back into this
        /// property.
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
                // object.Equals on two arrays compares references, not contents. A freshly read
                // array holding the same bytes as the current one still counts as different and is
                // stored and announced. Passing back the identical array instance is skipped.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCfop
        {
            get
            {
                return this._idCfop;
            }
            set
            {
                // Lifted != on int? treats two nulls as equal and null against any number as
                // unequal. Clearing a value of 5 to null is therefore reported, while assigning
                // null over null is not.
                if (this._idCfop != value)
                {
                    this._idCfop = value;
                    this.SendPropertyChanged("IdCfop");
                }
            }
        }

        /// <summary>
        /// As a plain int, this property cannot represent a missing company; a row inserted without
        /// ever setting it carries 0.
        /// </summary>
        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public int IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                // Same default as IdEmpresa: setting 0 on a new instance raises nothing, while
                // setting 3 stores it and calls SendPropertyChanged("IdCliente").
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public string Serie
        {
            get
            {
                return this._serie;
            }
            set
            {
                // String != in C# is an ordinal, case-sensitive value comparison. "A" over "a" is
                // a change, an equal string built separately is not, and null versus "" counts as
                // different, so replacing a null Serie with "" is reported.
                if (this._serie != value)
                {
                    this._serie = value;
                    this.SendPropertyChanged("Serie");
                }
            }
        }

        [Column]
        public int NumeroDaNota
        {
            get
            {
                return this._numeroDaNota;
            }
            set
            {
                // Compared as a plain int with no range check here, so zero or negative numbers
                // are stored as given.
                if (this._numeroDaNota != value)
                {
                    this._numeroDaNota = value;
                    this.SendPropertyChanged("NumeroDaNota");
                }
            }
        }

        [Column]
        public string CodigoDeVerificacao
        {
            get
            {
                return this._codigoDeVerificacao;
            }
            set
            {
                // Stored verbatim. A value differing only by letter case or a trailing space is a
                // new value and gets announced.
                if (this._codigoDeVerificacao != value)
                {
                    this._codigoDeVerificacao = value;
                    this.SendPropertyChanged("CodigoDeVerificacao");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                // DateTime != compares only Ticks and ignores Kind. Assigning a Utc value with the
                // same ticks as a stored Local one is treated as equal, so the field keeps its old
                // Kind and no change call happens.
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                // On DateTime? the comparison is lifted: null against a date differs, two nulls
                // are equal, and two non-null dates follow the same ticks-only rule as
                // DataDeEmissao.
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        [Column]
        public string CondicoesDePagamento
        {
            get
            {
                return this._condicoesDePagamento;
            }
            set
            {
                // No parsing or trimming happens here. The text is kept exactly as assigned, and
                // only an ordinal difference triggers the change call.
                if (this._condicoesDePagamento != value)
                {
                    this._condicoesDePagamento = value;
                    this.SendPropertyChanged("CondicoesDePagamento");
                }
            }
        }

        [Column]
        public decimal ValorTotalDosServicos
        {
            get
            {
                return this._valorTotalDosServicos;
            }
            set
            {
                // decimal != compares numeric value, not scale. 10.5m and 10.50m are equal, so
                // assigning 10.50m over 10.5m keeps the stored 10.5m with its single decimal place
                // and raises nothing.
                if (this._valorTotalDosServicos != value)
                {
                    this._valorTotalDosServicos = value;
                    this.SendPropertyChanged("ValorTotalDosServicos");
                }
            }
        }

        [Column]
        public decimal ValorImpostosRetidos
        {
            get
            {
                return this._valorImpostosRetidos;
            }
            set
            {
                if (this._valorImpostosRetidos != value)
                {
                    this._valorImpostosRetidos = value;
                    this.SendPropertyChanged("ValorImpostosRetidos");
                }
            }
        }

        [Column]
        public decimal ValorTotalLiquido
        {
            get
            {
                return this._valorTotalLiquido;
            }
            set
            {
                // This class computes none of the amounts from one another; each setter stores
                // only its own value. Changing ValorTotalDosServicos or ValorImpostosRetidos
                // leaves ValorTotalLiquido as it was.
                if (this._valorTotalLiquido != value)
                {
                    this._valorTotalLiquido = value;
                    this.SendPropertyChanged("ValorTotalLiquido");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDoCancelamento
        {
            get
            {
                return this._dataDoCancelamento;
            }
            set
            {
                // Null is this column's state on a new instance. Setting a date moves it off null
                // and is reported, and assigning null back later is reported again, since null
                // differs from any date.
                if (this._dataDoCancelamento != value)
                {
                    this._dataDoCancelamento = value;
                    this.SendPropertyChanged("DataDoCancelamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDoRPS
        {
            get
            {
                return this._numeroDoRPS;
            }
            set
            {
                // NumeroDoRPS and IdLoteDeRPS are independent nullable ints; nothing here requires
                // one to be set when the other is.
                if (this._numeroDoRPS != value)
                {
                    this._numeroDoRPS = value;
                    this.SendPropertyChanged("NumeroDoRPS");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLoteDeRPS
        {
            get
            {
                return this._idLoteDeRPS;
            }
            set
            {
                if (this._idLoteDeRPS != value)
                {
                    this._idLoteDeRPS = value;
                    this.SendPropertyChanged("IdLoteDeRPS");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                // Non-nullable like IdEmpresa, so its default 0 is what an insert stores if it is
                // never assigned.
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public string DiscriminacaoDosServicos
        {
            get
            {
                return this._discriminacaoDosServicos;
            }
            set
            {
                // Held as one string with no length or content check in this class; null, empty
                // and multi-line text are all accepted.
                if (this._discriminacaoDosServicos != value)
                {
                    this._discriminacaoDosServicos = value;
                    this.SendPropertyChanged("DiscriminacaoDosServicos");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                // Same lifted rules as DataDeVencimento. A date with equal ticks but a different
                // Kind is skipped, and a null over a date is reported.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                // Nullable like IdCfop, so a row can exist with no IdFatura. Changing it from 12
                // to null stores null and announces "IdFatura".
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }

        [Column]
        public string NomeDoCliente
        {
            get
            {
                return this._nomeDoCliente;
            }
            set
            {
                // object.Equals on two strings dispatches to string.Equals, giving the same
                // ordinal, case-sensitive result as the != used by Serie. The two comparison
                // styles in this class differ in effect only for the TimeStamp array.
                if (!object.Equals(this._nomeDoCliente, value))
                {
                    this._nomeDoCliente = value;
                    this.SendPropertyChanged("NomeDoCliente");
                }
            }
        }

        [Column]
        public string NomeFantasiaDoCliente
        {
            get
            {
                return this._nomeFantasiaDoCliente;
            }
            set
            {
                if (!object.Equals(this._nomeFantasiaDoCliente, value))
                {
                    this._nomeFantasiaDoCliente = value;
                    this.SendPropertyChanged("NomeFantasiaDoCliente");
                }
            }
        }

        [Column]
        public string EnderecoDoCliente
        {
            get
            {
                return this._enderecoDoCliente;
            }
            set
            {
                if (!object.Equals(this._enderecoDoCliente, value))
                {
                    this._enderecoDoCliente = value;
                    this.SendPropertyChanged("EnderecoDoCliente");
                }
            }
        }

        [Column]
        public string CepDoCliente
        {
            get
            {
                return this._cepDoCliente;
            }
            set
            {
                // Text is kept as given, with no formatting. "12345-678" and "12345678" are
                // different values, so switching between them stores and announces the new one.
                if (!object.Equals(this._cepDoCliente, value))
                {
                    this._cepDoCliente = value;
                    this.SendPropertyChanged("CepDoCliente");
                }
            }
        }

        [Column]
        public string MunicipioDoCliente
        {
            get
            {
                return this._municipioDoCliente;
            }
            set
            {
                if (!object.Equals(this._municipioDoCliente, value))
                {
                    this._municipioDoCliente = value;
                    this.SendPropertyChanged("MunicipioDoCliente");
                }
            }
        }

        [Column]
        public string EstadoDoCliente
        {
            get
            {
                return this._estadoDoCliente;
            }
            set
            {
                if (!object.Equals(this._estadoDoCliente, value))
                {
                    this._estadoDoCliente = value;
                    this.SendPropertyChanged("EstadoDoCliente");
                }
            }
        }

        [Column]
        public string EmailDoCliente
        {
            get
            {
                return this._emailDoCliente;
            }
            set
            {
                if (!object.Equals(this._emailDoCliente, value))
                {
                    this._emailDoCliente = value;
                    this.SendPropertyChanged("EmailDoCliente");
                }
            }
        }

        [Column]
        public string CnpjCpfDoCliente
        {
            get
            {
                return this._cnpjCpfDoCliente;
            }
            set
            {
                // Same verbatim storage as CepDoCliente. No validation or stripping of punctuation
                // happens here, so a value with separators and the same value without them are
                // distinct.
                if (!object.Equals(this._cnpjCpfDoCliente, value))
                {
                    this._cnpjCpfDoCliente = value;
                    this.SendPropertyChanged("CnpjCpfDoCliente");
                }
            }
        }

        [Column]
        public string InscricaoEstadualDoCliente
        {
            get
            {
                return this._inscricaoEstadualDoCliente;
            }
            set
            {
                if (!object.Equals(this._inscricaoEstadualDoCliente, value))
                {
                    this._inscricaoEstadualDoCliente = value;
                    this.SendPropertyChanged("InscricaoEstadualDoCliente");
                }
            }
        }

        [Column]
        public decimal ValorDeducoes
        {
            get
            {
                return this._valorDeducoes;
            }
            set
            {
                // Deductions and both discounts are separate decimals. Nothing in this class
                // subtracts them from ValorTotalDosServicos or checks that they are non-negative,
                // so -5m is stored like any other amount.
                if (this._valorDeducoes != value)
                {
                    this._valorDeducoes = value;
                    this.SendPropertyChanged("ValorDeducoes");
                }
            }
        }

        [Column]
        public decimal ValorDescontoIncondicionado
        {
            get
            {
                return this._valorDescontoIncondicionado;
            }
            set
            {
                if (this._valorDescontoIncondicionado != value)
                {
                    this._valorDescontoIncondicionado = value;
                    this.SendPropertyChanged("ValorDescontoIncondicionado");
                }
            }
        }

        [Column]
        public decimal ValorDescontoCondicionado
        {
            get
            {
                return this._valorDescontoCondicionado;
            }
            set
            {
                // Kept apart from ValorDescontoIncondicionado. Setting one discount never touches
                // the other or any total.
                if (this._valorDescontoCondicionado != value)
                {
                    this._valorDescontoCondicionado = value;
                    this.SendPropertyChanged("ValorDescontoCondicionado");
                }
            }
        }

        [Column]
        public decimal ValorDoReembolso
        {
            get
            {
                return this._valorDoReembolso;
            }
            set
            {
                if (this._valorDoReembolso != value)
                {
                    this._valorDoReembolso = value;
                    this.SendPropertyChanged("ValorDoReembolso");
                }
            }
        }

        [Column]
        public decimal ValorTotalDaNota
        {
            get
            {
                return this._valorTotalDaNota;
            }
            set
            {
                // Set independently of the amounts above. Assigning 100.00m when 100m is stored is
                // equal by value, so it is skipped.
                if (this._valorTotalDaNota != value)
                {
                    this._valorTotalDaNota = value;
                    this.SendPropertyChanged("ValorTotalDaNota");
                }
            }
        }

        [Column]
        public string ModoDeDescricaoDosServicos
        {
            get
            {
                return this._modoDeDescricaoDosServicos;
            }
            set
            {
                // Free text on this entity: any string, including null, is accepted and compared
                // case-sensitively.
                if (!object.Equals(this._modoDeDescricaoDosServicos, value))
                {
                    this._modoDeDescricaoDosServicos = value;
                    this.SendPropertyChanged("ModoDeDescricaoDosServicos");
                }
            }
        }

        [Column]
        public System.Nullable<int> NaturezaTributacaoMunicipal
        {
            get
            {
                return this._naturezaTributacaoMunicipal;
            }
            set
            {
                // Lifted int? comparison: reassigning the same number or null over null skips the
                // change call.
                if (this._naturezaTributacaoMunicipal != value)
                {
                    this._naturezaTributacaoMunicipal = value;
                    this.SendPropertyChanged("NaturezaTributacaoMunicipal");
                }
            }
        }

        [Column]
        public string OptanteSimplesNacional
        {
            get
            {
                return this._optanteSimplesNacional;
            }
            set
            {
                // Held as a string rather than a bool, so any text is accepted. "X" over "x"
                // counts as a change, and null is a further state distinct from every text value.
                if (!object.Equals(this._optanteSimplesNacional, value))
                {
                    this._optanteSimplesNacional = value;
                    this.SendPropertyChanged("OptanteSimplesNacional");
                }
            }
        }

        [Column]
        public string IncentivadorCultural
        {
            get
            {
                return this._incentivadorCultural;
            }
            set
            {
                // Follows the same string rules as OptanteSimplesNacional: ordinal,
                // case-sensitive, with null distinct from "".
                if (!object.Equals(this._incentivadorCultural, value))
                {
                    this._incentivadorCultural = value;
                    this.SendPropertyChanged("IncentivadorCultural");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdRegimeTributacaoMunicipal
        {
            get
            {
                return this._idRegimeTributacaoMunicipal;
            }
            set
            {
                if (this._idRegimeTributacaoMunicipal != value)
                {
                    this._idRegimeTributacaoMunicipal = value;
                    this.SendPropertyChanged("IdRegimeTributacaoMunicipal");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdServicoISS
        {
            get
            {
                return this._idServicoISS;
            }
            set
            {
                if (this._idServicoISS != value)
                {
                    this._idServicoISS = value;
                    this.SendPropertyChanged("IdServicoISS");
                }
            }
        }

        [Column]
        public string NumeroDoEnderecoDoCliente
        {
            get
            {
                return this._numeroDoEnderecoDoCliente;
            }
            set
            {
                // A string rather than a number, so values like "12A" or "" fit. An empty string
                // over null is reported as a change.
                if (!object.Equals(this._numeroDoEnderecoDoCliente, value))
                {
                    this._numeroDoEnderecoDoCliente = value;
                    this.SendPropertyChanged("NumeroDoEnderecoDoCliente");
                }
            }
        }

        [Column]
        public string ComplementoDoEnderecoDoCliente
        {
            get
            {
                return this._complementoDoEnderecoDoCliente;
            }
            set
            {
                if (!object.Equals(this._complementoDoEnderecoDoCliente, value))
                {
                    this._complementoDoEnderecoDoCliente = value;
                    this.SendPropertyChanged("ComplementoDoEnderecoDoCliente");
                }
            }
        }

        [Column]
        public string BairroDoCliente
        {
            get
            {
                return this._bairroDoCliente;
            }
            set
            {
                if (!object.Equals(this._bairroDoCliente, value))
                {
                    this._bairroDoCliente = value;
                    this.SendPropertyChanged("BairroDoCliente");
                }
            }
        }

        [Column]
        public string CodigoDoIbgeDoMunicipioDoCliente
        {
            get
            {
                return this._codigoDoIbgeDoMunicipioDoCliente;
            }
            set
            {
                // Kept as text, so leading zeros survive. "0012" and "12" are different values
                // here, where as ints they would collapse into one.
                if (!object.Equals(this._codigoDoIbgeDoMunicipioDoCliente, value))
                {
                    this._codigoDoIbgeDoMunicipioDoCliente = value;
                    this.SendPropertyChanged("CodigoDoIbgeDoMunicipioDoCliente");
                }
            }
        }

        [Column]
        public bool BaseDeCalculoPersonalizada
        {
            get
            {
                return this._baseDeCalculoPersonalizada;
            }
            set
            {
                // Plain bool comparison: assigning false over the default false raises nothing. A
                // new entity that never sets this property stores false without any change call.
                if (this._baseDeCalculoPersonalizada != value)
                {
                    this._baseDeCalculoPersonalizada = value;
                    this.SendPropertyChanged("BaseDeCalculoPersonalizada");
                }
            }
        }

        [Column]
        public string InscricaoMunicipalDoCliente
        {
            get
            {
                return this._inscricaoMunicipalDoCliente;
            }
            set
            {
                if (!object.Equals(this._inscricaoMunicipalDoCliente, value))
                {
                    this._inscricaoMunicipalDoCliente = value;
                    this.SendPropertyChanged("InscricaoMunicipalDoCliente");
                }
            }
        }

        [Column]
        public string NomeDoMunicipioDePrestacao
        {
            get
            {
                return this._nomeDoMunicipioDePrestacao;
            }
            set
            {
                if (!object.Equals(this._nomeDoMunicipioDePrestacao, value))
                {
                    this._nomeDoMunicipioDePrestacao = value;
                    this.SendPropertyChanged("NomeDoMunicipioDePrestacao");
                }
            }
        }

        [Column]
        public string CodigoDoIbgeDoMunicipioDePrestacao
        {
            get
            {
                return this._codigoDoIbgeDoMunicipioDePrestacao;
            }
            set
            {
                // Same text rules as CodigoDoIbgeDoMunicipioDoCliente. The two municipality codes
                // are independent, and nothing here checks one against the other.
                if (!object.Equals(this._codigoDoIbgeDoMunicipioDePrestacao, value))
                {
                    this._codigoDoIbgeDoMunicipioDePrestacao = value;
                    this.SendPropertyChanged("CodigoDoIbgeDoMunicipioDePrestacao");
                }
            }
        }

        [Column]
        public string CodigoCnae
        {
            get
            {
                return this._codigoCnae;
            }
            set
            {
                // Stored verbatim, with no format check; a value with or without separators is a
                // distinct string.
                if (!object.Equals(this._codigoCnae, value))
                {
                    this._codigoCnae = value;
                    this.SendPropertyChanged("CodigoCnae");
                }
            }
        }

        [Column]
        public string ChaveDeAcesso
        {
            get
            {
                return this._chaveDeAcesso;
            }
            set
            {
                // Stored verbatim and compared ordinally. A key differing only by surrounding
                // whitespace counts as a new value.
                if (!object.Equals(this._chaveDeAcesso, value))
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        [Column]
        public string LinkNFSe
        {
            get
            {
                return this._linkNFSe;
            }
            set
            {
                // Stored as plain text with no URL parsing here. Any string is accepted, and an
                // equal string is skipped.
                if (!object.Equals(this._linkNFSe, value))
                {
                    this._linkNFSe = value;
                    this.SendPropertyChanged("LinkNFSe");
                }
            }
        }

        [Column]
        public string DescricaoResumida
        {
            get
            {
                return this._descricaoResumida;
            }
            set
            {
                // In every setter here, the name passed to SendPropertyChanged equals the property
                // name. A new column added in this pattern needs the same pairing, since a
                // mismatched string would report a different property than the one that changed.
                if (!object.Equals(this._descricaoResumida, value))
                {
                    this._descricaoResumida = value;
                    this.SendPropertyChanged("DescricaoResumida");
                }
            }
        }
    }
}
