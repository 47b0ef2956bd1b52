/*
 * Maps one row joining two integer identifiers, IdMDFe and IdCondutor, as an object for LINQ to
 * SQL, alongside the key and row version it shares with BasicEntity. Each setter stores a value
 * and announces it through SendPropertyChanged only when it differs from the held one, so
 * assigning the same number again is silent.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the CondutorDeMDFe table (drivers of a cargo manifest). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "CondutorDeMDFe")]
    public class CondutorDeMDFeEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMDFe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCondutor;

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
        /// LINQ to SQL fills this after each insert and update, and checks it in the WHERE clause
        /// of the next update or delete.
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
        public int IdMDFe
        {
            get
            {
                return this._idMDFe;
            }
            set
            {
                // Assigning 0 to a new object does nothing, because the field already starts at 0;
                // the first notification comes from the first non-zero value.
                if (this._idMDFe != value)
                {
                    this._idMDFe = value;
                    this.SendPropertyChanged("IdMDFe");
                }
            }
        }

        [Column]
        public int IdCondutor
        {
            get
            {
                return this._idCondutor;
            }
            set
            {
                if (this._idCondutor != value)
                {
                    this._idCondutor = value;
                    this.SendPropertyChanged("IdCondutor");
                }
            }
        }
    }
}
