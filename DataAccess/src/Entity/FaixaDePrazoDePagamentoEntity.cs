/*
 * Holds one FaixaDePrazoDePagamento row for LINQ to SQL: Id, TimeStamp and ValorLimite, each
 * behind a debugger-hidden field. LINQ to SQL reads and writes through the properties, because no
 * Storage is named. The database supplies Id and TimeStamp.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FaixaDePrazoDePagamento table: payment terms that apply up to a limit value. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FaixaDePrazoDePagamento")]
    public class FaixaDePrazoDePagamentoEntity : BasicEntity
    {
        /// <summary>
        /// The fields are hidden from debugger views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLimite;

        /// <summary>
        /// This is the database-generated key. It is 0 until an insert is submitted.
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
        /// This is the row version that LINQ to SQL checks on update. Arrays are compared by
        /// reference.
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
        public decimal ValorLimite
        {
            get
            {
                return this._valorLimite;
            }
            set
            {
                // Comparison ignores scale: 100.00m over 100m is no change.
                if (this._valorLimite != value)
                {
                    this._valorLimite = value;
                    this.SendPropertyChanged("ValorLimite");
                }
            }
        }
    }
}
