/*
 * Holds one row of the ItemDeOrdemDeCompra table as a LINQ to SQL entity, with each column in a
 * private field behind a public property. Each setter compares the incoming value with the stored
 * one and, only when they differ, stores it and calls SendPropertyChanged from BasicEntity with
 * the property's name. Id and TimeStamp override base members and map to the database-generated
 * key and the row-version column. The monetary columns such as PrecoUnitario, Desconto,
 * ValorDaCompra, ValorBruto, ValorRateioDesconto and ValorUnitarioMedio are stored as given, since
 * no setter recomputes one from another, so any arithmetic that ties them together must happen in
 * the code that assigns them.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeOrdemDeCompra table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeOrdemDeCompra")]
    public class ItemDeOrdemDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger views so inspection shows only the mapped
        /// properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _discriminacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referencia;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _referenciaAlternativa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prioridade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _aplicacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _destino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _desconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorNaoReembolsavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOperacaoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRateioDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitarioMedio;

        /// <summary>
        /// The database generates the key on insert, so an item not yet submitted reads 0.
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
        /// Row-version column, used by LINQ to SQL in update and delete to detect that the row
        /// changed after it was read.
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
                // object.Equals on arrays compares references, so assigning a new array with the
                // same bytes is still stored and reported.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// Non-nullable: an item built in code carries 0 here until its order's id is assigned.
        /// </summary>
        [Column]
        public int IdOrdem
        {
            get
            {
                return this._idOrdem;
            }
            set
            {
                if (this._idOrdem != value)
                {
                    this._idOrdem = value;
                    this.SendPropertyChanged("IdOrdem");
                }
            }
        }

        [Column]
        public string Discriminacao
        {
            get
            {
                return this._discriminacao;
            }
            set
            {
                // String != compares text, so equal text from a different instance is ignored,
                // while null and an empty string count as different values; the same applies to
                // every string property below.
                if (this._discriminacao != value)
                {
                    this._discriminacao = value;
                    this.SendPropertyChanged("Discriminacao");
                }
            }
        }

        /// <summary>
        /// A required id, unlike the optional links such as IdItemDeEstoque, so it defaults to 0
        /// rather than null.
        /// </summary>
        [Column]
        public int IdUnidadeDeMedida
        {
            get
            {
                return this._idUnidadeDeMedida;
            }
            set
            {
                if (this._idUnidadeDeMedida != value)
                {
                    this._idUnidadeDeMedida = value;
                    this.SendPropertyChanged("IdUnidadeDeMedida");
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
                // Decimal != compares numeric value and ignores trailing zeros, so 10.00 assigned
                // over 10.0 keeps 10.0 and calls nothing.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// Not tied to Quantidade here: changing either leaves ValorDaCompra, ValorBruto and
        /// ValorUnitarioMedio as they were.
        /// </summary>
        [Column]
        public decimal PrecoUnitario
        {
            get
            {
                return this._precoUnitario;
            }
            set
            {
                if (this._precoUnitario != value)
                {
                    this._precoUnitario = value;
                    this.SendPropertyChanged("PrecoUnitario");
                }
            }
        }

        /// <summary>
        /// Optional link; the lifted != treats null and null as equal and null and a number as
        /// different, so only a real change is reported.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeEstoque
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
        public string Especificacao
        {
            get
            {
                return this._especificacao;
            }
            set
            {
                if (this._especificacao != value)
                {
                    this._especificacao = value;
                    this.SendPropertyChanged("Especificacao");
                }
            }
        }

        [Column]
        public string Referencia
        {
            get
            {
                return this._referencia;
            }
            set
            {
                if (this._referencia != value)
                {
                    this._referencia = value;
                    this.SendPropertyChanged("Referencia");
                }
            }
        }

        [Column]
        public string ReferenciaAlternativa
        {
            get
            {
                return this._referenciaAlternativa;
            }
            set
            {
                if (this._referenciaAlternativa != value)
                {
                    this._referenciaAlternativa = value;
                    this.SendPropertyChanged("ReferenciaAlternativa");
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
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public string Prioridade
        {
            get
            {
                return this._prioridade;
            }
            set
            {
                if (this._prioridade != value)
                {
                    this._prioridade = value;
                    this.SendPropertyChanged("Prioridade");
                }
            }
        }

        [Column]
        public string Aplicacao
        {
            get
            {
                return this._aplicacao;
            }
            set
            {
                if (this._aplicacao != value)
                {
                    this._aplicacao = value;
                    this.SendPropertyChanged("Aplicacao");
                }
            }
        }

        [Column]
        public string Destino
        {
            get
            {
                return this._destino;
            }
            set
            {
                if (this._destino != value)
                {
                    this._destino = value;
                    this.SendPropertyChanged("Destino");
                }
            }
        }

        /// <summary>
        /// Nullable like IdItemDeEstoque, so an item can refer to either, both or neither; the
        /// class does not enforce any choice between them.
        /// </summary>
        [Column]
        public System.Nullable<int> IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (this._idItemDeImobilizado != value)
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        /// <summary>
        /// Stored independently of ValorBruto and ValorDaCompra; with 100.00 gross and 10.00
        /// discount, the 90.00 net is not derived here and must be assigned by the caller.
        /// </summary>
        [Column]
        public decimal Desconto
        {
            get
            {
                return this._desconto;
            }
            set
            {
                if (this._desconto != value)
                {
                    this._desconto = value;
                    this.SendPropertyChanged("Desconto");
                }
            }
        }

        /// <summary>
        /// Set directly by callers; no setter in the class writes it as a side effect of other
        /// columns.
        /// </summary>
        [Column]
        public decimal ValorDaCompra
        {
            get
            {
                return this._valorDaCompra;
            }
            set
            {
                if (this._valorDaCompra != value)
                {
                    this._valorDaCompra = value;
                    this.SendPropertyChanged("ValorDaCompra");
                }
            }
        }

        /// <summary>
        /// Plain decimal column with the same value-based change test as the other amounts.
        /// </summary>
        [Column]
        public decimal ValorNaoReembolsavel
        {
            get
            {
                return this._valorNaoReembolsavel;
            }
            set
            {
                if (this._valorNaoReembolsavel != value)
                {
                    this._valorNaoReembolsavel = value;
                    this.SendPropertyChanged("ValorNaoReembolsavel");
                }
            }
        }

        /// <summary>
        /// Optional link left null when unset, as is IdCultura below.
        /// </summary>
        [Column]
        public System.Nullable<int> IdOperacaoAgricola
        {
            get
            {
                return this._idOperacaoAgricola;
            }
            set
            {
                if (this._idOperacaoAgricola != value)
                {
                    this._idOperacaoAgricola = value;
                    this.SendPropertyChanged("IdOperacaoAgricola");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdCultura
        {
            get
            {
                return this._idCultura;
            }
            set
            {
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }

        /// <summary>
        /// Held separately from PrecoUnitario and Quantidade, so it keeps its stored value when
        /// either changes.
        /// </summary>
        [Column]
        public decimal ValorBruto
        {
            get
            {
                return this._valorBruto;
            }
            set
            {
                if (this._valorBruto != value)
                {
                    this._valorBruto = value;
                    this.SendPropertyChanged("ValorBruto");
                }
            }
        }

        /// <summary>
        /// Independent of Desconto: assigning a new discount does not redistribute it into this
        /// column.
        /// </summary>
        [Column]
        public decimal ValorRateioDesconto
        {
            get
            {
                return this._valorRateioDesconto;
            }
            set
            {
                if (this._valorRateioDesconto != value)
                {
                    this._valorRateioDesconto = value;
                    this.SendPropertyChanged("ValorRateioDesconto");
                }
            }
        }

        /// <summary>
        /// Not derived from ValorDaCompra and Quantidade here; for example 50.00 over 4 units
        /// yielding 12.50 must be computed and assigned outside the class.
        /// </summary>
        [Column]
        public decimal ValorUnitarioMedio
        {
            get
            {
                return this._valorUnitarioMedio;
            }
            set
            {
                // Change test by numeric value, so an equal amount written with different scale
                // neither replaces the field nor calls SendPropertyChanged.
                if (this._valorUnitarioMedio != value)
                {
                    this._valorUnitarioMedio = value;
                    this.SendPropertyChanged("ValorUnitarioMedio");
                }
            }
        }
    }
}
