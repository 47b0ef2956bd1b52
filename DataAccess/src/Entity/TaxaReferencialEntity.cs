/*
 * Gives LINQ to SQL a typed row of the TaxaReferencial table with a generated key, a version
 * stamp, a name and an IsAtiva flag, each property storing into its private field and calling the
 * inherited SendPropertyChanged with its own name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the TaxaReferencial table: a reference rate (whose values ValorDeTaxaReferencial holds
    /// by date) with its name and whether it is active. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "TaxaReferencial")]
    public class TaxaReferencialEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nome;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isAtiva;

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
        /// object.Equals compares the arrays by reference, so any new array raises TimeStamp, even
        /// one holding the same bytes.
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
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                // Nome uses ordinal string comparison, so null and an empty string differ, and
                // assigning "" over null raises Nome.
                if (this._nome != value)
                {
                    this._nome = value;
                    this.SendPropertyChanged("Nome");
                }
            }
        }

        /// <summary>
        /// A new instance starts with IsAtiva false, so assigning false to it raises nothing
        /// because the field already holds false.
        /// </summary>
        [Column]
        public bool IsAtiva
        {
            get
            {
                return this._isAtiva;
            }
            set
            {
                if (this._isAtiva != value)
                {
                    this._isAtiva = value;
                    this.SendPropertyChanged("IsAtiva");
                }
            }
        }
    }
}
