/*
 * Holds one row of ItemDeMovimentoDeRebanho for LINQ to SQL. Each property maps to the column of
 * its own name, stores into a hidden private field and then calls BasicEntity's
 * SendPropertyChanged with its name. IdMovimento and IdAnimal tie the row to other records by
 * plain int columns, with no association declared in this class. The required figures are
 * non-nullable value types, while PesoCarcaca, RendimentoCarcaca, ValorFrete and ValorComissao are
 * nullable so a row can leave them empty. No property is derived from another, so each value is
 * stored exactly as the caller or the database supplies it.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeMovimentoDeRebanho table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeMovimentoDeRebanho")]
    public class ItemDeMovimentoDeRebanhoEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) keeps these fields out of the debugger's variable views;
        /// inspect the properties instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMovimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnimal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _faixaEtaria;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _peso;
        /// <summary>
        /// The nullable decimals let a row tell an empty column (null) apart from a recorded zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _pesoCarcaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _rendimentoCarcaca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _valorComissao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;

        /// <summary>
        /// Database-generated key. It stays 0 on a new entity until the insert runs, and then LINQ
        /// to SQL writes the generated value back through this setter, because no Storage field is
        /// named.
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
        /// Row version that LINQ to SQL uses for optimistic concurrency checks on update and
        /// delete; it is refreshed after each successful write.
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
                // Array Equals is reference equality, so a refreshed version array counts as
                // changed even with the same bytes, while null to null does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdMovimento
        {
            get
            {
                return this._idMovimento;
            }
            set
            {
                if (this._idMovimento != value)
                {
                    this._idMovimento = value;
                    this.SendPropertyChanged("IdMovimento");
                }
            }
        }

        [Column]
        public int IdAnimal
        {
            get
            {
                return this._idAnimal;
            }
            set
            {
                if (this._idAnimal != value)
                {
                    this._idAnimal = value;
                    this.SendPropertyChanged("IdAnimal");
                }
            }
        }

        /// <summary>
        /// Plain int with no range check here; zero or negative values are stored as given.
        /// </summary>
        [Column]
        public int Idade
        {
            get
            {
                return this._idade;
            }
            set
            {
                if (this._idade != value)
                {
                    this._idade = value;
                    this.SendPropertyChanged("Idade");
                }
            }
        }

        /// <summary>
        /// Stored independently of Idade; nothing in this class keeps the two consistent.
        /// </summary>
        [Column]
        public string FaixaEtaria
        {
            get
            {
                return this._faixaEtaria;
            }
            set
            {
                if (this._faixaEtaria != value)
                {
                    this._faixaEtaria = value;
                    this.SendPropertyChanged("FaixaEtaria");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an unset weight reads as 0, not null.
        /// </summary>
        [Column]
        public decimal Peso
        {
            get
            {
                return this._peso;
            }
            set
            {
                if (this._peso != value)
                {
                    this._peso = value;
                    this.SendPropertyChanged("Peso");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> PesoCarcaca
        {
            get
            {
                return this._pesoCarcaca;
            }
            set
            {
                // Lifted != on decimal?: null to null is equal and skipped, null to 0 differs and
                // is stored, and 5.0m to 5.00m is equal, so the old scale stays.
                if (this._pesoCarcaca != value)
                {
                    this._pesoCarcaca = value;
                    this.SendPropertyChanged("PesoCarcaca");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> RendimentoCarcaca
        {
            get
            {
                return this._rendimentoCarcaca;
            }
            set
            {
                // Kept as its own column and not computed from PesoCarcaca or Peso in this class;
                // any relation between them is left to callers.
                if (this._rendimentoCarcaca != value)
                {
                    this._rendimentoCarcaca = value;
                    this.SendPropertyChanged("RendimentoCarcaca");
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
                // Non-nullable amount: unlike ValorFrete and ValorComissao it cannot be empty, and
                // it defaults to 0.
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorFrete
        {
            get
            {
                return this._valorFrete;
            }
            set
            {
                if (this._valorFrete != value)
                {
                    this._valorFrete = value;
                    this.SendPropertyChanged("ValorFrete");
                }
            }
        }

        [Column]
        public System.Nullable<decimal> ValorComissao
        {
            get
            {
                return this._valorComissao;
            }
            set
            {
                if (this._valorComissao != value)
                {
                    this._valorComissao = value;
                    this.SendPropertyChanged("ValorComissao");
                }
            }
        }

        [Column]
        public string Observacoes
        {
            get
            {
                return this._observacoes;
            }
            set
            {
                // Ordinal, case-sensitive compare: changing only the letter case counts as a
                // change, and so does replacing null with an empty string.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }
    }
}
