/*
 * Maps one LoteDeEstoque row to a LINQ to SQL entity holding IdItemDeEstoque, a textual Numero and
 * an optional DataDeValidade. Id and TimeStamp override BasicEntity members and carry the
 * generated key and the row version used for concurrency checks. Each setter reports through the
 * inherited SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LoteDeEstoque table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LoteDeEstoque")]
    public class LoteDeEstoqueEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden in the debugger. Only the property setters report changes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeValidade;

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
                // Compares array references, so a new array with identical bytes still counts as
                // changed.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so every row names an item id, and a new instance holds 0 until it is
        /// assigned.
        /// </summary>
        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public string Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // Numero is a string, not an int, so ordinal comparison applies. Values differing
                // only in case or in leading zeros count as different.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeValidade
        {
            get
            {
                return this._dataDeValidade;
            }
            set
            {
                // Nullable date. Null means no DataDeValidade, and the lifted comparison reports
                // only real transitions, such as null to a date or one date to another.
                if (this._dataDeValidade != value)
                {
                    this._dataDeValidade = value;
                    this.SendPropertyChanged("DataDeValidade");
                }
            }
        }
    }
}
