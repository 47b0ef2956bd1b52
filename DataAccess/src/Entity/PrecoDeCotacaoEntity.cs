/*
 * LINQ to SQL row class for one IdFornecedor's entry in the IdCotacao identified by that value. It
 * holds a Quantidade, a Preco, a ValorUnitario and the decimal amounts Desconto, Frete, Icms, Ipi,
 * Seguro and OutrasDespesas. None of these is computed from the others: each property holds what
 * callers assign or what LINQ to SQL loads, and any total is worked out elsewhere. Only Id and
 * TimeStamp have special mapping.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the PrecoDeCotacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "PrecoDeCotacao")]
    public class PrecoDeCotacaoEntity : BasicEntity
    {
        /// <summary>
        /// All backing fields are hidden from the debugger. No Storage is named, so LINQ to SQL
        /// moves data through the properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idCotacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        /// <summary>
        /// The decimal fields start at 0m, so a row inserted without setting them stores zero for
        /// each amount.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _preco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _desconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _frete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _icms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ipi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _seguro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _outrasDespesas;

        /// <summary>
        /// Id is an identity column: it is excluded from the INSERT and read back from the database
        /// after SubmitChanges.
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
        /// IsVersion makes this column the conflict check for updates and deletes. The
        /// object.Equals comparison treats arrays by reference, so a new array with the same bytes
        /// counts as a change.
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
        public int IdCotacao
        {
            get
            {
                return this._idCotacao;
            }
            set
            {
                // IdCotacao and IdFornecedor are independent ints, and nothing here stops two rows
                // with the same pair.
                if (this._idCotacao != value)
                {
                    this._idCotacao = value;
                    this.SendPropertyChanged("IdCotacao");
                }
            }
        }

        [Column]
        public int IdFornecedor
        {
            get
            {
                return this._idFornecedor;
            }
            set
            {
                if (this._idFornecedor != value)
                {
                    this._idFornecedor = value;
                    this.SendPropertyChanged("IdFornecedor");
                }
            }
        }

        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal equality ignores scale: 5m and 5.000m are equal, so the second
                // assignment raises nothing and the field keeps 5m.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public decimal Preco
        {
            get
            {
                return this._preco;
            }
            set
            {
                // Preco is not derived from Quantidade and ValorUnitario. With Quantidade 10 and
                // ValorUnitario 2.5, Preco still holds whatever was assigned, not 25.
                if (this._preco != value)
                {
                    this._preco = value;
                    this.SendPropertyChanged("Preco");
                }
            }
        }

        [Column]
        public decimal ValorUnitario
        {
            get
            {
                return this._valorUnitario;
            }
            set
            {
                if (this._valorUnitario != value)
                {
                    this._valorUnitario = value;
                    this.SendPropertyChanged("ValorUnitario");
                }
            }
        }

        [Column]
        public decimal Desconto
        {
            get
            {
                return this._desconto;
            }
            set
            {
                // Desconto is stored as an amount of its own. The setter neither subtracts it from
                // Preco nor limits it, so a negative value or one above Preco is accepted.
                if (this._desconto != value)
                {
                    this._desconto = value;
                    this.SendPropertyChanged("Desconto");
                }
            }
        }

        [Column]
        public decimal Frete
        {
            get
            {
                return this._frete;
            }
            set
            {
                if (this._frete != value)
                {
                    this._frete = value;
                    this.SendPropertyChanged("Frete");
                }
            }
        }

        [Column]
        public decimal Icms
        {
            get
            {
                return this._icms;
            }
            set
            {
                // Icms and Ipi are plain decimals with no rate or base calculation here, so
                // whether they hold amounts or rates depends on the code that fills them.
                if (this._icms != value)
                {
                    this._icms = value;
                    this.SendPropertyChanged("Icms");
                }
            }
        }

        [Column]
        public decimal Ipi
        {
            get
            {
                return this._ipi;
            }
            set
            {
                if (this._ipi != value)
                {
                    this._ipi = value;
                    this.SendPropertyChanged("Ipi");
                }
            }
        }

        [Column]
        public decimal Seguro
        {
            get
            {
                return this._seguro;
            }
            set
            {
                // Seguro follows the same rule as the other amounts: it is stored unchanged, and
                // an equal decimal with a different scale raises no change.
                if (this._seguro != value)
                {
                    this._seguro = value;
                    this.SendPropertyChanged("Seguro");
                }
            }
        }

        [Column]
        public decimal OutrasDespesas
        {
            get
            {
                return this._outrasDespesas;
            }
            set
            {
                // OutrasDespesas closes the list of cost parts. Nothing here adds Frete, Seguro,
                // Ipi or this value into a total.
                if (this._outrasDespesas != value)
                {
                    this._outrasDespesas = value;
                    this.SendPropertyChanged("OutrasDespesas");
                }
            }
        }
    }
}
