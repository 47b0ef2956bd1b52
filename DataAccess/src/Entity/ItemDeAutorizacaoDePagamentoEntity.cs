/*
 * Maps one ItemDeAutorizacaoDePagamento row for LINQ to SQL. It holds a database-generated Id, a
 * TimeStamp row version, the int keys IdAutorizacao and IdContaAPagar, and the decimal
 * ValorAutorizado. Each setter stores the new value, then calls SendPropertyChanged with the
 * property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeAutorizacaoDePagamento table: one payable of the authorization IdAutorizacao and the value authorized for it. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeAutorizacaoDePagamento")]
    public class ItemDeAutorizacaoDePagamentoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAutorizacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaAPagar;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAutorizado;

        /// <summary>
        /// Database-generated on insert; a new instance holds 0 until the submit writes the key
        /// back.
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
        /// LINQ to SQL uses this as the concurrency version: an update or delete fails if the
        /// stored row's version differs from this one.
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
                // object.Equals on arrays compares references, not contents.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdAutorizacao
        {
            get
            {
                return this._idAutorizacao;
            }
            set
            {
                if (this._idAutorizacao != value)
                {
                    this._idAutorizacao = value;
                    this.SendPropertyChanged("IdAutorizacao");
                }
            }
        }

        /// <summary>
        /// Only the key is stored; this class does not load the payable or compare ValorAutorizado
        /// with any amount on it.
        /// </summary>
        [Column]
        public int IdContaAPagar
        {
            get
            {
                return this._idContaAPagar;
            }
            set
            {
                if (this._idContaAPagar != value)
                {
                    this._idContaAPagar = value;
                    this.SendPropertyChanged("IdContaAPagar");
                }
            }
        }

        /// <summary>
        /// No sign or upper-bound check is made: a negative or zero amount is stored like any other
        /// and triggers the same call.
        /// </summary>
        [Column]
        public decimal ValorAutorizado
        {
            get
            {
                return this._valorAutorizado;
            }
            set
            {
                if (this._valorAutorizado != value)
                {
                    this._valorAutorizado = value;
                    this.SendPropertyChanged("ValorAutorizado");
                }
            }
        }
    }
}
