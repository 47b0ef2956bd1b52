/*
 * Maps one BoletoBancario row to an object that LINQ to SQL can load, track and save: bank and
 * account identifiers, the payer's identity and address, dates, amounts, and protest and
 * registration settings. Every column is a property over a private field whose setter assigns and
 * calls the inherited SendPropertyChanged with its own name only on a difference. The entity only
 * holds values; it computes no total and keeps no column in step with another, so callers must
 * fill ValorFinal and the overlapping address, city and state columns consistently. Id and
 * TimeStamp override BasicEntity members.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the BoletoBancario table (the bank slips issued for accounts receivable, with the payer's data as printed). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "BoletoBancario")]
    public class BoletoBancarioEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never keeps this backing field out of the debugger's variable windows;
        /// every field below repeats it, so only properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Non-nullable int fields such as this one, _idEmpresa, _idContaAReceber and _diasProtesto
        /// start at 0, and an entity saved without setting them writes 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoBanco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaAgencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDaContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoCedente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nossoNumero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nossoNumeroCompleto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaAReceber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _demonstrativo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cNPJDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cPFDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairroDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cidadeDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _estadoDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDoSacado;
        /// <summary>
        /// DateTime fields start at DateTime.MinValue; whether the database column accepts that
        /// value depends on its column type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAbatimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorJuros;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorMulta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorOutrosAcrescimos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aceite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeDocumento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _instrucoesCaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;
        /// <summary>
        /// A bool starts false, so a new slip reads as not to be protested until IsProtestar is
        /// set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isProtestar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _diasProtesto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaCarteiraDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _logradouroDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoEnderecoDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDoEnderecoDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMunicipioDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _siglaDoEstadoDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _emailDoSacado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacaoDeRegistro;
        /// <summary>
        /// Nullable ids start null and are written as database NULL when left unset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idBeneficiarioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeLogotipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroParcela;

        /// <summary>
        /// IsDbGenerated: the database assigns the key on insert and LINQ to SQL copies it back
        /// after SubmitChanges, so a new slip reads 0 until then.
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
                if (this._id != value)
                {
                    this._id = value;
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// The row-version column: LINQ to SQL puts it in the WHERE clause of updates and deletes,
        /// and a mismatch there raises a change conflict instead of overwriting.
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
                // object.Equals on arrays compares references, so a new array with the same bytes
                // still counts as a change and is sent.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdContaCorrente and the bank, agency and account strings below are separate columns; the
        /// entity neither looks them up from the linked account nor checks that they match it.
        /// </summary>
        [Column]
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
                }
            }
        }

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

        /// <summary>
        /// Codes are kept as strings, so leading zeros survive and "001" and "1" are different
        /// values.
        /// </summary>
        [Column]
        public string CodigoDoBanco
        {
            get
            {
                return this._codigoDoBanco;
            }
            set
            {
                // String != is ordinal and case-sensitive: setting "001" over "1" is a change and
                // is sent, and so is "" over null.
                if (this._codigoDoBanco != value)
                {
                    this._codigoDoBanco = value;
                    this.SendPropertyChanged("CodigoDoBanco");
                }
            }
        }

        [Column]
        public string CodigoDaAgencia
        {
            get
            {
                return this._codigoDaAgencia;
            }
            set
            {
                if (this._codigoDaAgencia != value)
                {
                    this._codigoDaAgencia = value;
                    this.SendPropertyChanged("CodigoDaAgencia");
                }
            }
        }

        [Column]
        public string NumeroDaContaCorrente
        {
            get
            {
                return this._numeroDaContaCorrente;
            }
            set
            {
                if (this._numeroDaContaCorrente != value)
                {
                    this._numeroDaContaCorrente = value;
                    this.SendPropertyChanged("NumeroDaContaCorrente");
                }
            }
        }

        [Column]
        public string CodigoDoCedente
        {
            get
            {
                return this._codigoDoCedente;
            }
            set
            {
                if (this._codigoDoCedente != value)
                {
                    this._codigoDoCedente = value;
                    this.SendPropertyChanged("CodigoDoCedente");
                }
            }
        }

        /// <summary>
        /// NossoNumero and NossoNumeroCompleto are independent columns; setting one leaves the
        /// other as it was.
        /// </summary>
        [Column]
        public string NossoNumero
        {
            get
            {
                return this._nossoNumero;
            }
            set
            {
                if (this._nossoNumero != value)
                {
                    this._nossoNumero = value;
                    this.SendPropertyChanged("NossoNumero");
                }
            }
        }

        [Column]
        public string NossoNumeroCompleto
        {
            get
            {
                return this._nossoNumeroCompleto;
            }
            set
            {
                if (this._nossoNumeroCompleto != value)
                {
                    this._nossoNumeroCompleto = value;
                    this.SendPropertyChanged("NossoNumeroCompleto");
                }
            }
        }

        /// <summary>
        /// A required int, unlike the nullable IdFatura, so every slip carries a value here, 0 if
        /// never set.
        /// </summary>
        [Column]
        public int IdContaAReceber
        {
            get
            {
                return this._idContaAReceber;
            }
            set
            {
                if (this._idContaAReceber != value)
                {
                    this._idContaAReceber = value;
                    this.SendPropertyChanged("IdContaAReceber");
                }
            }
        }

        /// <summary>
        /// Free text stored exactly as given, with no length or content check in this class.
        /// </summary>
        [Column]
        public string Demonstrativo
        {
            get
            {
                return this._demonstrativo;
            }
            set
            {
                if (this._demonstrativo != value)
                {
                    this._demonstrativo = value;
                    this.SendPropertyChanged("Demonstrativo");
                }
            }
        }

        [Column]
        public string NomeDoSacado
        {
            get
            {
                return this._nomeDoSacado;
            }
            set
            {
                if (this._nomeDoSacado != value)
                {
                    this._nomeDoSacado = value;
                    this.SendPropertyChanged("NomeDoSacado");
                }
            }
        }

        /// <summary>
        /// CNPJDoSacado and CPFDoSacado are separate strings; nothing here requires exactly one of
        /// them, so both or neither may be filled.
        /// </summary>
        [Column]
        public string CNPJDoSacado
        {
            get
            {
                return this._cNPJDoSacado;
            }
            set
            {
                if (this._cNPJDoSacado != value)
                {
                    this._cNPJDoSacado = value;
                    this.SendPropertyChanged("CNPJDoSacado");
                }
            }
        }

        [Column]
        public string CPFDoSacado
        {
            get
            {
                return this._cPFDoSacado;
            }
            set
            {
                if (this._cPFDoSacado != value)
                {
                    this._cPFDoSacado = value;
                    this.SendPropertyChanged("CPFDoSacado");
                }
            }
        }

        /// <summary>
        /// EnderecoDoSacado sits beside the split LogradouroDoSacado, NumeroDoEnderecoDoSacado and
        /// ComplementoDoEnderecoDoSacado columns, and no setter updates one from the others.
        /// </summary>
        [Column]
        public string EnderecoDoSacado
        {
            get
            {
                return this._enderecoDoSacado;
            }
            set
            {
                if (this._enderecoDoSacado != value)
                {
                    this._enderecoDoSacado = value;
                    this.SendPropertyChanged("EnderecoDoSacado");
                }
            }
        }

        [Column]
        public string BairroDoSacado
        {
            get
            {
                return this._bairroDoSacado;
            }
            set
            {
                if (this._bairroDoSacado != value)
                {
                    this._bairroDoSacado = value;
                    this.SendPropertyChanged("BairroDoSacado");
                }
            }
        }

        /// <summary>
        /// CidadeDoSacado and NomeDoMunicipioDoSacado are both stored and never synchronised;
        /// either can be set alone.
        /// </summary>
        [Column]
        public string CidadeDoSacado
        {
            get
            {
                return this._cidadeDoSacado;
            }
            set
            {
                if (this._cidadeDoSacado != value)
                {
                    this._cidadeDoSacado = value;
                    this.SendPropertyChanged("CidadeDoSacado");
                }
            }
        }

        /// <summary>
        /// EstadoDoSacado and SiglaDoEstadoDoSacado overlap in the same way and are written
        /// independently.
        /// </summary>
        [Column]
        public string EstadoDoSacado
        {
            get
            {
                return this._estadoDoSacado;
            }
            set
            {
                if (this._estadoDoSacado != value)
                {
                    this._estadoDoSacado = value;
                    this.SendPropertyChanged("EstadoDoSacado");
                }
            }
        }

        /// <summary>
        /// Kept as text, so formatting matters: "01234-567" and "01234567" are different values,
        /// and replacing one with the other is sent as a change.
        /// </summary>
        [Column]
        public string CepDoSacado
        {
            get
            {
                return this._cepDoSacado;
            }
            set
            {
                if (this._cepDoSacado != value)
                {
                    this._cepDoSacado = value;
                    this.SendPropertyChanged("CepDoSacado");
                }
            }
        }

        /// <summary>
        /// DataDoDocumento and DataDeVencimento are not checked against each other; a due date
        /// earlier than the document date is accepted.
        /// </summary>
        [Column]
        public System.DateTime DataDoDocumento
        {
            get
            {
                return this._dataDoDocumento;
            }
            set
            {
                if (this._dataDoDocumento != value)
                {
                    this._dataDoDocumento = value;
                    this.SendPropertyChanged("DataDoDocumento");
                }
            }
        }

        [Column]
        public System.DateTime DataDeVencimento
        {
            get
            {
                return this._dataDeVencimento;
            }
            set
            {
                // DateTime equality uses ticks only, so a value that differs only in Kind is
                // treated as unchanged and not stored.
                if (this._dataDeVencimento != value)
                {
                    this._dataDeVencimento = value;
                    this.SendPropertyChanged("DataDeVencimento");
                }
            }
        }

        /// <summary>
        /// Valor and the abatement, discount, interest, fine and other-addition amounts below are
        /// stored as given; none of them is checked for sign here.
        /// </summary>
        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale: 100.00m over 100m is equal, so the field keeps
                // 100m and nothing is sent.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public decimal ValorAbatimento
        {
            get
            {
                return this._valorAbatimento;
            }
            set
            {
                if (this._valorAbatimento != value)
                {
                    this._valorAbatimento = value;
                    this.SendPropertyChanged("ValorAbatimento");
                }
            }
        }

        [Column]
        public decimal ValorDesconto
        {
            get
            {
                return this._valorDesconto;
            }
            set
            {
                if (this._valorDesconto != value)
                {
                    this._valorDesconto = value;
                    this.SendPropertyChanged("ValorDesconto");
                }
            }
        }

        [Column]
        public decimal ValorJuros
        {
            get
            {
                return this._valorJuros;
            }
            set
            {
                if (this._valorJuros != value)
                {
                    this._valorJuros = value;
                    this.SendPropertyChanged("ValorJuros");
                }
            }
        }

        [Column]
        public decimal ValorMulta
        {
            get
            {
                return this._valorMulta;
            }
            set
            {
                if (this._valorMulta != value)
                {
                    this._valorMulta = value;
                    this.SendPropertyChanged("ValorMulta");
                }
            }
        }

        [Column]
        public decimal ValorOutrosAcrescimos
        {
            get
            {
                return this._valorOutrosAcrescimos;
            }
            set
            {
                if (this._valorOutrosAcrescimos != value)
                {
                    this._valorOutrosAcrescimos = value;
                    this.SendPropertyChanged("ValorOutrosAcrescimos");
                }
            }
        }

        /// <summary>
        /// ValorFinal is not derived from the other amounts: raising ValorDesconto from 0 to 10 on
        /// a slip whose ValorFinal is 100 leaves ValorFinal at 100 until it is set.
        /// </summary>
        [Column]
        public decimal ValorFinal
        {
            get
            {
                return this._valorFinal;
            }
            set
            {
                if (this._valorFinal != value)
                {
                    this._valorFinal = value;
                    this.SendPropertyChanged("ValorFinal");
                }
            }
        }

        /// <summary>
        /// Stored as a string with no check against a set of allowed values in this class.
        /// </summary>
        [Column]
        public string Aceite
        {
            get
            {
                return this._aceite;
            }
            set
            {
                if (this._aceite != value)
                {
                    this._aceite = value;
                    this.SendPropertyChanged("Aceite");
                }
            }
        }

        /// <summary>
        /// TipoDeDocumento is likewise plain text; the entity accepts any value, including null.
        /// </summary>
        [Column]
        public string TipoDeDocumento
        {
            get
            {
                return this._tipoDeDocumento;
            }
            set
            {
                if (this._tipoDeDocumento != value)
                {
                    this._tipoDeDocumento = value;
                    this.SendPropertyChanged("TipoDeDocumento");
                }
            }
        }

        /// <summary>
        /// Free-text instructions, compared by content; only a real difference reaches
        /// SendPropertyChanged.
        /// </summary>
        [Column]
        public string InstrucoesCaixa
        {
            get
            {
                return this._instrucoesCaixa;
            }
            set
            {
                if (this._instrucoesCaixa != value)
                {
                    this._instrucoesCaixa = value;
                    this.SendPropertyChanged("InstrucoesCaixa");
                }
            }
        }

        /// <summary>
        /// NumeroDocumento is a column of its own, separate from NossoNumero and
        /// NossoNumeroCompleto.
        /// </summary>
        [Column]
        public string NumeroDocumento
        {
            get
            {
                return this._numeroDocumento;
            }
            set
            {
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
                }
            }
        }

        /// <summary>
        /// IsProtestar and DiasProtesto are independent: a slip can hold DiasProtesto 5 with
        /// IsProtestar false.
        /// </summary>
        [Column]
        public bool IsProtestar
        {
            get
            {
                return this._isProtestar;
            }
            set
            {
                if (this._isProtestar != value)
                {
                    this._isProtestar = value;
                    this.SendPropertyChanged("IsProtestar");
                }
            }
        }

        /// <summary>
        /// No range check: 0 and negative values are stored as given.
        /// </summary>
        [Column]
        public int DiasProtesto
        {
            get
            {
                return this._diasProtesto;
            }
            set
            {
                if (this._diasProtesto != value)
                {
                    this._diasProtesto = value;
                    this.SendPropertyChanged("DiasProtesto");
                }
            }
        }

        /// <summary>
        /// A string code, so leading zeros and letters are kept as typed.
        /// </summary>
        [Column]
        public string CodigoDaCarteiraDeCobranca
        {
            get
            {
                return this._codigoDaCarteiraDeCobranca;
            }
            set
            {
                if (this._codigoDaCarteiraDeCobranca != value)
                {
                    this._codigoDaCarteiraDeCobranca = value;
                    this.SendPropertyChanged("CodigoDaCarteiraDeCobranca");
                }
            }
        }

        /// <summary>
        /// The first of the split address columns, filled independently of EnderecoDoSacado.
        /// </summary>
        [Column]
        public string LogradouroDoSacado
        {
            get
            {
                return this._logradouroDoSacado;
            }
            set
            {
                if (this._logradouroDoSacado != value)
                {
                    this._logradouroDoSacado = value;
                    this.SendPropertyChanged("LogradouroDoSacado");
                }
            }
        }

        [Column]
        public string NumeroDoEnderecoDoSacado
        {
            get
            {
                return this._numeroDoEnderecoDoSacado;
            }
            set
            {
                if (this._numeroDoEnderecoDoSacado != value)
                {
                    this._numeroDoEnderecoDoSacado = value;
                    this.SendPropertyChanged("NumeroDoEnderecoDoSacado");
                }
            }
        }

        [Column]
        public string ComplementoDoEnderecoDoSacado
        {
            get
            {
                return this._complementoDoEnderecoDoSacado;
            }
            set
            {
                if (this._complementoDoEnderecoDoSacado != value)
                {
                    this._complementoDoEnderecoDoSacado = value;
                    this.SendPropertyChanged("ComplementoDoEnderecoDoSacado");
                }
            }
        }

        [Column]
        public string NomeDoMunicipioDoSacado
        {
            get
            {
                return this._nomeDoMunicipioDoSacado;
            }
            set
            {
                if (this._nomeDoMunicipioDoSacado != value)
                {
                    this._nomeDoMunicipioDoSacado = value;
                    this.SendPropertyChanged("NomeDoMunicipioDoSacado");
                }
            }
        }

        /// <summary>
        /// Held alongside EstadoDoSacado; neither setter touches the other.
        /// </summary>
        [Column]
        public string SiglaDoEstadoDoSacado
        {
            get
            {
                return this._siglaDoEstadoDoSacado;
            }
            set
            {
                if (this._siglaDoEstadoDoSacado != value)
                {
                    this._siglaDoEstadoDoSacado = value;
                    this.SendPropertyChanged("SiglaDoEstadoDoSacado");
                }
            }
        }

        /// <summary>
        /// No format check is made on the address; any string, null included, is stored.
        /// </summary>
        [Column]
        public string EmailDoSacado
        {
            get
            {
                return this._emailDoSacado;
            }
            set
            {
                if (this._emailDoSacado != value)
                {
                    this._emailDoSacado = value;
                    this.SendPropertyChanged("EmailDoSacado");
                }
            }
        }

        /// <summary>
        /// Plain text with no fixed set of values enforced in this class.
        /// </summary>
        [Column]
        public string SituacaoDeRegistro
        {
            get
            {
                return this._situacaoDeRegistro;
            }
            set
            {
                if (this._situacaoDeRegistro != value)
                {
                    this._situacaoDeRegistro = value;
                    this.SendPropertyChanged("SituacaoDeRegistro");
                }
            }
        }

        /// <summary>
        /// A nullable id: null and 0 differ, so going from 0 to null is sent as a change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdBeneficiarioFinal
        {
            get
            {
                return this._idBeneficiarioFinal;
            }
            set
            {
                if (this._idBeneficiarioFinal != value)
                {
                    this._idBeneficiarioFinal = value;
                    this.SendPropertyChanged("IdBeneficiarioFinal");
                }
            }
        }

        /// <summary>
        /// The optional link to a fatura, null when the slip has none.
        /// </summary>
        [Column]
        public System.Nullable<int> IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }

        /// <summary>
        /// Stored as a name string; nothing here checks that it refers to anything.
        /// </summary>
        [Column]
        public string NomeLogotipo
        {
            get
            {
                return this._nomeLogotipo;
            }
            set
            {
                if (this._nomeLogotipo != value)
                {
                    this._nomeLogotipo = value;
                    this.SendPropertyChanged("NomeLogotipo");
                }
            }
        }

        /// <summary>
        /// Held as text rather than a number, so "01" and "1" differ and values sort as strings.
        /// </summary>
        [Column]
        public string NumeroParcela
        {
            get
            {
                return this._numeroParcela;
            }
            set
            {
                if (this._numeroParcela != value)
                {
                    this._numeroParcela = value;
                    // The property name is a plain string, so a rename must update it by hand or
                    // the notification carries the old name.
                    this.SendPropertyChanged("NumeroParcela");
                }
            }
        }
    }
}
