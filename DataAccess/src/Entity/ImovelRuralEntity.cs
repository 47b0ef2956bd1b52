/*
 * Holds one ImovelRural row as a LINQ to SQL entity. It carries identifying strings, an optional
 * IdInscricaoEstadual with two boolean flags, and an address ending in a required IdMunicipio and
 * Cep. Every setter compares the incoming value with its private field, stores it if it differs,
 * and then calls the inherited SendPropertyChanged with the property name. The field is updated
 * first, so handlers reading the property see the new value. Id and TimeStamp override BasicEntity
 * members, so base-type code handles this table's key and version the same way as for other
 * entities.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ImovelRural table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ImovelRural")]
    public class ImovelRuralEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from debugger displays. Values are inspected through the
        /// properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _matricula;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nirf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _caepf;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idInscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isImovelPrincipalDaInscricao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isHabilitadoParaLancamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _endereco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complemento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMunicipio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cep;

        /// <summary>
        /// IsDbGenerated means the database picks the key on insert. LINQ to SQL copies it back
        /// after submitting, and until then a new entity holds zero.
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
        /// IsVersion makes this the column LINQ to SQL compares on update and delete. A stale
        /// version leads to a concurrency conflict rather than a silent overwrite.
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
                // Arrays have reference equality. Replacing the version with a new array of
                // identical bytes is still stored and notified.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Matricula
        {
            get
            {
                return this._matricula;
            }
            set
            {
                // String != is ordinal. A difference only in case or whitespace, such as "12"
                // versus " 12", counts as a change.
                if (this._matricula != value)
                {
                    this._matricula = value;
                    this.SendPropertyChanged("Matricula");
                }
            }
        }

        [Column]
        public string Nirf
        {
            get
            {
                return this._nirf;
            }
            set
            {
                // No format or length is checked here. Any string, including null, is stored as
                // given.
                if (this._nirf != value)
                {
                    this._nirf = value;
                    this.SendPropertyChanged("Nirf");
                }
            }
        }

        [Column]
        public string Caepf
        {
            get
            {
                return this._caepf;
            }
            set
            {
                if (this._caepf != value)
                {
                    // Like Nirf, the value is stored as given. Null and "" are treated as distinct
                    // values.
                    this._caepf = value;
                    this.SendPropertyChanged("Caepf");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                // The lifted != on int? treats null and 0 as different. Unlinking from 4 to null
                // raises a change, while null to null does not.
                if (this._idInscricaoEstadual != value)
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
                }
            }
        }

        [Column]
        public bool IsImovelPrincipalDaInscricao
        {
            get
            {
                return this._isImovelPrincipalDaInscricao;
            }
            set
            {
                // Nothing here ensures that only one row per IdInscricaoEstadual has this flag
                // set. Each entity stores its own value.
                if (this._isImovelPrincipalDaInscricao != value)
                {
                    this._isImovelPrincipalDaInscricao = value;
                    this.SendPropertyChanged("IsImovelPrincipalDaInscricao");
                }
            }
        }

        [Column]
        public bool IsHabilitadoParaLancamentos
        {
            get
            {
                return this._isHabilitadoParaLancamentos;
            }
            set
            {
                // A bool column, never null. A new entity starts at false until it is set.
                if (this._isHabilitadoParaLancamentos != value)
                {
                    this._isHabilitadoParaLancamentos = value;
                    this.SendPropertyChanged("IsHabilitadoParaLancamentos");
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Endereco
        {
            get
            {
                return this._endereco;
            }
            set
            {
                // The address text columns share the same ordinal, case-sensitive comparison. null
                // and "" are distinct.
                if (this._endereco != value)
                {
                    this._endereco = value;
                    this.SendPropertyChanged("Endereco");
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
                // Kept as a string, so values are compared and stored as text, not as numbers.
                if (this._numero != value)
                {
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
        public int IdMunicipio
        {
            get
            {
                return this._idMunicipio;
            }
            set
            {
                // Unlike IdInscricaoEstadual, this id is a plain int. It cannot be null and starts
                // at zero on a new entity.
                if (this._idMunicipio != value)
                {
                    this._idMunicipio = value;
                    this.SendPropertyChanged("IdMunicipio");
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
                // Stored as a string, so "01000-000" and "01000000" are different values, and
                // switching between them raises a change.
                if (this._cep != value)
                {
                    this._cep = value;
                    this.SendPropertyChanged("Cep");
                }
            }
        }
    }
}
