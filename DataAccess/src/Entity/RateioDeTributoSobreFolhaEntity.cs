/*
 * Holds one row of the RateioDeTributoSobreFolha table as a LINQ to SQL entity. It stores the ids
 * of a TributoSobreFolha, one of its items and a CentroDeCustos, plus a decimal Valor. Setters
 * assign the backing field and call the inherited SendPropertyChanged with the property name only
 * on a real change. Id is generated by the database, and TimeStamp is the version column. Nothing
 * here sums or checks rows sharing an IdTributoSobreFolha; each row stores its Valor as assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RateioDeTributoSobreFolha table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RateioDeTributoSobreFolha")]
    public class RateioDeTributoSobreFolhaEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// All three links are non-nullable ints, so an unset link reads 0 rather than null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idTributoSobreFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeTributoSobreFolha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCentroDeCustos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// This overrides the BasicEntity key; the value is generated on insert and written back by
        /// LINQ to SQL.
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
        /// This is the version column. object.Equals on arrays compares references, so a fresh
        /// array with the same bytes counts as a change.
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
        public int IdTributoSobreFolha
        {
            get
            {
                return this._idTributoSobreFolha;
            }
            set
            {
                if (this._idTributoSobreFolha != value)
                {
                    this._idTributoSobreFolha = value;
                    this.SendPropertyChanged("IdTributoSobreFolha");
                }
            }
        }

        [Column]
        public int IdItemDeTributoSobreFolha
        {
            get
            {
                return this._idItemDeTributoSobreFolha;
            }
            set
            {
                if (this._idItemDeTributoSobreFolha != value)
                {
                    this._idItemDeTributoSobreFolha = value;
                    this.SendPropertyChanged("IdItemDeTributoSobreFolha");
                }
            }
        }

        [Column]
        public int IdCentroDeCustos
        {
            get
            {
                return this._idCentroDeCustos;
            }
            set
            {
                // Only a different id writes the field and raises the change.
                if (this._idCentroDeCustos != value)
                {
                    this._idCentroDeCustos = value;
                    this.SendPropertyChanged("IdCentroDeCustos");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale, so replacing 100 with 100.00 raises nothing and keeps
        /// the stored 100.
        /// </summary>
        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
