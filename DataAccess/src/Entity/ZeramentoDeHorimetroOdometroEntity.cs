/*
 * Maps one ZeramentoDeHorimetroOdometro row for LINQ to SQL: a generated key, a row version, a
 * fixed-asset item id and a reference date. Each setter compares the new value with its
 * debugger-hidden field, writes it and calls SendPropertyChanged with the property name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ZeramentoDeHorimetroOdometro table: the dates on which a fixed asset's hour-meter / odometer went back to zero.
    /// </summary>
    [Table(Name = "ZeramentoDeHorimetroOdometro")]
    public class ZeramentoDeHorimetroOdometroEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;

        /// <summary>
        /// LINQ to SQL leaves this key out of inserts and copies the database's value back
        /// afterwards, so it reads 0 before submission.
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
        /// Row version that updates and deletes are matched against, so a row changed after it was
        /// read raises a change conflict.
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
                // Arrays are compared by reference, so only the same instance, or null on null,
                // counts as unchanged.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an entity never given an item id is written with 0.
        /// </summary>
        [Column]
        public int IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        /// <summary>
        /// Compared by ticks only, so a date that differs only in Kind is treated as unchanged. Any
        /// time-of-day part is stored as given, because nothing here truncates it to the date.
        /// </summary>
        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }
    }
}
