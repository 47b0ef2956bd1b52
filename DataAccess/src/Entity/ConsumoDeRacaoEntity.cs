/*
 * Holds one ConsumoDeRacao row for LINQ to SQL, with every column reached through a property whose
 * setter compares, stores on change and calls the inherited SendPropertyChanged. Id is generated
 * by the database on insert, and TimeStamp is the version column checked when the row is updated
 * or deleted. The quantity, the animal count and the per-animal consumption are separate columns
 * that no code here links.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ConsumoDeRacao table: the feed a cost centre's animals ate on a day, taken from a storage location. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ConsumoDeRacao")]
    public class ConsumoDeRacaoEntity : BasicEntity
    {
        /// <summary>
        /// Hidden from the debugger; int fields start at 0, the two nullables at null and
        /// _dataDeReferencia at DateTime.MinValue until assigned or loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCentroDeCusto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeReferencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        /// <summary>
        /// NumeroDeAnimais and ConsumoPorAnimal are nullable, so a row may record a Quantidade
        /// without either, while Quantidade itself is a non-nullable int.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDeAnimais;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _consumoPorAnimal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidade;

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
                // Arrays compare by reference here: a new array with equal bytes still counts as a
                // change, is stored and raises TimeStamp.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdAnoAgricola, IdCentroDeCusto, IdItemDeEstoque and IdLocalDeArmazenagem are
        /// non-nullable ints, so a new entity that skips one is inserted with 0 in that column.
        /// </summary>
        [Column]
        public int IdAnoAgricola
        {
            get
            {
                return this._idAnoAgricola;
            }
            set
            {
                if (this._idAnoAgricola != value)
                {
                    this._idAnoAgricola = value;
                    this.SendPropertyChanged("IdAnoAgricola");
                }
            }
        }

        [Column]
        public int IdCentroDeCusto
        {
            get
            {
                return this._idCentroDeCusto;
            }
            set
            {
                if (this._idCentroDeCusto != value)
                {
                    this._idCentroDeCusto = value;
                    this.SendPropertyChanged("IdCentroDeCusto");
                }
            }
        }

        [Column]
        public System.DateTime DataDeReferencia
        {
            get
            {
                return this._dataDeReferencia;
            }
            set
            {
                // Compares ticks only, ignoring Kind; a time of day is kept exactly as assigned,
                // since nothing here truncates the value to its date.
                if (this._dataDeReferencia != value)
                {
                    this._dataDeReferencia = value;
                    this.SendPropertyChanged("DataDeReferencia");
                }
            }
        }

        [Column]
        public int IdItemDeEstoque
        {
            get
            {
                return this._idItemDeEstoque;
            }
            set
            {
                if (this._idItemDeEstoque != value)
                {
                    this._idItemDeEstoque = value;
                    this.SendPropertyChanged("IdItemDeEstoque");
                }
            }
        }

        [Column]
        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (this._idLocalDeArmazenagem != value)
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        [Column]
        public System.Nullable<int> NumeroDeAnimais
        {
            get
            {
                return this._numeroDeAnimais;
            }
            set
            {
                if (this._numeroDeAnimais != value)
                {
                    this._numeroDeAnimais = value;
                    this.SendPropertyChanged("NumeroDeAnimais");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ConsumoPorAnimal
        {
            get
            {
                return this._consumoPorAnimal;
            }
            set
            {
                // Lifted decimal comparison: 2.5m then 2.50m is equal and keeps the old scale,
                // while null then 0 differs and raises ConsumoPorAnimal.
                if (this._consumoPorAnimal != value)
                {
                    this._consumoPorAnimal = value;
                    this.SendPropertyChanged("ConsumoPorAnimal");
                }
            }
        }

        [Column]
        public int Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Quantidade is not derived: with NumeroDeAnimais 40 and ConsumoPorAnimal 2.5 it
                // stays at whatever was last assigned rather than becoming 100, and being int it
                // cannot hold a fractional product such as 2.5 × 3 = 7.5.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }
    }
}
