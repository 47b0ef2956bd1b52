/*
 * Represents one Beneficiamento row for LINQ to SQL: a database-generated key, a row-version
 * column and six data columns covering the date, the storage place, the raw material and its
 * optional lot, and a quantity and a value. Every property stores into a private field and, on a
 * real change only, passes its own name to the inherited SendPropertyChanged. Id and TimeStamp
 * override BasicEntity members, so base-type code reads the key and row version here. The entity
 * holds values only and derives none of them from another.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the Beneficiamento table: a processing run that turns a quantity of one raw material, taken from a storage place, into products.
    /// </summary>
    [Table(Name = "Beneficiamento")]
    public class BeneficiamentoEntity : BasicEntity
    {
        /// <summary>
        /// Non-nullable backing fields start at their type defaults, 0 for the ints and decimals
        /// and DateTime.MinValue for _data, until a setter or a load fills them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _data;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagemDaMateriaPrima;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMateriaPrima;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLoteDeMateriaPrima;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDeMateriaPrima;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaMateriaPrima;

        /// <summary>
        /// The database assigns this key on insert and LINQ to SQL writes it back after
        /// SubmitChanges; before that a new entity reports 0.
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
        /// The row-version column LINQ to SQL uses for optimistic concurrency; an update whose
        /// stored version no longer matches the row fails with a change conflict.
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
                // Compares array references, so a new array holding the same bytes still counts as
                // a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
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
                // DateTime != compares ticks only; an entity whose Data is never set keeps
                // DateTime.MinValue and would write that.
                if (this._data != value)
                {
                    this._data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        /// <summary>
        /// The storage place and IdMateriaPrima are required ints that read 0 when never set, while
        /// IdLoteDeMateriaPrima below is nullable so a run can name no lot.
        /// </summary>
        [Column]
        public int IdLocalDeArmazenagemDaMateriaPrima
        {
            get
            {
                return this._idLocalDeArmazenagemDaMateriaPrima;
            }
            set
            {
                if (this._idLocalDeArmazenagemDaMateriaPrima != value)
                {
                    this._idLocalDeArmazenagemDaMateriaPrima = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagemDaMateriaPrima");
                }
            }
        }

        [Column]
        public int IdMateriaPrima
        {
            get
            {
                return this._idMateriaPrima;
            }
            set
            {
                if (this._idMateriaPrima != value)
                {
                    this._idMateriaPrima = value;
                    this.SendPropertyChanged("IdMateriaPrima");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLoteDeMateriaPrima
        {
            get
            {
                return this._idLoteDeMateriaPrima;
            }
            set
            {
                // Nullable comparison: null against 0 counts as different, so clearing a lot id of
                // 0 to null is sent as a change.
                if (this._idLoteDeMateriaPrima != value)
                {
                    this._idLoteDeMateriaPrima = value;
                    this.SendPropertyChanged("IdLoteDeMateriaPrima");
                }
            }
        }

        [Column]
        public decimal QuantidadeDeMateriaPrima
        {
            get
            {
                return this._quantidadeDeMateriaPrima;
            }
            set
            {
                // Decimal equality ignores trailing zeros: 2.50m over 2.5m is equal and leaves the
                // old value in place.
                if (this._quantidadeDeMateriaPrima != value)
                {
                    this._quantidadeDeMateriaPrima = value;
                    this.SendPropertyChanged("QuantidadeDeMateriaPrima");
                }
            }
        }

        /// <summary>
        /// Stored as given; the entity does not relate ValorDaMateriaPrima to
        /// QuantidadeDeMateriaPrima, so a unit price has to be worked out by whoever reads both.
        /// </summary>
        [Column]
        public decimal ValorDaMateriaPrima
        {
            get
            {
                return this._valorDaMateriaPrima;
            }
            set
            {
                if (this._valorDaMateriaPrima != value)
                {
                    this._valorDaMateriaPrima = value;
                    this.SendPropertyChanged("ValorDaMateriaPrima");
                }
            }
        }
    }
}
