/*
 * Maps one BoletimDeVersao row for LINQ to SQL: a generated key, a row version, a version string
 * and a date, each behind a setter that calls the inherited SendPropertyChanged only when the
 * value actually changes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the BoletimDeVersao table: the bulletin of what a version of the system brought.
    /// </summary>
    [Table(Name = "BoletimDeVersao")]
    public class BoletimDeVersaoEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _versao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;

        /// <summary>
        /// The key is filled by the database on insert and copied back after SubmitChanges, so it
        /// reads 0 before that.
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
                // A byte array compared by reference, so an equal-content new array still counts
                // as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string Versao
        {
            get
            {
                return this._versao;
            }
            set
            {
                // For strings object.Equals compares contents, as != does in the other setters;
                // "2.1" over "2.1" sends nothing, while null over "" sends a change.
                if (!object.Equals(this._versao, value))
                {
                    this._versao = value;
                    this.SendPropertyChanged("Versao");
                }
            }
        }

        [Column]
        public System.DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                // Compared by ticks; a Data never assigned stays DateTime.MinValue.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }
    }
}
