/*
 * Holds one row of the PackingHouse table as a LINQ to SQL entity, with a database-generated Id
 * and a TimeStamp row version for concurrency checks. Each property stores into its private field
 * and calls the inherited SendPropertyChanged with its name. Besides the name and short code, the
 * row carries an active flag, required company and business-unit ids, and optional links to a
 * state registration and a storage location. It also keeps a copy of the registration text.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PackingHouse table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PackingHouse")]
    public class PackingHouseEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sigla;
        /// <summary>
        /// A new entity starts with false here, inactive, until a row is loaded or the flag is set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _ativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        /// <summary>
        /// A non-nullable int here, unlike the nullable field of the same name in
        /// OrigemDeIntegracaoEntity, so every packing house row carries a value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        /// <summary>
        /// Nullable: a packing house may have no linked registration, and null then stays null
        /// rather than 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idInscricaoEstadual;
        /// <summary>
        /// Stored separately from the id above; neither setter touches the other, so the two can
        /// disagree unless callers keep them aligned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeArmazenagem;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public override int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                // The key stays 0 until the database generates it on insert.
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
                // Array references are compared, so a re-read version array with the same bytes
                // still triggers the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
        public string Sigla
        {
            get
            {
                return this._sigla;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so "AB" replacing "ab" counts as a
                // change.
                if (this._sigla != value)
                {
                    this._sigla = value;
                    this.SendPropertyChanged("Sigla");
                }
            }
        }

        [Column]
        public bool Ativa
        {
            get
            {
                return this._ativa;
            }
            set
            {
                // Only a real flip between true and false raises the notification.
                if (this._ativa != value)
                {
                    this._ativa = value;
                    this.SendPropertyChanged("Ativa");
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
        public int IdUnidadeDeNegocio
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
        public System.Nullable<int> IdInscricaoEstadual
        {
            get
            {
                return this._idInscricaoEstadual;
            }
            set
            {
                // Lifted comparison: null to 3 or 3 to null raises the change; null to null raises
                // nothing.
                if (this._idInscricaoEstadual != value)
                {
                    this._idInscricaoEstadual = value;
                    this.SendPropertyChanged("IdInscricaoEstadual");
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

        [Column]
        public System.Nullable<int> IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                // Optional storage location; the same nullable comparison applies as for the
                // registration id.
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }
    }
}
