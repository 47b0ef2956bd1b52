/*
 * Maps one row of the NFeDeCTe table for LINQ to SQL: a database-generated key, a row version, an
 * int link to a CTe row, an access key, an optional PinSuframa and an optional expected delivery
 * date. Each setter stores the value and calls SendPropertyChanged only when it differs from its
 * backing field.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the NFeDeCTe table (electronic invoices carried by a transport bill). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "NFeDeCTe")]
    public class NFeDeCTeEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCTe;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _chaveDeAcesso;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pinSuframa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataPrevistaDeEntrega;

        /// <summary>
        /// The database fills this key on insert, and LINQ to SQL assigns it back through this
        /// setter.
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
        /// LINQ to SQL compares this version on update and delete, and fails the submit with a
        /// change conflict when another writer has changed the row.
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
                // Arrays are compared by reference here, so a fresh copy with identical bytes
                // still raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// This int key has no association mapping and defaults to 0 until assigned.
        /// </summary>
        [Column]
        public int IdCTe
        {
            get
            {
                return this._idCTe;
            }
            set
            {
                if (this._idCTe != value)
                {
                    this._idCTe = value;
                    this.SendPropertyChanged("IdCTe");
                }
            }
        }

        /// <summary>
        /// The key is held as text, so leading zeros are kept. The comparison is ordinal and
        /// case-sensitive, and no length or digit check is made.
        /// </summary>
        [Column]
        public string ChaveDeAcesso
        {
            get
            {
                return this._chaveDeAcesso;
            }
            set
            {
                if (this._chaveDeAcesso != value)
                {
                    this._chaveDeAcesso = value;
                    this.SendPropertyChanged("ChaveDeAcesso");
                }
            }
        }

        [Column]
        public string PinSuframa
        {
            get
            {
                return this._pinSuframa;
            }
            set
            {
                if (this._pinSuframa != value)
                {
                    this._pinSuframa = value;
                    this.SendPropertyChanged("PinSuframa");
                }
            }
        }

        [Column]
        public System.Nullable<System.DateTime> DataPrevistaDeEntrega
        {
            get
            {
                return this._dataPrevistaDeEntrega;
            }
            set
            {
                // The comparison is lifted: null to null is equal, while null to a date is a
                // change.
                if (this._dataPrevistaDeEntrega != value)
                {
                    this._dataPrevistaDeEntrega = value;
                    this.SendPropertyChanged("DataPrevistaDeEntrega");
                }
            }
        }
    }
}
