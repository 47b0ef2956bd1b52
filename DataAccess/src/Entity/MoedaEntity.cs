/*
 * Maps the Moeda table for LINQ to SQL with a generated key, a row version and two string columns,
 * Nome and Simbolo, each named after its property. Every setter compares the new value with its
 * backing field before storing it and calling SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Moeda table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "Moeda")]
    public class MoedaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _simbolo;

        /// <summary>
        /// The database supplies this key on insert. Until then a new instance holds the int
        /// default 0.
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
                // Reference comparison on byte arrays: equal contents in a different array still
                // count as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        [Column]
        public string Simbolo
        {
            get
            {
                return this._simbolo;
            }
            set
            {
                // Ordinal string comparison, so values that differ only in case count as a change,
                // and so does null against "".
                if (this._simbolo != value)
                {
                    this._simbolo = value;
                    this.SendPropertyChanged("Simbolo");
                }
            }
        }
    }
}
