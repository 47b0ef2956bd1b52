/*
 * Gives LINQ to SQL a typed row of the TransferenciaDeEstoque table: a reference date, origin and
 * destination location ids, an IdItemDeEstoque, an optional IdLote, a decimal Quantidade and a
 * NumeroDocumento, plus a generated key and version stamp that override inherited members. Each
 * property only stores its own value and calls SendPropertyChanged with its name; the class moves
 * no stock itself and derives nothing from the quantity or the locations.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TransferenciaDeEstoque table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TransferenciaDeEstoque")]
    public class TransferenciaDeEstoqueEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger, so an inspected transfer lists only the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDocumento;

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
        /// The version column lets LINQ to SQL refuse to save this transfer over a row that someone
        /// else changed after it was read; a mismatched stamp makes SubmitChanges report a
        /// conflict.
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

        /// <summary>
        /// DateTime != compares ticks and ignores Kind, so the same tick count marked Utc and
        /// marked Local counts as equal, and any time of day is kept rather than cut to a date.
        /// </summary>
        [Column]
        public System.DateTime DataReferencia
        {
            get
            {
                return this._dataReferencia;
            }
            set
            {
                if (this._dataReferencia != value)
                {
                    this._dataReferencia = value;
                    this.SendPropertyChanged("DataReferencia");
                }
            }
        }

        /// <summary>
        /// Origin and destination are independent ints that default to 0, and the setters accept
        /// any value, including the same id for both.
        /// </summary>
        [Column]
        public int IdLocalDeOrigem
        {
            get
            {
                return this._idLocalDeOrigem;
            }
            set
            {
                if (this._idLocalDeOrigem != value)
                {
                    this._idLocalDeOrigem = value;
                    this.SendPropertyChanged("IdLocalDeOrigem");
                }
            }
        }

        [Column]
        public int IdLocalDeDestino
        {
            get
            {
                return this._idLocalDeDestino;
            }
            set
            {
                if (this._idLocalDeDestino != value)
                {
                    this._idLocalDeDestino = value;
                    this.SendPropertyChanged("IdLocalDeDestino");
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

        /// <summary>
        /// Nullable, so the column may be NULL. Lifted != makes null to 0 a change and null to null
        /// no change.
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
        /// Decimal != compares value, not scale: setting 2.50m over 2.5m raises nothing and keeps
        /// 2.5m. No sign check is made, so a negative quantity is stored as given.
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
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string NumeroDocumento
        {
            get
            {
                return this._numeroDocumento;
            }
            set
            {
                // NumeroDocumento compares as an ordinal string, so "A1" and "a1" differ, and
                // assigning "" over null raises NumeroDocumento.
                if (this._numeroDocumento != value)
                {
                    this._numeroDocumento = value;
                    this.SendPropertyChanged("NumeroDocumento");
                }
            }
        }
    }
}
