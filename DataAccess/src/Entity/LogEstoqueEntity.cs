/*
 * Holds one LogEstoque row as a LINQ to SQL entity. IdLocal and IdItem are required ids, IdLote is
 * optional, Data is a required date, and DataRecalculo may be empty. A DataContext that loads a
 * row tracks changes made through these properties and writes them on SubmitChanges. The TimeStamp
 * column makes LINQ to SQL reject an update if the row changed after it was read.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the LogEstoque table: a stock movement's local, item, batch and date, kept until the average cost from that date on is recalculated. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "LogEstoque")]
    public class LogEstoqueEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger. Only the properties raise SendPropertyChanged, so assignments
        /// should go through them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataRecalculo;

        /// <summary>
        /// The database fills this key on insert, and LINQ to SQL copies it back after
        /// SubmitChanges. A new instance holds 0 until then.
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
                // Array reference comparison: a fresh array with the same bytes is still stored
                // and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdLocal
        {
            get
            {
                return this._idLocal;
            }
            set
            {
                if (this._idLocal != value)
                {
                    this._idLocal = value;
                    this.SendPropertyChanged("IdLocal");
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

        /// <summary>
        /// Nullable, so a row may carry no IdLote. Null-to-null assignments report nothing, and any
        /// switch between null and a value does.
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
        /// Non-nullable DateTime, so a new instance holds DateTime.MinValue until Data is assigned.
        /// </summary>
        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // DateTime inequality compares ticks only. Two values with equal ticks but a
                // different Kind count as equal and raise nothing.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataRecalculo
        {
            get
            {
                return this._dataRecalculo;
            }
            set
            {
                // Lifted comparison on DateTime?: setting a date where null was, or clearing it
                // back to null, is a change, while an equal date is not.
                if (this._dataRecalculo != value)
                {
                    this._dataRecalculo = value;
                    this.SendPropertyChanged("DataRecalculo");
                }
            }
        }
    }
}
