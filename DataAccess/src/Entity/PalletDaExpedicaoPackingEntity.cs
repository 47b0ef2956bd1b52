/*
 * Holds one row of the PalletDaExpedicaoPacking table as a LINQ to SQL entity. It has a
 * database-generated Id, a TimeStamp row version, the owning IdExpedicao, the pallet number, and a
 * product description, box count and volume. Each setter writes its private field and then calls
 * the inherited SendPropertyChanged with the property name. The product is kept as text on the row
 * rather than as a key to another table.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PalletDaExpedicaoPacking table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PalletDaExpedicaoPacking")]
    public class PalletDaExpedicaoPackingEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idExpedicao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDoPallet;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _descricaoDoProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDeCaixas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _volume;

        /// <summary>
        /// The key stays 0 on a new pallet until the database assigns it on insert.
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
                // References are compared, so an equal-content array that is a different instance
                // still counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdExpedicao
        {
            get
            {
                return this._idExpedicao;
            }
            set
            {
                // Non-nullable, so every pallet row carries its shipment id, 0 until it is set.
                if (this._idExpedicao != value)
                {
                    this._idExpedicao = value;
                    this.SendPropertyChanged("IdExpedicao");
                }
            }
        }

        [Column]
        public int NumeroDoPallet
        {
            get
            {
                return this._numeroDoPallet;
            }
            set
            {
                // Nothing here keeps pallet numbers unique within a shipment; any int is stored.
                if (this._numeroDoPallet != value)
                {
                    this._numeroDoPallet = value;
                    this.SendPropertyChanged("NumeroDoPallet");
                }
            }
        }

        [Column]
        public string DescricaoDoProduto
        {
            get
            {
                return this._descricaoDoProduto;
            }
            set
            {
                // Kept as its own text, so later changes to a product elsewhere do not alter this
                // stored description.
                if (this._descricaoDoProduto != value)
                {
                    this._descricaoDoProduto = value;
                    this.SendPropertyChanged("DescricaoDoProduto");
                }
            }
        }

        [Column]
        public int NumeroDeCaixas
        {
            get
            {
                return this._numeroDeCaixas;
            }
            set
            {
                // Box count and volume are set independently; nothing derives one from the other.
                if (this._numeroDeCaixas != value)
                {
                    this._numeroDeCaixas = value;
                    this.SendPropertyChanged("NumeroDeCaixas");
                }
            }
        }

        [Column]
        public decimal Volume
        {
            get
            {
                return this._volume;
            }
            set
            {
                // Decimal comparison by value: 1.20m replacing 1.2m raises nothing and leaves 1.2m
                // stored.
                if (this._volume != value)
                {
                    this._volume = value;
                    this.SendPropertyChanged("Volume");
                }
            }
        }
    }
}
