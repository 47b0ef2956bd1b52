/*
 * Holds one supplier-bill row for LINQ to SQL. Six private fields back six mapped properties. Each
 * setter stores a new value and passes the property name to SendPropertyChanged only when the
 * stored value differs. Id and TimeStamp override members of BasicEntity, so code written against
 * the base type reaches this row's key and version. The other columns take the names of their
 * properties.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the FaturaDeFornecedor table: a supplier bill, identified by its Uid, that groups the invoices linked to a payable. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "FaturaDeFornecedor")]
    public class FaturaDeFornecedorEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so inspection shows only the
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database fills this on insert and LINQ to SQL writes it back here after
        /// SubmitChanges, so a new row reads 0 until then.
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
                // object.Equals on arrays compares references, so assigning a new array with the
                // same bytes still counts as a change and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                // Guid equality is by value, so setting the same identifier again sends nothing.
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
                }
            }
        }

        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public System.DateTime DataDeEntrada
        {
            get
            {
                return this._dataDeEntrada;
            }
            set
            {
                // DateTime equality compares ticks only, so a value differing just in Kind is
                // treated as unchanged and the old Kind is kept.
                if (this._dataDeEntrada != value)
                {
                    this._dataDeEntrada = value;
                    this.SendPropertyChanged("DataDeEntrada");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale: with 10.5 stored, assigning 10.50 is no change,
                // so the field keeps 10.5 and no notification goes out.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
