/*
 * Maps one row of the ChequeAEmitir table for LINQ to SQL. Apart from the generated Id and the
 * TimeStamp version column, IdContaCorrente, Data and Valor are non-nullable. They always carry a
 * value and start at 0, DateTime.MinValue and 0 on a new instance. IdClienteFornecedor is nullable
 * and NomeDoFavorecido is free text. Setters call SendPropertyChanged only after storing a value
 * that differs.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ChequeAEmitir table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ChequeAEmitir")]
    public class ChequeAEmitirEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger; only the mapped properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Required id: being a plain int, an unset value is 0 rather than NULL.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idContaCorrente;
        /// <summary>
        /// Non-nullable date: a new instance holds DateTime.MinValue until a date is assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idClienteFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoFavorecido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns Id on insert and LINQ to SQL writes it back after the submit.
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
        /// Version column used by LINQ to SQL to detect that the row changed since it was read.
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
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime != compares ticks only and ignores Kind. The same tick count stamped
                // Local instead of Utc counts as equal, so the new Kind is not stored and nothing
                // is notified.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdClienteFornecedor
        {
            get
            {
                return this._idClienteFornecedor;
            }
            set
            {
                // IdClienteFornecedor and NomeDoFavorecido are separate columns; nothing here
                // keeps them consistent with each other.
                if (this._idClienteFornecedor != value)
                {
                    this._idClienteFornecedor = value;
                    this.SendPropertyChanged("IdClienteFornecedor");
                }
            }
        }

        [Column]
        public string NomeDoFavorecido
        {
            get
            {
                return this._nomeDoFavorecido;
            }
            set
            {
                if (this._nomeDoFavorecido != value)
                {
                    this._nomeDoFavorecido = value;
                    this.SendPropertyChanged("NomeDoFavorecido");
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
                // Numeric decimal comparison: 100.0 to 100.00 is no change and keeps the old
                // scale, while 100 to 100.01 is stored and notified.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
