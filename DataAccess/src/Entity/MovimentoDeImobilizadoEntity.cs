/*
 * Maps the MovimentoDeImobilizado table for LINQ to SQL with a generated key, a row version, three
 * required integer ids, an optional integer id, an optional date, a required date and a decimal
 * amount. Each column is named after its property. Every setter compares with the type's
 * inequality operator and calls SendPropertyChanged only when that operator reports a difference.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the MovimentoDeImobilizado table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "MovimentoDeImobilizado")]
    public class MovimentoDeImobilizadoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger, so only the mapped properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTipo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        /// <summary>
        /// Nullable&lt;int&gt;, unlike the three int ids above, so this column can hold null. Those
        /// int ids fall back to 0 when unset.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAnoAgricola;
        /// <summary>
        /// Nullable&lt;DateTime&gt;: the reference date may be absent, whereas _dataDoMovimento
        /// always holds a value (DateTime.MinValue when never set).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDoMovimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// Filled by the database on insert and used by LINQ to SQL to identify the row afterwards.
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
        /// Version column that LINQ to SQL checks on update and delete; a mismatch with the stored
        /// row makes the submit fail.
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
                // Compares array references, not bytes.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItem
        {
            get
            {
                return this._idItem;
            }
            set
            {
                if (this._idItem != value)
                {
                    this._idItem = value;
                    this.SendPropertyChanged("IdItem");
                }
            }
        }

        [Column]
        public int IdTipo
        {
            get
            {
                return this._idTipo;
            }
            set
            {
                if (this._idTipo != value)
                {
                    this._idTipo = value;
                    this.SendPropertyChanged("IdTipo");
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

        [Column]
        public System.Nullable<int> IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                // Lifted comparison: null to null is equal, null to a value is a change.
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                // The lifted DateTime comparison treats two nulls as equal and compares ticks
                // otherwise, ignoring Kind. A value differing from the stored one only in Kind is
                // therefore discarded.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public System.DateTime DataDoMovimento
        {
            get
            {
                return this._dataDoMovimento;
            }
            set
            {
                // Tick comparison only: a DateTime equal in ticks but with a different Kind is not
                // stored.
                if (this._dataDoMovimento != value)
                {
                    this._dataDoMovimento = value;
                    this.SendPropertyChanged("DataDoMovimento");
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
                // Numeric comparison that ignores scale: 5.00m over 5.0m counts as equal and keeps
                // 5.0m.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
