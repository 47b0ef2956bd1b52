/*
 * Maps one balance reconciliation row as an object for LINQ to SQL. Every column is a private
 * field behind a property whose getter returns the field and whose setter writes and notifies only
 * on a difference. Id and TimeStamp override members declared in BasicEntity and carry the key and
 * row-version mappings.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ConciliacaoDeSaldo table (a checking account's balance confirmed by a user on a date). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ConciliacaoDeSaldo")]
    public class ConciliacaoDeSaldoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _saldo;

        /// <summary>
        /// IsDbGenerated lets the database assign the key. LINQ to SQL leaves it out of the INSERT
        /// and reads the generated value back into Id afterwards.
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
        /// The version column drives optimistic concurrency: updates and deletes match on it. On a
        /// mismatch, SubmitChanges fails with a ChangeConflictException instead of overwriting
        /// another writer's row.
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

        [Column]
        public int IdContaCorrente
        {
            get
            {
                return this._idContaCorrente;
            }
            set
            {
                if (this._idContaCorrente != value)
                {
                    this._idContaCorrente = value;
                    this.SendPropertyChanged("IdContaCorrente");
                }
            }
        }

        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        /// <summary>
        /// This date is nullable, so a row may hold null here, unlike IdContaCorrente, IdUsuario
        /// and Saldo, which are value types and always hold a value.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> Data
        {
            get
            {
                return this._data;
            }
            set
            {
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public decimal Saldo
        {
            get
            {
                return this._saldo;
            }
            set
            {
                // Decimal comparison ignores trailing zeros, so 0m and 0.00m are the same balance
                // and setting one over the other raises nothing.
                if (this._saldo != value)
                {
                    this._saldo = value;
                    this.SendPropertyChanged("Saldo");
                }
            }
        }
    }
}
