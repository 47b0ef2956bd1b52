/*
 * Maps one LoteDeRPS row to a LINQ to SQL entity holding IdEmpresa, a NumeroDoLote, an optional
 * DataRecebimento, a NumeroProtocolo string and an int Situacao. Id and TimeStamp override
 * BasicEntity members: Id is generated by the database, and TimeStamp is the version column LINQ
 * to SQL checks on update and delete. Each setter reports through the inherited
 * SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LoteDeRPS table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LoteDeRPS")]
    public class LoteDeRPSEntity : BasicEntity
    {
        /// <summary>
        /// Hidden in the debugger. Assignments must go through the properties for changes to be
        /// reported.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataRecebimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroProtocolo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _situacao;

        /// <summary>
        /// Generated on insert and written back by LINQ to SQL after SubmitChanges. NumeroDoLote is
        /// a separate column that the database does not fill.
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
                // Reference comparison on arrays: a new array with equal bytes is stored and
                // reported anyway.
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

        /// <summary>
        /// NumeroDoLote is a plain int assigned by callers, so a new instance holds 0 until it is
        /// set.
        /// </summary>
        [Column]
        public int NumeroDoLote
        {
            get
            {
                return this._numeroDoLote;
            }
            set
            {
                if (this._numeroDoLote != value)
                {
                    this._numeroDoLote = value;
                    this.SendPropertyChanged("NumeroDoLote");
                }
            }
        }

        /// <summary>
        /// Nullable, so a row can exist with no DataRecebimento. Null to null raises nothing.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataRecebimento
        {
            get
            {
                return this._dataRecebimento;
            }
            set
            {
                if (this._dataRecebimento != value)
                {
                    this._dataRecebimento = value;
                    this.SendPropertyChanged("DataRecebimento");
                }
            }
        }

        [Column]
        public string NumeroProtocolo
        {
            get
            {
                return this._numeroProtocolo;
            }
            set
            {
                // Ordinal string comparison. Null and an empty string are different values here.
                if (this._numeroProtocolo != value)
                {
                    this._numeroProtocolo = value;
                    this.SendPropertyChanged("NumeroProtocolo");
                }
            }
        }

        /// <summary>
        /// Situacao is stored as a raw int with no enum or range applied, so any int the caller
        /// assigns is saved as given.
        /// </summary>
        [Column]
        public int Situacao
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
    }
}
