/*
 * Binds a LINQ to SQL entity class to its table. The Table attribute names the table, and each
 * Column attribute without a Name maps a property to the column of the same name. Every mapped
 * property has a private backing field, and its setter stores the value and then calls
 * SendPropertyChanged, which is inherited from BasicEntity. Id and TimeStamp override members of
 * BasicEntity, so code written against the base type reaches these mapped values. No Column gives
 * a Storage field, so LINQ to SQL reads and writes rows through these public properties, and the
 * setters also run when rows are loaded.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LocalDeArmazenagem table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LocalDeArmazenagem")]
    public class LocalDeArmazenagemEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows, so inspecting an instance shows only
        /// the properties. Assigning a field directly skips SendPropertyChanged, so change values
        /// through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _armazenaGraos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _armazenaInsumos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _armazenaCombustivel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _armazenaRacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _calculaCustosDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _codigoNuntec;

        /// <summary>
        /// The database generates this key. LINQ to SQL leaves it out of the INSERT and copies the
        /// generated value back after SubmitChanges. The 0 a new instance holds before insertion is
        /// never written.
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
        /// Row-version column. LINQ to SQL adds it to the WHERE clause of updates and deletes and
        /// refreshes it after each write. An update against a row that changed since it was read
        /// therefore matches no row and surfaces as a change conflict.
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
                // object.Equals on two arrays compares references, not bytes. A new array with
                // identical contents is still stored and reported, while null against null counts
                // as equal.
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
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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
                // String inequality is ordinal and case-sensitive, so changing only letter case,
                // or going between null and an empty string, counts as a change.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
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
                // Lifted comparison on int?: null to null or 5 to 5 raises nothing, while null to
                // 5 or 5 to null raises the change.
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// ArmazenaGraos and the flags after it are plain bools, so a new instance starts with all
        /// of them false until they are set.
        /// </summary>
        [Column]
        public bool ArmazenaGraos
        {
            get
            {
                return this._armazenaGraos;
            }
            set
            {
                if (this._armazenaGraos != value)
                {
                    this._armazenaGraos = value;
                    this.SendPropertyChanged("ArmazenaGraos");
                }
            }
        }

        [Column]
        public bool ArmazenaInsumos
        {
            get
            {
                return this._armazenaInsumos;
            }
            set
            {
                if (this._armazenaInsumos != value)
                {
                    this._armazenaInsumos = value;
                    this.SendPropertyChanged("ArmazenaInsumos");
                }
            }
        }

        [Column]
        public bool ArmazenaCombustivel
        {
            get
            {
                return this._armazenaCombustivel;
            }
            set
            {
                if (this._armazenaCombustivel != value)
                {
                    this._armazenaCombustivel = value;
                    this.SendPropertyChanged("ArmazenaCombustivel");
                }
            }
        }

        [Column]
        public bool ArmazenaRacoes
        {
            get
            {
                return this._armazenaRacoes;
            }
            set
            {
                if (this._armazenaRacoes != value)
                {
                    this._armazenaRacoes = value;
                    this.SendPropertyChanged("ArmazenaRacoes");
                }
            }
        }

        [Column]
        public bool CalculaCustosDeArmazenagem
        {
            get
            {
                return this._calculaCustosDeArmazenagem;
            }
            set
            {
                if (this._calculaCustosDeArmazenagem != value)
                {
                    this._calculaCustosDeArmazenagem = value;
                    this.SendPropertyChanged("CalculaCustosDeArmazenagem");
                }
            }
        }

        /// <summary>
        /// Kept as free text. The setter checks no format or length, so any limit comes only from
        /// the column.
        /// </summary>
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
        /// Nullable like IdUnidadeDeNegocio, and the same lifted comparison decides when
        /// CodigoNuntec is reported. Assigning null to a row that already has null raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> CodigoNuntec
        {
            get
            {
                return this._codigoNuntec;
            }
            set
            {
                if (this._codigoNuntec != value)
                {
                    this._codigoNuntec = value;
                    this.SendPropertyChanged("CodigoNuntec");
                }
            }
        }
    }
}
