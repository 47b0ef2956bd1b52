/*
 * Maps one VersaoDeOrcamentoAgricola row for LINQ to SQL: a database-generated key, a row version,
 * an agricultural year id and an int Safra. Each setter compares the new value with its hidden
 * field before storing it and calling SendPropertyChanged with the property's name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the VersaoDeOrcamentoAgricola table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "VersaoDeOrcamentoAgricola")]
    public class VersaoDeOrcamentoAgricolaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _safra;

        /// <summary>
        /// The database fills the key on insert and LINQ to SQL copies it back, so an entity
        /// carries 0 until it is submitted.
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
                // Arrays are compared by reference here, so a fresh array with equal bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// A plain int with no check that the year exists, so if it is never set the default 0 is
        /// written as is.
        /// </summary>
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

        /// <summary>
        /// Compared by value, so assigning the number already held writes nothing and calls
        /// nothing.
        /// </summary>
        [Column]
        public int Safra
        {
            get
            {
                return this._safra;
            }
            set
            {
                if (this._safra != value)
                {
                    this._safra = value;
                    this.SendPropertyChanged("Safra");
                }
            }
        }
    }
}
