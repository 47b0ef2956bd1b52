/*
 * Holds one row of the DestinoDeBateladaDeRacao table for LINQ to SQL. The two int columns link an
 * IdBatelada to an IdItemDePedido, and Quantidade carries a decimal amount. Each mapped property
 * reads a hidden backing field. A set that changes the value writes the field first and then calls
 * SendPropertyChanged with the property's own name, so a handler that reads the property back sees
 * the new value.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the DestinoDeBateladaDeRacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "DestinoDeBateladaDeRacao")]
    public class DestinoDeBateladaDeRacaoEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so inspecting an instance
        /// shows only the mapped properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDePedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;

        /// <summary>
        /// The database assigns Id on insert and LINQ to SQL writes it back, so a new, unsaved
        /// entity still reports the int default of 0.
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
        /// LINQ to SQL uses this version column for optimistic concurrency. object.Equals compares
        /// arrays by reference, so a new array holding the same bytes still counts as a change.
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
        /// Column gives no Name, so LINQ to SQL maps this property to a column with the same name.
        /// The same holds for every other column here.
        /// </summary>
        [Column]
        public int IdBatelada
        {
            get
            {
                return this._idBatelada;
            }
            set
            {
                if (this._idBatelada != value)
                {
                    this._idBatelada = value;
                    this.SendPropertyChanged("IdBatelada");
                }
            }
        }

        [Column]
        public int IdItemDePedido
        {
            get
            {
                return this._idItemDePedido;
            }
            set
            {
                if (this._idItemDePedido != value)
                {
                    this._idItemDePedido = value;
                    this.SendPropertyChanged("IdItemDePedido");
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
                // Decimal comparison ignores scale: setting 5.00m when 5.0m is stored raises
                // nothing, and the field keeps 5.0m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
