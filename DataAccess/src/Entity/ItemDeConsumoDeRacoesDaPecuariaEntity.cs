/*
 * Holds one feed line of a livestock feed consumption as a LINQ to SQL entity deriving from
 * BasicEntity, keyed by a database-generated Id and versioned by TimeStamp. The line links a
 * consumption header, a storage place and a stock item. It stores a per-head consumption for seven
 * animal classes, plus a value and a total. Each setter compares with its backing field, stores
 * the value and then calls SendPropertyChanged. LINQ to SQL reads and writes rows through these
 * properties, since no Column names a Storage field. Nothing here derives ConsumoTotal or Valor
 * from the per-head figures; each column keeps what was last assigned.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeConsumoDeRacoesDaPecuaria table: one feed (stock item and storage place) of a livestock feed consumption, with the consumption per head of each animal class and its value. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeConsumoDeRacoesDaPecuaria")]
    public class ItemDeConsumoDeRacoesDaPecuariaEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields from debugger variable windows so only
        /// the properties are listed; it does not change runtime behaviour.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// The three link keys are non-nullable ints that default to 0 on a new instance. Nothing
        /// in this class stops a 0 key from being sent to the database.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConsumoDeRacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorBezerro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorBezerra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorNovilho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorNovilha;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorBoi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorVaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _consumoPorTouro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _consumoTotal;

        /// <summary>
        /// The database generates the key on insert, and LINQ to SQL assigns it here after
        /// SubmitChanges. Within one DataContext, LINQ to SQL also tracks identity by this key, so
        /// two queries that return the same Id yield the same instance.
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
        /// Version column that LINQ to SQL checks on update and delete and refreshes after submit.
        /// Because object.Equals compares arrays by reference, any newly supplied array, even one
        /// with equal bytes, raises the change.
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
        public int IdConsumoDeRacoes
        {
            get
            {
                return this._idConsumoDeRacoes;
            }
            set
            {
                if (this._idConsumoDeRacoes != value)
                {
                    this._idConsumoDeRacoes = value;
                    this.SendPropertyChanged("IdConsumoDeRacoes");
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

        /// <summary>
        /// The per-head figures are decimals compared by value, so writing 1.500m over 1.5m raises
        /// nothing and the field keeps 1.5m.
        /// </summary>
        [Column]
        public decimal ConsumoPorBezerro
        {
            get
            {
                return this._consumoPorBezerro;
            }
            set
            {
                if (this._consumoPorBezerro != value)
                {
                    this._consumoPorBezerro = value;
                    this.SendPropertyChanged("ConsumoPorBezerro");
                }
            }
        }

        [Column]
        public decimal ConsumoPorBezerra
        {
            get
            {
                return this._consumoPorBezerra;
            }
            set
            {
                if (this._consumoPorBezerra != value)
                {
                    this._consumoPorBezerra = value;
                    this.SendPropertyChanged("ConsumoPorBezerra");
                }
            }
        }

        /// <summary>
        /// Each animal class has its own column and setter. Changing one class's figure leaves the
        /// other six and ConsumoTotal untouched.
        /// </summary>
        [Column]
        public decimal ConsumoPorNovilho
        {
            get
            {
                return this._consumoPorNovilho;
            }
            set
            {
                if (this._consumoPorNovilho != value)
                {
                    this._consumoPorNovilho = value;
                    this.SendPropertyChanged("ConsumoPorNovilho");
                }
            }
        }

        [Column]
        public decimal ConsumoPorNovilha
        {
            get
            {
                return this._consumoPorNovilha;
            }
            set
            {
                if (this._consumoPorNovilha != value)
                {
                    this._consumoPorNovilha = value;
                    this.SendPropertyChanged("ConsumoPorNovilha");
                }
            }
        }

        /// <summary>
        /// Like the other per-head columns, this value is not checked for sign or range; a negative
        /// decimal is stored and saved as given.
        /// </summary>
        [Column]
        public decimal ConsumoPorBoi
        {
            get
            {
                return this._consumoPorBoi;
            }
            set
            {
                if (this._consumoPorBoi != value)
                {
                    this._consumoPorBoi = value;
                    this.SendPropertyChanged("ConsumoPorBoi");
                }
            }
        }

        [Column]
        public decimal ConsumoPorVaca
        {
            get
            {
                return this._consumoPorVaca;
            }
            set
            {
                if (this._consumoPorVaca != value)
                {
                    this._consumoPorVaca = value;
                    this.SendPropertyChanged("ConsumoPorVaca");
                }
            }
        }

        [Column]
        public decimal ConsumoPorTouro
        {
            get
            {
                return this._consumoPorTouro;
            }
            set
            {
                if (this._consumoPorTouro != value)
                {
                    this._consumoPorTouro = value;
                    this.SendPropertyChanged("ConsumoPorTouro");
                }
            }
        }

        /// <summary>
        /// Valor is stored as assigned. No member multiplies consumption by a price or recomputes
        /// Valor when a per-head figure changes.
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

        /// <summary>
        /// ConsumoTotal is an int, while the per-head figures are decimals. Storing a decimal sum
        /// here needs an explicit conversion, and a C# cast such as (int)12.7m truncates to 12.
        /// </summary>
        [Column]
        public int ConsumoTotal
        {
            get
            {
                return this._consumoTotal;
            }
            set
            {
                if (this._consumoTotal != value)
                {
                    this._consumoTotal = value;
                    this.SendPropertyChanged("ConsumoTotal");
                }
            }
        }
    }
}
