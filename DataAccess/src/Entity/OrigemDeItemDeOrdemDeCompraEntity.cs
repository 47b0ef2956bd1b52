/*
 * Holds one row of the OrigemDeItemDeOrdemDeCompra table as a LINQ to SQL entity, keyed by a
 * database-generated Id and guarded by the TimeStamp row version. Each property writes its private
 * field and reports its own name through the inherited SendPropertyChanged. The two item ids are
 * non-nullable ints, so each link row carries both of them, with 0 until they are set.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrigemDeItemDeOrdemDeCompra table: the requisition items a purchase-order item buys, with the quantity taken from each. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrigemDeItemDeOrdemDeCompra")]
    public class OrigemDeItemDeOrdemDeCompraEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeRequisicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

        /// <summary>
        /// Stays 0 on a new entity until the database generates the key on insert and LINQ to SQL
        /// writes it back here.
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
                // Reference comparison of arrays: an equal-content but distinct array still counts
                // as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItemDeOrdem
        {
            get
            {
                return this._idItemDeOrdem;
            }
            set
            {
                // The setter does not check that the id refers to an existing order item; that is
                // left to the database.
                if (this._idItemDeOrdem != value)
                {
                    this._idItemDeOrdem = value;
                    this.SendPropertyChanged("IdItemDeOrdem");
                }
            }
        }

        [Column]
        public int IdItemDeRequisicao
        {
            get
            {
                return this._idItemDeRequisicao;
            }
            set
            {
                if (this._idItemDeRequisicao != value)
                {
                    this._idItemDeRequisicao = value;
                    this.SendPropertyChanged("IdItemDeRequisicao");
                }
            }
        }

        /// <summary>
        /// Decimal allows fractional quantities; the setter accepts any value, including zero or
        /// negative.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Value comparison ignores scale, so 2.50m replacing 2.5m raises no notification
                // and keeps 2.5m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
