/*
 * Holds one equivalence row for LINQ to SQL: four string columns beside the database-generated key
 * and the row-version stamp, with each property mapped to the column of its name and backed by a
 * private field. Each setter stores the value and passes the property name to SendPropertyChanged
 * only when the value differs from the field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Equivalencia table: the value that replaces an imported value of a variable within a domain. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Equivalencia")]
    public class EquivalenciaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dominio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _variavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _valorOriginal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _valorEquivalente;

        /// <summary>
        /// The database generates this key; the value read back after insert replaces the default
        /// 0.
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
                // Arrays are compared by reference here, so assigning a copy of the current stamp
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Dominio
        {
            get
            {
                return this._dominio;
            }
            set
            {
                // String != compares contents ordinally and case-sensitively, so changing only the
                // letter case raises a change, and null and an empty string also count as
                // different.
                if (this._dominio != value)
                {
                    this._dominio = value;
                    this.SendPropertyChanged("Dominio");
                }
            }
        }

        [Column]
        public string Variavel
        {
            get
            {
                return this._variavel;
            }
            set
            {
                if (this._variavel != value)
                {
                    this._variavel = value;
                    this.SendPropertyChanged("Variavel");
                }
            }
        }

        /// <summary>
        /// Each string setter accepts any value, null included, and looks at no other column before
        /// storing.
        /// </summary>
        [Column]
        public string ValorOriginal
        {
            get
            {
                return this._valorOriginal;
            }
            set
            {
                if (this._valorOriginal != value)
                {
                    this._valorOriginal = value;
                    this.SendPropertyChanged("ValorOriginal");
                }
            }
        }

        [Column]
        public string ValorEquivalente
        {
            get
            {
                return this._valorEquivalente;
            }
            set
            {
                // Stored as given, with no trimming and no comparison against ValorOriginal;
                // assigning the same text again raises nothing.
                if (this._valorEquivalente != value)
                {
                    this._valorEquivalente = value;
                    this.SendPropertyChanged("ValorEquivalente");
                }
            }
        }
    }
}
