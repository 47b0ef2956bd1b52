/*
 * Maps one ValorDeMoeda row for LINQ to SQL. Each public property is a Column over a backing field
 * hidden from debugger windows. Each setter stores a new value and calls the inherited
 * SendPropertyChanged with the property's name, but only when the value differs from the one held.
 * Id and TimeStamp override base members and carry the key and row-version attributes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ValorDeMoeda table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ValorDeMoeda")]
    public class ValorDeMoedaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorVenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;

        /// <summary>
        /// IsDbGenerated means the database supplies the key on insert and LINQ to SQL writes it
        /// back here after submitting; until then a new object holds the int default of 0.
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
                // object.Equals on two arrays compares references, so assigning a new array with
                // the same bytes still counts as a change, is stored and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMoeda
        {
            get
            {
                return this._idMoeda;
            }
            set
            {
                if (this._idMoeda != value)
                {
                    this._idMoeda = value;
                    this.SendPropertyChanged("IdMoeda");
                }
            }
        }

        [Column]
        public decimal ValorCompra
        {
            get
            {
                return this._valorCompra;
            }
            set
            {
                // Decimal inequality compares numeric value, not scale, so setting 5.00m over a
                // stored 5.0m keeps 5.0m and raises nothing.
                if (this._valorCompra != value)
                {
                    this._valorCompra = value;
                    this.SendPropertyChanged("ValorCompra");
                }
            }
        }

        [Column]
        public decimal ValorVenda
        {
            get
            {
                return this._valorVenda;
            }
            set
            {
                if (this._valorVenda != value)
                {
                    this._valorVenda = value;
                    this.SendPropertyChanged("ValorVenda");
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
                // DateTime comparison looks only at ticks, so a value with the same ticks but a
                // different Kind is treated as unchanged and is not stored.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }
    }
}
