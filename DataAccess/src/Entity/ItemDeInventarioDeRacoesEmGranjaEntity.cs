/*
 * Maps one row tying IdInventario and IdItemDeEstoque to the decimal amounts Consumo and Valor for
 * reading and writing through LINQ to SQL. Id and TimeStamp override members of BasicEntity and
 * are filled by the database. Callers set the other four columns. Each setter checks for equality
 * before calling SendPropertyChanged with the property's name, so only real changes reach it.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeInventarioDeRacoesEmGranja table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeInventarioDeRacoesEmGranja")]
    public class ItemDeInventarioDeRacoesEmGranjaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger views, leaving only the mapped properties
        /// visible when an entity is inspected.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idInventario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The key is generated by the database on insert, so a new row gets its Id from the
        /// database rather than from the caller.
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
        /// This version column is what LINQ to SQL uses to spot concurrent updates. Because arrays
        /// are compared by reference here, assigning a copy with identical bytes still raises the
        /// change.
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
        /// Both Id columns hold plain integers, with no association mapped in this class, so the
        /// related rows are looked up separately.
        /// </summary>
        [Column]
        public int IdInventario
        {
            get
            {
                return this._idInventario;
            }
            set
            {
                if (this._idInventario != value)
                {
                    this._idInventario = value;
                    this.SendPropertyChanged("IdInventario");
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
        public decimal Consumo
        {
            get
            {
                return this._consumo;
            }
            set
            {
                // Decimal equality compares numeric value only. Assigning 1.00m over 1.0m
                // therefore raises nothing and keeps the old scale of 1.0m.
                if (this._consumo != value)
                {
                    this._consumo = value;
                    this.SendPropertyChanged("Consumo");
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
                // The same value comparison applies to Valor: 2.50m over 2.5m is treated as
                // unchanged and triggers no notification.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
