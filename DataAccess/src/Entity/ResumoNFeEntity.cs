/*
 * Holds one ResumoNFe row for LINQ to SQL: identifiers, party documents and names, two dates, a
 * value, integer status codes and the recipient's document. Identifiers such as Nsu and
 * ChaveDeAcesso are strings, so they compare character by character and keep leading zeros. Each
 * property reads its private field; on set it compares with !=, stores, then calls
 * SendPropertyChanged with its own name. Id and TimeStamp override BasicEntity members to carry
 * the key and version mappings.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ResumoNFe table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ResumoNFe")]
    public class ResumoNFeEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows. Each one is the old value its setter
        /// checks against.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nsu;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cpf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _razaoSocial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEmissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tipoDeOperacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _digestValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoRecebimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoProtocolo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _situacaoNFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _codigoManifestacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpfDestinatario;

        /// <summary>
        /// Generated by the database. LINQ to SQL omits it on insert and writes the new key back
        /// through this setter, so Id changes from 0 and notifies.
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
        /// Row version used by LINQ to SQL to detect concurrent updates and deletes, and read back
        /// after each write. object.Equals compares array references, so a fresh array with
        /// identical bytes still stores and notifies.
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
        /// Kept as text, so '000123' and '123' are different values, and a change between them
        /// notifies. The comparison is ordinal.
        /// </summary>
        [Column]
        public string Nsu
        {
            get
            {
                return this._nsu;
            }
            set
            {
                if (this._nsu != value)
                {
                    this._nsu = value;
                    this.SendPropertyChanged("Nsu");
                }
            }
        }

        /// <summary>
        /// Accepts any string, including null. This class checks neither length nor format.
        /// </summary>
        [Column]
        public string ChaveDeAcesso
        {
            get
            {
                return this._chaveDeAcesso;
            }
            set
            {
                if (this._chaveDeAcesso != value)
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        /// <summary>
        /// Cnpj and Cpf are separate string columns. Nothing in this class requires exactly one of
        /// them to be set.
        /// </summary>
        [Column]
        public string Cnpj
        {
            get
            {
                return this._cnpj;
            }
            set
            {
                if (this._cnpj != value)
                {
                    this._cnpj = value;
                    this.SendPropertyChanged("Cnpj");
                }
            }
        }

        [Column]
        public string Cpf
        {
            get
            {
                return this._cpf;
            }
            set
            {
                if (this._cpf != value)
                {
                    this._cpf = value;
                    this.SendPropertyChanged("Cpf");
                }
            }
        }

        [Column]
        public string RazaoSocial
        {
            get
            {
                return this._razaoSocial;
            }
            set
            {
                if (this._razaoSocial != value)
                {
                    this._razaoSocial = value;
                    this.SendPropertyChanged("RazaoSocial");
                }
            }
        }

        [Column]
        public string InscricaoEstadual
        {
            get
            {
                return this._inscricaoEstadual;
            }
            set
            {
                if (this._inscricaoEstadual != value)
                {
                    this._inscricaoEstadual = value;
                    this.SendPropertyChanged("InscricaoEstadual");
                }
            }
        }

        /// <summary>
        /// DataDeEmissao and DataDoRecebimento compare by ticks only, so a change of Kind alone
        /// raises nothing. A non-nullable DateTime holds DateTime.MinValue on a new entity.
        /// </summary>
        [Column]
        public System.DateTime DataDeEmissao
        {
            get
            {
                return this._dataDeEmissao;
            }
            set
            {
                if (this._dataDeEmissao != value)
                {
                    this._dataDeEmissao = value;
                    this.SendPropertyChanged("DataDeEmissao");
                }
            }
        }

        /// <summary>
        /// Stored as a plain int, with no range check here. Negative or unknown codes are kept as
        /// given, and a new entity holds 0.
        /// </summary>
        [Column]
        public int TipoDeOperacao
        {
            get
            {
                return this._tipoDeOperacao;
            }
            set
            {
                if (this._tipoDeOperacao != value)
                {
                    this._tipoDeOperacao = value;
                    this.SendPropertyChanged("TipoDeOperacao");
                }
            }
        }

        /// <summary>
        /// Decimal != compares numeric value, not scale. Replacing 150m with 150.00m raises nothing
        /// and keeps the old scale in the field, while 150.01m stores and notifies.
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
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        /// <summary>
        /// Compared ordinally and case-sensitively, so the same text in a different letter case
        /// counts as a change.
        /// </summary>
        [Column]
        public string DigestValue
        {
            get
            {
                return this._digestValue;
            }
            set
            {
                if (this._digestValue != value)
                {
                    this._digestValue = value;
                    this.SendPropertyChanged("DigestValue");
                }
            }
        }

        [Column]
        public System.DateTime DataDoRecebimento
        {
            get
            {
                return this._dataDoRecebimento;
            }
            set
            {
                if (this._dataDoRecebimento != value)
                {
                    this._dataDoRecebimento = value;
                    this.SendPropertyChanged("DataDoRecebimento");
                }
            }
        }

        /// <summary>
        /// Like every string column here, null, empty and non-empty text are three distinct values
        /// to this setter.
        /// </summary>
        [Column]
        public string NumeroDoProtocolo
        {
            get
            {
                return this._numeroDoProtocolo;
            }
            set
            {
                if (this._numeroDoProtocolo != value)
                {
                    this._numeroDoProtocolo = value;
                    this.SendPropertyChanged("NumeroDoProtocolo");
                }
            }
        }

        /// <summary>
        /// An unchecked int like TipoDeOperacao. It reads 0 until assigned.
        /// </summary>
        [Column]
        public int SituacaoNFe
        {
            get
            {
                return this._situacaoNFe;
            }
            set
            {
                if (this._situacaoNFe != value)
                {
                    this._situacaoNFe = value;
                    this.SendPropertyChanged("SituacaoNFe");
                }
            }
        }

        /// <summary>
        /// Setting 0 on a fresh entity is not a change, because the field already holds 0.
        /// </summary>
        [Column]
        public int CodigoManifestacao
        {
            get
            {
                return this._codigoManifestacao;
            }
            set
            {
                if (this._codigoManifestacao != value)
                {
                    this._codigoManifestacao = value;
                    this.SendPropertyChanged("CodigoManifestacao");
                }
            }
        }

        /// <summary>
        /// A single string column with no format check. A value with punctuation and the same
        /// digits without it are different, and both are stored as given.
        /// </summary>
        [Column]
        public string CnpjCpfDestinatario
        {
            get
            {
                return this._cnpjCpfDestinatario;
            }
            set
            {
                if (this._cnpjCpfDestinatario != value)
                {
                    this._cnpjCpfDestinatario = value;
                    this.SendPropertyChanged("CnpjCpfDestinatario");
                }
            }
        }
    }
}
