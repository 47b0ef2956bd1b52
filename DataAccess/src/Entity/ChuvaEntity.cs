/*
 * Gives LINQ to SQL a row type with five mapped columns, each kept in a private field behind a
 * property. Each setter compares the new value with the stored one before assigning it and calling
 * SendPropertyChanged with the property's name. No Column attribute names a Storage field, so LINQ
 * to SQL reads and writes rows through these same accessors, and loading a row also passes through
 * the comparisons. Id and TimeStamp override BasicEntity members, so code holding a BasicEntity
 * reaches these same fields.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Chuva table: the rain one rain gauge measured on one day. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Chuva")]
    public class ChuvaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so each value shows once,
        /// under its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPluviometro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _valor;

        /// <summary>
        /// The database picks the key on insert and LINQ to SQL writes it back through this setter,
        /// so an unsaved instance reads 0.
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
        /// Version column: LINQ to SQL checks it in update and delete statements to spot a row
        /// changed since it was read, and refreshes it after each submit.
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
                // object.Equals on arrays compares references, so a new array holding the same
                // bytes still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdPluviometro
        {
            get
            {
                return this._idPluviometro;
            }
            set
            {
                if (this._idPluviometro != value)
                {
                    this._idPluviometro = value;
                    this.SendPropertyChanged("IdPluviometro");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime inequality compares ticks only, so a value that differs just in Kind is
                // neither stored nor raised.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public System.Nullable<int> Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Lifted comparison on Nullable<int>: null to null is no change, while null to 0
                // is a change and raises.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
