/*
 * Holds one row of the PalletDaProducaoPacking table as a LINQ to SQL entity, keyed by a
 * database-generated Id and guarded by the TimeStamp row version. Both reference ids, the pallet
 * number and the box count are non-nullable ints. A new entity therefore holds 0 in each until a
 * row is loaded or the values are set. Each setter writes its private field and then calls the
 * inherited SendPropertyChanged with the property name, but only when the value changes.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PalletDaProducaoPacking table: a pallet packed by a packing production order to one technical sheet, numbered within its packing house.
    /// </summary>
    [Table(Name = "PalletDaProducaoPacking")]
    public class PalletDaProducaoPackingEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdemDeProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFichaTecnica;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numero;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _caixas;

        /// <summary>
        /// A new entity reports 0 here until the database generates the key on insert.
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
                // Array identity decides here: a newly read version array with the same bytes
                // still raises the change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdOrdemDeProducao
        {
            get
            {
                return this._idOrdemDeProducao;
            }
            set
            {
                // The setter stores any int; whether the production order exists is left to the
                // database.
                if (this._idOrdemDeProducao != value)
                {
                    this._idOrdemDeProducao = value;
                    this.SendPropertyChanged("IdOrdemDeProducao");
                }
            }
        }

        [Column]
        public int IdFichaTecnica
        {
            get
            {
                return this._idFichaTecnica;
            }
            set
            {
                if (this._idFichaTecnica != value)
                {
                    this._idFichaTecnica = value;
                    this.SendPropertyChanged("IdFichaTecnica");
                }
            }
        }

        [Column]
        public int Numero
        {
            get
            {
                return this._numero;
            }
            set
            {
                // No uniqueness or sequence is enforced in this setter; numbering pallets is up to
                // the caller.
                if (this._numero != value)
                {
                    this._numero = value;
                    this.SendPropertyChanged("Numero");
                }
            }
        }

        [Column]
        public int Caixas
        {
            get
            {
                return this._caixas;
            }
            set
            {
                // Box count as a whole number; zero or negative values are stored without checks.
                if (this._caixas != value)
                {
                    this._caixas = value;
                    this.SendPropertyChanged("Caixas");
                }
            }
        }
    }
}
