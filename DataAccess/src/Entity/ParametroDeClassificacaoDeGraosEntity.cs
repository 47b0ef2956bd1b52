/*
 * Holds one ParametroDeClassificacaoDeGraos row: a variable referenced by integer id, a tolerance
 * and a discount. LINQ to SQL reads and writes these columns through the properties, because no
 * Storage field is named, so loading a row also runs the setters.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ParametroDeClassificacaoDeGraos table (discount per reading of a grading variable). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ParametroDeClassificacaoDeGraos")]
    public class ParametroDeClassificacaoDeGraosEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields in debugger windows, so each value
        /// appears once, under its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVariavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _tolerancia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _desconto;

        /// <summary>
        /// The database assigns the key on insert. A new instance holds 0 until LINQ to SQL writes
        /// the generated value back after submitting.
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
        /// LINQ to SQL treats this as the version column: it checks the value on update or delete
        /// to detect a concurrent change, and refreshes it after the write.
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
                // object.Equals compares arrays by reference, so a new array with identical bytes
                // counts as different, while null replaced by null does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdVariavel
        {
            get
            {
                return this._idVariavel;
            }
            set
            {
                if (this._idVariavel != value)
                {
                    this._idVariavel = value;
                    this.SendPropertyChanged("IdVariavel");
                }
            }
        }

        [Column]
        public decimal Tolerancia
        {
            get
            {
                return this._tolerancia;
            }
            set
            {
                // Decimal equality ignores scale: with 1.5m held, assigning 1.50m counts as equal,
                // so 1.5m stays and nothing is raised.
                if (this._tolerancia != value)
                {
                    this._tolerancia = value;
                    this.SendPropertyChanged("Tolerancia");
                }
            }
        }

        [Column]
        public decimal Desconto
        {
            get
            {
                return this._desconto;
            }
            set
            {
                // No range check is made, so a negative or very large discount is stored as given.
                if (this._desconto != value)
                {
                    this._desconto = value;
                    this.SendPropertyChanged("Desconto");
                }
            }
        }
    }
}
