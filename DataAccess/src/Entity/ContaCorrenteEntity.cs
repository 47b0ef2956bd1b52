/*
 * Holds one row of the ContaCorrente table for LINQ to SQL, with one private field per column and
 * one mapped property per field. Every getter returns its field. Every setter first compares the
 * new value with the field and, only if they differ, stores it and then calls SendPropertyChanged
 * with the property's name as a string, so the store always comes before the call. Id and
 * TimeStamp override members of BasicEntity. The other columns are named after their properties,
 * because no Column attribute here sets a Name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ContaCorrente table (bank, cash and investment accounts of the companies). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ContaCorrente")]
    public class ContaCorrenteEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows by DebuggerBrowsable Never, so
        /// a maintainer inspecting an instance sees the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeConta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBanco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoAgencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _situacao;
        /// <summary>
        /// Nullable int fields let their columns hold null, and a new instance starts with null in
        /// each of them. The plain int fields start at 0 and the bool fields at false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaContabil;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _diaDeVencimento;
        /// <summary>
        /// The bool fields have no null state, unlike the Nullable&lt;int&gt; fields, so a fresh
        /// instance reads false for each of them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _possuiCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoCedente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _proximoNossoNumero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _aceite;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _instrucoesCaixa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeLogotipoBoleto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _aceitarRepeticaoDeSequenciaDeRetorno;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _aceitarRepeticaoDeNomeDeRetorno;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _cobrancaRegistrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoConvenioDePagamentos;
        /// <summary>
        /// This field is a plain int, not nullable, so it reads 0 until something assigns it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoArquivoDePagamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaCorrenteVinculada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoTransmissaoCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDaCarteiraDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idBeneficiarioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoAgenciaBeneficiarioFinal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroContaBeneficiarioFinal;

        /// <summary>
        /// IsDbGenerated means the database supplies Id when the row is inserted, and LINQ to SQL
        /// writes that value back to the entity. Before the insert, Id is 0.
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
        /// LINQ to SQL compares the version column on update and delete to detect a row that
        /// changed after it was read, and refreshes the column after each write. object.Equals
        /// compares the two byte arrays by reference, so assigning a new array with equal bytes
        /// still stores it and raises the change.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// The Column attribute sets no Name, so this property maps to a column of the same name.
        /// The same holds for every plain Column property below.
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
        public string TipoDeConta
        {
            get
            {
                return this._tipoDeConta;
            }
            set
            {
                // The string comparison is by content, so assigning an equal string from another
                // instance raises nothing. Null and an empty string are treated as different
                // values.
                if (this._tipoDeConta != value)
                {
                    this._tipoDeConta = value;
                    this.SendPropertyChanged("TipoDeConta");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // Nome has no uniqueness or emptiness check here. An empty string is stored, and
                // raises the change, whenever it differs from the current value.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public int IdBanco
        {
            get
            {
                return this._idBanco;
            }
            set
            {
                // Setting IdBanco to 0 on a new instance matches the default and raises nothing.
                // The change call therefore cannot be relied on to show that this column was
                // assigned.
                if (this._idBanco != value)
                {
                    this._idBanco = value;
                    this.SendPropertyChanged("IdBanco");
                }
            }
        }

        [Column]
        public string Numero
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
        public string CodigoAgencia
        {
            get
            {
                return this._codigoAgencia;
            }
            set
            {
                if (this._codigoAgencia != value)
                {
                    this._codigoAgencia = value;
                    this.SendPropertyChanged("CodigoAgencia");
                }
            }
        }

        [Column]
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaContabil
        {
            get
            {
                return this._idContaContabil;
            }
            set
            {
                // For Nullable<int> the != operator is lifted, so two nulls are equal and raise
                // nothing. Null against 0 differs, so changing a 0 to null stores null and raises
                // the change.
                if (this._idContaContabil != value)
                {
                    this._idContaContabil = value;
                    this.SendPropertyChanged("IdContaContabil");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        [Column]
        public System.Nullable<int> DiaDeVencimento
        {
            get
            {
                return this._diaDeVencimento;
            }
            set
            {
                // No range check is made here, so any int, including 0 or a negative, or null is
                // stored as given.
                if (this._diaDeVencimento != value)
                {
                    this._diaDeVencimento = value;
                    this.SendPropertyChanged("DiaDeVencimento");
                }
            }
        }

        [Column]
        public bool PossuiCobranca
        {
            get
            {
                return this._possuiCobranca;
            }
            set
            {
                // Setting false on a new instance leaves the default untouched and raises nothing.
                // Only a real flip from false to true, or back, reaches the store and the call.
                if (this._possuiCobranca != value)
                {
                    this._possuiCobranca = value;
                    this.SendPropertyChanged("PossuiCobranca");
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
                // The text is not trimmed or validated, so leading zeros and spaces are kept
                // exactly as assigned.
                if (this._codigoDoCedente != value)
                {
                    this._codigoDoCedente = value;
                    this.SendPropertyChanged("CodigoDoCedente");
                }
            }
        }

        [Column]
        public string ProximoNossoNumero
        {
            get
            {
                return this._proximoNossoNumero;
            }
            set
            {
                // The value is stored as text, so the setter does no parsing or arithmetic. It
                // only replaces the value when the text differs.
                if (this._proximoNossoNumero != value)
                {
                    this._proximoNossoNumero = value;
                    this.SendPropertyChanged("ProximoNossoNumero");
                }
            }
        }

        [Column]
        public bool Aceite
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

        [Column]
        public string NomeLogotipoBoleto
        {
            get
            {
                return this._nomeLogotipoBoleto;
            }
            set
            {
                // Only the name string is stored, and no file is read or checked when it is set.
                if (this._nomeLogotipoBoleto != value)
                {
                    this._nomeLogotipoBoleto = value;
                    this.SendPropertyChanged("NomeLogotipoBoleto");
                }
            }
        }

        /// <summary>
        /// This flag and AceitarRepeticaoDeNomeDeRetorno are separate columns with separate fields.
        /// Each raises its own change name, and setting one never touches the other.
        /// </summary>
        [Column]
        public bool AceitarRepeticaoDeSequenciaDeRetorno
        {
            get
            {
                return this._aceitarRepeticaoDeSequenciaDeRetorno;
            }
            set
            {
                if (this._aceitarRepeticaoDeSequenciaDeRetorno != value)
                {
                    this._aceitarRepeticaoDeSequenciaDeRetorno = value;
                    this.SendPropertyChanged("AceitarRepeticaoDeSequenciaDeRetorno");
                }
            }
        }

        [Column]
        public bool AceitarRepeticaoDeNomeDeRetorno
        {
            get
            {
                return this._aceitarRepeticaoDeNomeDeRetorno;
            }
            set
            {
                if (this._aceitarRepeticaoDeNomeDeRetorno != value)
                {
                    this._aceitarRepeticaoDeNomeDeRetorno = value;
                    this.SendPropertyChanged("AceitarRepeticaoDeNomeDeRetorno");
                }
            }
        }

        [Column]
        public bool CobrancaRegistrada
        {
            get
            {
                return this._cobrancaRegistrada;
            }
            set
            {
                // CobrancaRegistrada is independent of PossuiCobranca, because no setter looks at
                // another property. The entity allows CobrancaRegistrada to be true while
                // PossuiCobranca is false.
                if (this._cobrancaRegistrada != value)
                {
                    this._cobrancaRegistrada = value;
                    this.SendPropertyChanged("CobrancaRegistrada");
                }
            }
        }

        [Column]
        public string CodigoDoConvenioDePagamentos
        {
            get
            {
                return this._codigoDoConvenioDePagamentos;
            }
            set
            {
                if (this._codigoDoConvenioDePagamentos != value)
                {
                    this._codigoDoConvenioDePagamentos = value;
                    this.SendPropertyChanged("CodigoDoConvenioDePagamentos");
                }
            }
        }

        [Column]
        public int NumeroDoArquivoDePagamentos
        {
            get
            {
                return this._numeroDoArquivoDePagamentos;
            }
            set
            {
                // Any int is accepted without a range check and is stored whenever it differs from
                // the current value.
                if (this._numeroDoArquivoDePagamentos != value)
                {
                    this._numeroDoArquivoDePagamentos = value;
                    this.SendPropertyChanged("NumeroDoArquivoDePagamentos");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdContaCorrenteVinculada
        {
            get
            {
                return this._idContaCorrenteVinculada;
            }
            set
            {
                // Nothing here checks that a non-null value exists in any table or differs from
                // this row's own Id. Null is a valid stored state.
                if (this._idContaCorrenteVinculada != value)
                {
                    this._idContaCorrenteVinculada = value;
                    this.SendPropertyChanged("IdContaCorrenteVinculada");
                }
            }
        }

        [Column]
        public string CodigoTransmissaoCobranca
        {
            get
            {
                return this._codigoTransmissaoCobranca;
            }
            set
            {
                if (this._codigoTransmissaoCobranca != value)
                {
                    this._codigoTransmissaoCobranca = value;
                    this.SendPropertyChanged("CodigoTransmissaoCobranca");
                }
            }
        }

        [Column]
        public string CodigoDaCarteiraDeCobranca
        {
            get
            {
                return this._codigoDaCarteiraDeCobranca;
            }
            set
            {
                // Like every setter here, this one does not check length or format. A value too
                // long for its column could only be caught by the database when the change is
                // written.
                if (this._codigoDaCarteiraDeCobranca != value)
                {
                    this._codigoDaCarteiraDeCobranca = value;
                    this.SendPropertyChanged("CodigoDaCarteiraDeCobranca");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdBeneficiarioFinal
        {
            get
            {
                return this._idBeneficiarioFinal;
            }
            set
            {
                // IdBeneficiarioFinal is set independently of CodigoAgenciaBeneficiarioFinal and
                // NumeroContaBeneficiarioFinal. The entity does not require the three to be set
                // together or cleared together.
                if (this._idBeneficiarioFinal != value)
                {
                    this._idBeneficiarioFinal = value;
                    this.SendPropertyChanged("IdBeneficiarioFinal");
                }
            }
        }

        [Column]
        public string CodigoAgenciaBeneficiarioFinal
        {
            get
            {
                return this._codigoAgenciaBeneficiarioFinal;
            }
            set
            {
                if (this._codigoAgenciaBeneficiarioFinal != value)
                {
                    this._codigoAgenciaBeneficiarioFinal = value;
                    this.SendPropertyChanged("CodigoAgenciaBeneficiarioFinal");
                }
            }
        }

        [Column]
        public string NumeroContaBeneficiarioFinal
        {
            get
            {
                return this._numeroContaBeneficiarioFinal;
            }
            set
            {
                // As in every setter here, the assignment comes before SendPropertyChanged, so the
                // field already holds the new value when that call runs.
                if (this._numeroContaBeneficiarioFinal != value)
                {
                    this._numeroContaBeneficiarioFinal = value;
                    this.SendPropertyChanged("NumeroContaBeneficiarioFinal");
                }
            }
        }
    }
}
