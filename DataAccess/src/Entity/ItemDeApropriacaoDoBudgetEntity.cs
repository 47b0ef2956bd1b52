/*
 * Maps one ItemDeApropriacaoDoBudget row for LINQ to SQL. It holds a database-generated Id, a
 * TimeStamp row version, the keys IdApropriacao and IdConta, and the decimals Percentagem and
 * Valor. Each setter stores the new value, then calls SendPropertyChanged with the property's
 * name.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeApropriacaoDoBudget table: the share (percentage and value) of the allocation IdApropriacao that goes to the budget account IdConta. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeApropriacaoDoBudget")]
    public class ItemDeApropriacaoDoBudgetEntity : BasicEntity
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idApropriacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idConta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;

        /// <summary>
        /// The database assigns this key on insert; a new instance holds 0 until the submit.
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
        /// Row version: LINQ to SQL fails an update or delete whose version no longer matches the
        /// stored row.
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
                // Reference comparison on arrays: equal bytes in a new array still count as a
                // change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdApropriacao
        {
            get
            {
                return this._idApropriacao;
            }
            set
            {
                if (this._idApropriacao != value)
                {
                    this._idApropriacao = value;
                    this.SendPropertyChanged("IdApropriacao");
                }
            }
        }

        [Column]
        public int IdConta
        {
            get
            {
                return this._idConta;
            }
            set
            {
                if (this._idConta != value)
                {
                    this._idConta = value;
                    this.SendPropertyChanged("IdConta");
                }
            }
        }

        /// <summary>
        /// Percentagem and Valor are independent columns. Setting one does not recompute the other,
        /// and no check ties them together or bounds the percentage.
        /// </summary>
        [Column]
        public decimal Percentagem
        {
            get
            {
                return this._percentagem;
            }
            set
            {
                if (this._percentagem != value)
                {
                    this._percentagem = value;
                    this.SendPropertyChanged("Percentagem");
                }
            }
        }

        [Column]
        public decimal Valor
        {
            get
            {
                return this._valor;
            }
            set
            {
                // Decimal equality ignores scale, so 10.0 and 10.00 are the same value here;
                // reassigning one over the other is not a change.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }
    }
}
