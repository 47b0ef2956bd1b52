/*
 * Represents one row of the EventoNotaFiscalDeSaida table, linking a record by IdNota to an event
 * type, a protocol number and an event date. LINQ to SQL uses the attributes to map each property
 * to a same-named column, with Id as the database-generated key and TimeStamp as the concurrency
 * version. Values flow through the property setters both when the application assigns them and
 * when LINQ to SQL loads a row, and each real change reaches SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EventoNotaFiscalDeSaida table: an event recorded on an outgoing NF-e (such as an export registration) with its protocol. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EventoNotaFiscalDeSaida")]
    public class EventoNotaFiscalDeSaidaEntity : BasicEntity
    {
        /// <summary>
        /// These fields hold the state, and the debugger hides them so only the mapped properties
        /// appear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeEvento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroProtocolo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoEvento;

        /// <summary>
        /// The key is filled in by the database on insert and read back into this property. A new,
        /// unsaved instance keeps the int default of 0.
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
        /// Used by LINQ to SQL for optimistic concurrency: updates and deletes match on this value,
        /// so a stale copy fails instead of overwriting.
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
                // object.Equals compares array references, not contents, so assigning any other
                // array instance raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        [Column]
        public string TipoDeEvento
        {
            get
            {
                return this._tipoDeEvento;
            }
            set
            {
                // String inequality is by value, so reassigning equal text is a no-op, but null
                // versus empty text is a change.
                if (this._tipoDeEvento != value)
                {
                    this._tipoDeEvento = value;
                    this.SendPropertyChanged("TipoDeEvento");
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
                if (this._numeroProtocolo != value)
                {
                    this._numeroProtocolo = value;
                    this.SendPropertyChanged("NumeroProtocolo");
                }
            }
        }

        [Column]
        public System.DateTime DataDoEvento
        {
            get
            {
                return this._dataDoEvento;
            }
            set
            {
                // Equality on DateTime looks only at ticks, so a change of Kind alone raises
                // nothing.
                if (this._dataDoEvento != value)
                {
                    this._dataDoEvento = value;
                    this.SendPropertyChanged("DataDoEvento");
                }
            }
        }
    }
}
