/*
 * Holds one ElementoDeInterface row as a LINQ to SQL entity whose Id and TimeStamp override
 * members of BasicEntity. Each mapped property keeps its value in a private field and, when a
 * different value is assigned, calls SendPropertyChanged with its own name, so a listener gets one
 * call per real change. No Column names a Storage field, so LINQ to SQL reads and writes every
 * column through these public accessors.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ElementoDeInterface table: a screen, menu or action that profiles are granted. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ElementoDeInterface")]
    public class ElementoDeInterfaceEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows so only the properties show there; each
        /// one pairs with the property of the same name below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idElementoPai;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _disponivel;

        /// <summary>
        /// The database assigns the key on insert, and LINQ to SQL then writes the generated value
        /// back through this setter.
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
                // object.Equals on two arrays compares references, so a new array with the same
                // bytes counts as a change, while the same array edited in place does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdElementoPai
        {
            get
            {
                return this._idElementoPai;
            }
            set
            {
                // The comparison is lifted over null: null against 5 is a change, but null
                // assigned over null raises nothing.
                if (this._idElementoPai != value)
                {
                    this._idElementoPai = value;
                    this.SendPropertyChanged("IdElementoPai");
                }
            }
        }

        [Column]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // String inequality is ordinal and case-sensitive: "Menu" over "menu" is a change,
                // and so is null over an empty string.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public bool Disponivel
        {
            get
            {
                return this._disponivel;
            }
            set
            {
                // A bool field starts as false, so assigning false to a new instance raises
                // nothing.
                if (this._disponivel != value)
                {
                    this._disponivel = value;
                    this.SendPropertyChanged("Disponivel");
                }
            }
        }
    }
}
