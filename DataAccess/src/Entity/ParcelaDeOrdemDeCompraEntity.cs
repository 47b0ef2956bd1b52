/*
 * Holds one ParcelaDeOrdemDeCompra row for LINQ to SQL. The mapping attributes tie each property
 * to a column of the same name. Rows read from the database and edits made by code both pass
 * through the setters, which store the value and then hand the property name to
 * SendPropertyChanged from BasicEntity. The database fills Id and TimeStamp, which override
 * members of BasicEntity, while IdOrdem, Numero, DataVencimento, MesDeReferencia and Valor are
 * ordinary columns. IdOrdem is a bare integer with no association mapped, so the linked row is
 * never loaded through this class.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParcelaDeOrdemDeCompra table: the instalments a purchase order is paid in. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParcelaDeOrdemDeCompra")]
    public class ParcelaDeOrdemDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows, so an inspected instance shows only the
        /// mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataVencimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _mesDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns the key on insert and LINQ to SQL reads it back, replacing the 0
        /// that a new instance starts with.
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
        /// LINQ to SQL adds this version column's current value to the update and delete conditions
        /// and refreshes it after each submit. object.Equals on arrays compares references, so a
        /// new array with identical bytes still counts as changed, while null over null does not.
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
        public int IdOrdem
        {
            get
            {
                return this._idOrdem;
            }
            set
            {
                if (this._idOrdem != value)
                {
                    this._idOrdem = value;
                    this.SendPropertyChanged("IdOrdem");
                }
            }
        }

        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        /// <summary>
        /// DateTime != looks only at ticks, so a value that differs just in Kind compares equal and
        /// the stored Kind is kept.
        /// </summary>
        [Column]
        public System.DateTime DataVencimento
        {
            get
            {
                return this._dataVencimento;
            }
            set
            {
                if (this._dataVencimento != value)
                {
                    this._dataVencimento = value;
                    this.SendPropertyChanged("DataVencimento");
                }
            }
        }

        /// <summary>
        /// Lifted comparison means null over null raises nothing, while going from a date to null,
        /// or back, raises the change once.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> MesDeReferencia
        {
            get
            {
                return this._mesDeReferencia;
            }
            set
            {
                if (this._mesDeReferencia != value)
                {
                    this._mesDeReferencia = value;
                    this.SendPropertyChanged("MesDeReferencia");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so setting 10.00m while 10.0m is held compares equal:
        /// the field keeps 10.0m and no change is raised.
        /// </summary>
        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
