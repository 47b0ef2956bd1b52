/*
 * Holds one row of the QuebraTecnica table as a LINQ to SQL entity. It stores a date, the stock
 * item, storage place and optional lot the row applies to, a percentage and a quantity. Setters
 * store the value and call the inherited SendPropertyChanged with the property's name only when it
 * differs from the backing field. Id is database-generated and TimeStamp is the version column,
 * and both override BasicEntity members. Percentagem and Quantidade are stored side by side, and
 * neither is computed from the other here.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the QuebraTecnica table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "QuebraTecnica")]
    public class QuebraTecnicaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// This field defaults to DateTime.MinValue when never set.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

        /// <summary>
        /// This is a database-generated key, and it stays 0 until the insert is submitted.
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
        /// LINQ to SQL checks this version column on update and delete and refreshes it after
        /// submit.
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
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime != compares ticks only. Replacing a value with the same instant under a
                // different Kind therefore raises no change and keeps the old Kind.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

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
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        /// <summary>
        /// This lot link is nullable, and null and 0 differ, so moving from no lot to lot 0 raises
        /// the change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        /// <summary>
        /// Percentagem is stored as given, with no scaling or range check here, so both 5 and 0.05
        /// are accepted as they are.
        /// </summary>
        [Column]
        public decimal Percentagem
        {
            get
            {
                return this._percentagem;
            }
            set
            {
                if (this._percentagem != value)
                {
                    this._percentagem = value;
                    this.SendPropertyChanged("Percentagem");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Assigning an equal decimal, even with a different scale such as 10 over 10.00,
                // is a no-op.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
