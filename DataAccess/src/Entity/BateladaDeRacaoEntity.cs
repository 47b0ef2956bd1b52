/*
 * Holds one BateladaDeRacao row as an object that LINQ to SQL can load, track and write back. The
 * Table and Column attributes carry the whole mapping, and because no Column names a column, each
 * column takes its property's name. Every property keeps its value in a private backing field. Its
 * setter compares the incoming value with that field, and only on a difference does it assign the
 * value and pass the property's own name to the inherited SendPropertyChanged. Id and TimeStamp
 * override BasicEntity members, so code that works on the base type reaches this table's key and
 * row version through them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the BateladaDeRacao table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "BateladaDeRacao")]
    public class BateladaDeRacaoEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides this backing field from the debugger's variable windows,
        /// so only the property shows; every field below carries the same attribute.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _numeroDaBatelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDeProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDePlanoDeProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeAProduzir;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeProduzida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUsuarioDaProducao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataEHoraDaProducao;

        /// <summary>
        /// IsDbGenerated means the database assigns the key on insert and LINQ to SQL copies it
        /// back into the entity after SubmitChanges, so a new entity reads 0 until then.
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
        /// IsVersion marks the row-version column: LINQ to SQL adds it to the WHERE clause of
        /// updates and deletes to detect a concurrent change, and refreshes it after each submit.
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
                // object.Equals on two arrays compares references, not bytes, so assigning a fresh
                // array with identical contents still counts as a change and is sent.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int NumeroDaBatelada
        {
            get
            {
                return this._numeroDaBatelada;
            }
            set
            {
                if (this._numeroDaBatelada != value)
                {
                    this._numeroDaBatelada = value;
                    this.SendPropertyChanged("NumeroDaBatelada");
                }
            }
        }

        /// <summary>
        /// A nullable date: null against a date counts as different, null against null as equal, so
        /// clearing an already empty value sends nothing.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDeProducao
        {
            get
            {
                return this._dataDeProducao;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs from the stored
                // one only in Kind is treated as equal and is not stored.
                if (this._dataDeProducao != value)
                {
                    this._dataDeProducao = value;
                    this.SendPropertyChanged("DataDeProducao");
                }
            }
        }

        [Column]
        public int IdItemDePlanoDeProducao
        {
            get
            {
                return this._idItemDePlanoDeProducao;
            }
            set
            {
                if (this._idItemDePlanoDeProducao != value)
                {
                    this._idItemDePlanoDeProducao = value;
                    this.SendPropertyChanged("IdItemDePlanoDeProducao");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale: setting 5.00m over 5.0m finds them equal, so the field
        /// keeps 5.0m and nothing is sent.
        /// </summary>
        [Column]
        public decimal QuantidadeAProduzir
        {
            get
            {
                return this._quantidadeAProduzir;
            }
            set
            {
                if (this._quantidadeAProduzir != value)
                {
                    this._quantidadeAProduzir = value;
                    this.SendPropertyChanged("QuantidadeAProduzir");
                }
            }
        }

        /// <summary>
        /// QuantidadeProduzida and QuantidadeAProduzir are independent columns; nothing here
        /// compares the produced amount with the planned one or limits either to a range.
        /// </summary>
        [Column]
        public decimal QuantidadeProduzida
        {
            get
            {
                return this._quantidadeProduzida;
            }
            set
            {
                if (this._quantidadeProduzida != value)
                {
                    this._quantidadeProduzida = value;
                    this.SendPropertyChanged("QuantidadeProduzida");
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
                // String != compares contents ordinally and case-sensitively; null and "" differ,
                // so moving from null to an empty string is sent as a change.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdLocalDeArmazenagem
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

        /// <summary>
        /// Like IdLocalDeArmazenagem, this id is nullable, so a batch can carry no value (database
        /// NULL) where IdItemDePlanoDeProducao, a plain int, holds 0 until set.
        /// </summary>
        [Column]
        public System.Nullable<int> IdUsuarioDaProducao
        {
            get
            {
                return this._idUsuarioDaProducao;
            }
            set
            {
                if (this._idUsuarioDaProducao != value)
                {
                    this._idUsuarioDaProducao = value;
                    this.SendPropertyChanged("IdUsuarioDaProducao");
                }
            }
        }

        /// <summary>
        /// Kept apart from DataDeProducao; setting one never copies into or checks the other.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataEHoraDaProducao
        {
            get
            {
                return this._dataEHoraDaProducao;
            }
            set
            {
                if (this._dataEHoraDaProducao != value)
                {
                    this._dataEHoraDaProducao = value;
                    // The name passed here is a plain string the compiler does not check against
                    // the property, so renaming a property means editing its string by hand.
                    this.SendPropertyChanged("DataEHoraDaProducao");
                }
            }
        }
    }
}
