/*
 * Holds one purchase delivery row for LINQ to SQL. The Table and Column attributes map the class
 * and each public property to the table and column of the same name, and each property reads and
 * writes its own private field. Every setter compares the incoming value with its field and, only
 * on a difference, stores it and passes the property name to SendPropertyChanged from BasicEntity.
 * Id and TimeStamp override BasicEntity members and carry the key and row-version mapping; the
 * other properties are plain columns.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the EntregaDeCompra table: a delivery against a purchase order item, made by an inbound note's item (Origem 1) or a freight bill (Origem 2). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "EntregaDeCompra")]
    public class EntregaDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// Hides the field from debugger windows so only the mapped properties show there; every
        /// backing field below has the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _mesDeReferencia;

        /// <summary>
        /// IsDbGenerated leaves this value to the database on insert, so a new object holds the
        /// default 0 until LINQ to SQL reads the generated key back after submit.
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
        /// IsVersion makes LINQ to SQL use this column as the row version for optimistic
        /// concurrency checks when it updates or deletes the row.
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
                // object.Equals on two byte arrays compares references, so assigning a new array
                // with the same bytes still counts as a change and is raised.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdItemDeOrdemDeCompra
        {
            get
            {
                return this._idItemDeOrdemDeCompra;
            }
            set
            {
                if (this._idItemDeOrdemDeCompra != value)
                {
                    this._idItemDeOrdemDeCompra = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompra");
                }
            }
        }

        /// <summary>
        /// None of the Column attributes names a Storage field, so LINQ to SQL fills a loaded row
        /// through these setters, and each value that differs from the field's default goes through
        /// SendPropertyChanged at load time as well.
        /// </summary>
        [Column]
        public int Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        /// <summary>
        /// The setter accepts any int, and nothing in this class ties the value to what Origem
        /// holds.
        /// </summary>
        [Column]
        public int IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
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
                // Decimal equality ignores scale: with 1.0 stored, assigning 1.00 compares equal,
                // so the field keeps 1.0 and no change is raised.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal PrecoUnitario
        {
            get
            {
                return this._precoUnitario;
            }
            set
            {
                if (this._precoUnitario != value)
                {
                    this._precoUnitario = value;
                    this.SendPropertyChanged("PrecoUnitario");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> MesDeReferencia
        {
            get
            {
                return this._mesDeReferencia;
            }
            set
            {
                // Lifted nullable comparison: null to null is no change, while null to a date or a
                // date to null is a change.
                if (this._mesDeReferencia != value)
                {
                    this._mesDeReferencia = value;
                    this.SendPropertyChanged("MesDeReferencia");
                }
            }
        }
    }
}
