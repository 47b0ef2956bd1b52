/*
 * Keeps one scheduled entry of a sale contract: the contract id, a date, an integer quantity and
 * an estimated decimal value, plus the database-generated key and the row version. LINQ to SQL
 * materializes and persists it through the properties, each of which stores a new value and passes
 * its own name to SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParcelaDeContratoDeVendaDeGraos table (expected receipts of a grain sale contract). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParcelaDeContratoDeVendaDeGraos")]
    public class ParcelaDeContratoDeVendaDeGraosEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden in the debugger so only the mapped properties appear.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContratoDeVenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorEstimado;

        /// <summary>
        /// Id is left to the database on insert and filled in by LINQ to SQL afterwards; until then
        /// it is 0.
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
                // Reference comparison: every distinct byte[] counts as a change, whatever its
                // contents.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This is a bare int with no association, so the entity gives no navigation to the
        /// contract and does not check that it exists.
        /// </summary>
        [Column]
        public int IdContratoDeVenda
        {
            get
            {
                return this._idContratoDeVenda;
            }
            set
            {
                if (this._idContratoDeVenda != value)
                {
                    this._idContratoDeVenda = value;
                    this.SendPropertyChanged("IdContratoDeVenda");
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
                // The full DateTime is compared, time of day included, so moving from 10:00 to
                // 10:01 on the same day counts as a change.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public int Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Quantidade is an int, so it holds no fractional amount, and this setter does not
                // reject negative values.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal ValorEstimado
        {
            get
            {
                return this._valorEstimado;
            }
            set
            {
                // The value is not derived from Quantidade: changing the quantity leaves
                // ValorEstimado as it was.
                if (this._valorEstimado != value)
                {
                    this._valorEstimado = value;
                    this.SendPropertyChanged("ValorEstimado");
                }
            }
        }
    }
}
