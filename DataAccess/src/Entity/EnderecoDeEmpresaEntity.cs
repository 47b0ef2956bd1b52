/*
 * Holds one EnderecoDeEmpresa row for LINQ to SQL: the owning company key, address text, five
 * independent bool flags, two further text columns and a municipality key. Every setter compares
 * the new value with its backing field using the type's own comparison and only on a difference
 * stores it and calls SendPropertyChanged with the property's name. The flags are separate
 * columns, so one address row can set several of them at once and nothing here enforces a single
 * flagged row per company. Rows loaded by LINQ to SQL pass through these same setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EnderecoDeEmpresa table: the addresses of a company, each marked for the uses it serves (mail, delivery, collection, billing, head office), with its state registration and route. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EnderecoDeEmpresa")]
    public class EnderecoDeEmpresaEntity : BasicEntity
    {
        /// <summary>
        /// Fields start at their type defaults: 0 for the three ints, false for the five flags and
        /// null for the strings and the stamp.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _logradouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complemento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cep;
        /// <summary>
        /// The five bool fields are independent; no setter clears another when one is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCorrespondencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isSede;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _roteiro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipio;

        /// <summary>
        /// The database fills the key on insert, and LINQ to SQL writes it back through this
        /// setter.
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

        [Column(IsVersion = true)]
        public override byte[] TimeStamp
        {
            get
            {
                return this._timeStamp;
            }
            set
            {
                // Reference comparison: an array with the same bytes but a different instance
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // Not nullable, so a new row refers to company key 0 until this is set.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
                }
            }
        }

        [Column]
        public string Logradouro
        {
            get
            {
                return this._logradouro;
            }
            set
            {
                // Ordinal, case-sensitive string comparison: "Rua A" over "rua a" raises the
                // change.
                if (this._logradouro != value)
                {
                    this._logradouro = value;
                    this.SendPropertyChanged("Logradouro");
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
                    // Held as text, so values with letters or leading zeros are stored unchanged.
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public string Complemento
        {
            get
            {
                return this._complemento;
            }
            set
            {
                if (this._complemento != value)
                {
                    this._complemento = value;
                    this.SendPropertyChanged("Complemento");
                }
            }
        }

        [Column]
        public string Bairro
        {
            get
            {
                return this._bairro;
            }
            set
            {
                if (this._bairro != value)
                {
                    this._bairro = value;
                    this.SendPropertyChanged("Bairro");
                }
            }
        }

        [Column]
        public string Cep
        {
            get
            {
                return this._cep;
            }
            set
            {
                if (this._cep != value)
                {
                    // Stored as a string, which keeps leading zeros; "01234" and "1234" are
                    // different values, and no format check is made.
                    this._cep = value;
                    this.SendPropertyChanged("Cep");
                }
            }
        }

        [Column]
        public bool IsCorrespondencia
        {
            get
            {
                return this._isCorrespondencia;
            }
            set
            {
                if (this._isCorrespondencia != value)
                {
                    // Assigning false to a new instance raises nothing, since each flag starts as
                    // false.
                    this._isCorrespondencia = value;
                    this.SendPropertyChanged("IsCorrespondencia");
                }
            }
        }

        [Column]
        public bool IsEntrega
        {
            get
            {
                return this._isEntrega;
            }
            set
            {
                if (this._isEntrega != value)
                {
                    this._isEntrega = value;
                    this.SendPropertyChanged("IsEntrega");
                }
            }
        }

        [Column]
        public bool IsCobranca
        {
            get
            {
                return this._isCobranca;
            }
            set
            {
                if (this._isCobranca != value)
                {
                    this._isCobranca = value;
                    this.SendPropertyChanged("IsCobranca");
                }
            }
        }

        [Column]
        public bool IsFaturamento
        {
            get
            {
                return this._isFaturamento;
            }
            set
            {
                if (this._isFaturamento != value)
                {
                    this._isFaturamento = value;
                    this.SendPropertyChanged("IsFaturamento");
                }
            }
        }

        [Column]
        public bool IsSede
        {
            get
            {
                return this._isSede;
            }
            set
            {
                if (this._isSede != value)
                {
                    // Setting this on one row does not affect other rows of the same company; any
                    // single-head-office rule lies outside this class.
                    this._isSede = value;
                    this.SendPropertyChanged("IsSede");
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
                    // Free text with no format check; null and an empty string are different
                    // values and switching between them raises the change.
                    this._inscricaoEstadual = value;
                    this.SendPropertyChanged("InscricaoEstadual");
                }
            }
        }

        [Column]
        public string Roteiro
        {
            get
            {
                return this._roteiro;
            }
            set
            {
                if (this._roteiro != value)
                {
                    this._roteiro = value;
                    this.SendPropertyChanged("Roteiro");
                }
            }
        }

        [Column]
        public int IdMunicipio
        {
            get
            {
                return this._idMunicipio;
            }
            set
            {
                if (this._idMunicipio != value)
                {
                    // Non-nullable, so the field holds 0 until assigned, and assigning 0 to a new
                    // instance raises nothing.
                    this._idMunicipio = value;
                    this.SendPropertyChanged("IdMunicipio");
                }
            }
        }
    }
}
