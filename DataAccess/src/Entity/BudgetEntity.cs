/*
 * Holds one row of the Budget table for LINQ to SQL. Each mapped property keeps its value in a
 * private field and, after storing a new value, calls SendPropertyChanged (inherited from
 * BasicEntity) with its own name. Id and TimeStamp override BasicEntity members and carry the key
 * and row-version mappings. Numero, Versao, Titulo and IdAnoAgricola are plain columns named after
 * their properties.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Budget table: one numbered version of a budget of an agricultural year. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Budget")]
    public class BudgetEntity : BasicEntity
    {
        /// <summary>
        /// The backing fields are hidden from debugger variable windows, so only the mapped
        /// properties show there. Within this class, only the setters below write the fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _versao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _titulo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;

        /// <summary>
        /// LINQ to SQL lets the database generate this key on insert and reads it back afterwards,
        /// so a new entity holds 0 here until it is submitted.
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
        /// object.Equals compares arrays by reference: a fresh array with identical bytes counts as
        /// different and raises the change, while replacing null with null does not. LINQ to SQL
        /// uses this version column to detect concurrent edits on update.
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

        [Column]
        public int Versao
        {
            get
            {
                return this._versao;
            }
            set
            {
                if (this._versao != value)
                {
                    this._versao = value;
                    this.SendPropertyChanged("Versao");
                }
            }
        }

        [Column]
        public string Titulo
        {
            get
            {
                return this._titulo;
            }
            set
            {
                if (this._titulo != value)
                {
                    this._titulo = value;
                    this.SendPropertyChanged("Titulo");
                }
            }
        }

        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }
    }
}
