/*
 * Holds one reading linked to a delivery-confirmation item as a LINQ to SQL entity that derives
 * from BasicEntity. No Column attribute names a Storage field, so LINQ to SQL fills each property
 * through its setter when it loads a row and reads the getters when it builds INSERT and UPDATE
 * statements. Each setter first compares the new value with its private backing field. It then
 * writes the field and only afterwards calls SendPropertyChanged, so the field already holds the
 * new value during that call. Id and TimeStamp override members of BasicEntity and carry the key
 * and version columns.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeClassificacaoDeConfirmacaoDeEntrega table (grading reading of a confirmed invoice item). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeClassificacaoDeConfirmacaoDeEntrega")]
    public class ItemDeClassificacaoDeConfirmacaoDeEntregaEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable Never hides each backing field from debugger variable windows, so only
        /// the public properties show there; it has no effect on how the code runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeConfirmacaoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVariavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidadeBase;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _leitura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _percentagemDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _quantidadeDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isDescontoFixado;

        /// <summary>
        /// IsDbGenerated means the database assigns the key on insert. LINQ to SQL reads it back
        /// after SubmitChanges and writes it through this setter, so a new instance keeps the int
        /// default 0 until then.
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
        /// IsVersion marks the row-version column that LINQ to SQL adds to the WHERE clause of
        /// updates and deletes for optimistic concurrency, and reloads after each submit.
        /// object.Equals compares byte arrays by reference, so a different array with identical
        /// bytes still counts as a change.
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

        /// <summary>
        /// Holds the key of the ItemDeConfirmacaoDeEntrega row this reading belongs to; it is a
        /// plain int, so nothing here checks that such a row exists.
        /// </summary>
        [Column]
        public int IdItemDeConfirmacaoDeEntrega
        {
            get
            {
                return this._idItemDeConfirmacaoDeEntrega;
            }
            set
            {
                if (this._idItemDeConfirmacaoDeEntrega != value)
                {
                    this._idItemDeConfirmacaoDeEntrega = value;
                    this.SendPropertyChanged("IdItemDeConfirmacaoDeEntrega");
                }
            }
        }

        [Column]
        public int IdVariavel
        {
            get
            {
                return this._idVariavel;
            }
            set
            {
                if (this._idVariavel != value)
                {
                    this._idVariavel = value;
                    this.SendPropertyChanged("IdVariavel");
                }
            }
        }

        [Column]
        public int QuantidadeBase
        {
            get
            {
                return this._quantidadeBase;
            }
            set
            {
                if (this._quantidadeBase != value)
                {
                    this._quantidadeBase = value;
                    this.SendPropertyChanged("QuantidadeBase");
                }
            }
        }

        /// <summary>
        /// Leitura and PercentagemDesconto are decimals compared by numeric value. Setting 2.50m
        /// while the field holds 2.5m raises nothing and keeps 2.5m, even though the two print
        /// differently.
        /// </summary>
        [Column]
        public decimal Leitura
        {
            get
            {
                return this._leitura;
            }
            set
            {
                if (this._leitura != value)
                {
                    this._leitura = value;
                    this.SendPropertyChanged("Leitura");
                }
            }
        }

        [Column]
        public decimal PercentagemDesconto
        {
            get
            {
                return this._percentagemDesconto;
            }
            set
            {
                if (this._percentagemDesconto != value)
                {
                    this._percentagemDesconto = value;
                    this.SendPropertyChanged("PercentagemDesconto");
                }
            }
        }

        /// <summary>
        /// QuantidadeDesconto is an int, while PercentagemDesconto is a decimal. Nothing in this
        /// class derives either one from the other or from QuantidadeBase; each column is saved
        /// exactly as last assigned.
        /// </summary>
        [Column]
        public int QuantidadeDesconto
        {
            get
            {
                return this._quantidadeDesconto;
            }
            set
            {
                if (this._quantidadeDesconto != value)
                {
                    this._quantidadeDesconto = value;
                    this.SendPropertyChanged("QuantidadeDesconto");
                }
            }
        }

        /// <summary>
        /// A new instance reports false, the bool default, until a value is assigned or loaded from
        /// the row.
        /// </summary>
        [Column]
        public bool IsDescontoFixado
        {
            get
            {
                return this._isDescontoFixado;
            }
            set
            {
                if (this._isDescontoFixado != value)
                {
                    this._isDescontoFixado = value;
                    this.SendPropertyChanged("IsDescontoFixado");
                }
            }
        }
    }
}
