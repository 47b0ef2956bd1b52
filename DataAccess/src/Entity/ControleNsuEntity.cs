/*
 * Maps a ControleNsu row through LINQ to SQL attributes, pairing a CnpjCpfDestinatario with the
 * UltimoNsu stored for it. Each setter writes its private field and then calls BasicEntity's
 * SendPropertyChanged with the property name as a string literal, so renaming a property leaves
 * that string stale. Id comes from the database and TimeStamp is the row version.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ControleNsu table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ControleNsu")]
    public class ControleNsuEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger variable windows, so the debugger shows the
        /// public properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cnpjCpfDestinatario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ultimoNsu;

        /// <summary>
        /// IsDbGenerated keeps this column out of the INSERT; LINQ to SQL reads the generated key
        /// back after SubmitChanges and sets it through this setter.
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
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public string CnpjCpfDestinatario
        {
            get
            {
                return this._cnpjCpfDestinatario;
            }
            set
            {
                if (this._cnpjCpfDestinatario != value)
                {
                    this._cnpjCpfDestinatario = value;
                    this.SendPropertyChanged("CnpjCpfDestinatario");
                }
            }
        }

        [Column]
        public string UltimoNsu
        {
            get
            {
                return this._ultimoNsu;
            }
            set
            {
                // UltimoNsu is text, so this is an ordinal string comparison: "000123" and "123"
                // count as different values and both raise a change.
                if (this._ultimoNsu != value)
                {
                    this._ultimoNsu = value;
                    this.SendPropertyChanged("UltimoNsu");
                }
            }
        }
    }
}
