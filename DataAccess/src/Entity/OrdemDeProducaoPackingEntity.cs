/*
 * Maps one row of the OrdemDeProducaoPacking table for LINQ to SQL. The Table attribute names the
 * table, and each Column attribute, none of which gives a Name, binds its property to the column
 * of the same name. Each property keeps its value in a private field. When a different value is
 * assigned, the setter stores it first and then calls the inherited SendPropertyChanged with the
 * property's name, so a handler reading the property already sees the new value. Id and TimeStamp
 * override BasicEntity members, and of the reference ids only IdPackingHouse is a plain int.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeProducaoPacking table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeProducaoPacking")]
    public class OrdemDeProducaoPackingEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides these backing fields from debugger variable windows, so
        /// each value appears once, through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeLancamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLavouraDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idPackingHouse;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFichaTecnica1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFichaTecnica2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFichaTecnica3;

        /// <summary>
        /// IsDbGenerated means the database assigns the key on insert and LINQ to SQL writes it
        /// back here; a new entity reads 0 until then.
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
        /// IsVersion makes LINQ to SQL put this value in the WHERE clause of updates and deletes,
        /// so a row changed elsewhere since it was read raises a change conflict instead of being
        /// overwritten; the value is refreshed after each insert and update.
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
                // object.Equals on arrays compares references, not bytes: assigning a fresh array
                // with the same contents still counts as a change and raises the notification.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.DateTime DataDeLancamento
        {
            get
            {
                return this._dataDeLancamento;
            }
            set
            {
                // DateTime equality compares ticks only, so assigning the same instant with a
                // different Kind is not treated as a change and the old Kind is kept.
                if (this._dataDeLancamento != value)
                {
                    this._dataDeLancamento = value;
                    this.SendPropertyChanged("DataDeLancamento");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                // The lifted != on Nullable<int> treats two nulls as equal and null as different
                // from any number: null to null raises nothing, while null to 5 or 5 to null
                // raises a change.
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// Non-nullable, unlike the other ids here, so it cannot hold null and reads 0 on a new
        /// entity until assigned.
        /// </summary>
        [Column]
        public int IdPackingHouse
        {
            get
            {
                return this._idPackingHouse;
            }
            set
            {
                if (this._idPackingHouse != value)
                {
                    this._idPackingHouse = value;
                    this.SendPropertyChanged("IdPackingHouse");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFichaTecnica1
        {
            get
            {
                return this._idFichaTecnica1;
            }
            set
            {
                if (this._idFichaTecnica1 != value)
                {
                    this._idFichaTecnica1 = value;
                    this.SendPropertyChanged("IdFichaTecnica1");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFichaTecnica2
        {
            get
            {
                return this._idFichaTecnica2;
            }
            set
            {
                if (this._idFichaTecnica2 != value)
                {
                    this._idFichaTecnica2 = value;
                    this.SendPropertyChanged("IdFichaTecnica2");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFichaTecnica3
        {
            get
            {
                return this._idFichaTecnica3;
            }
            set
            {
                if (this._idFichaTecnica3 != value)
                {
                    this._idFichaTecnica3 = value;
                    this.SendPropertyChanged("IdFichaTecnica3");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLavouraDeOrigem
        {
            get
            {
                return this._idLavouraDeOrigem;
            }
            set
            {
                if (this._idLavouraDeOrigem != value)
                {
                    this._idLavouraDeOrigem = value;
                    this.SendPropertyChanged("IdLavouraDeOrigem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdProduto
        {
            get
            {
                return this._idProduto;
            }
            set
            {
                if (this._idProduto != value)
                {
                    this._idProduto = value;
                    this.SendPropertyChanged("IdProduto");
                }
            }
        }
    }
}
