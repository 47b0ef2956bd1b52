/*
 * Maps one ItemDeFatura row for LINQ to SQL: a database-generated Id, a TimeStamp row version used
 * for optimistic concurrency, and plain columns holding ids, text, a quantity and several decimal
 * amounts. Every setter compares the incoming value with its backing field using that type's own
 * equality, assigns it, and then calls SendPropertyChanged with the property's name. No Column
 * names a Storage field, so LINQ to SQL goes through these properties both when it loads rows and
 * when it reads values to save.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeFatura table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeFatura")]
    public class ItemDeFaturaEntity : BasicEntity
    {
        /// <summary>
        /// Fields are hidden from debugger windows. Read them through the properties, which is also
        /// how LINQ to SQL reaches them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFatura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContrato;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _unidadeDeMedida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAcrescimosEDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaBaseDeCalculoDasRetencoes;

        /// <summary>
        /// The database generates this key on insert, and LINQ to SQL writes it back through this
        /// setter. Unless it is set, a new entity reads 0 here until the insert is submitted.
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
                    // The name is a plain string. Renaming the property without changing this
                    // literal leaves the two out of step.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// As the row version, this value goes into the WHERE clause of updates and deletes and is
        /// refreshed after each one. If another process changed the row after it was read, the
        /// submit raises a change conflict instead of overwriting that change.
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
        /// No association is declared on IdFatura or IdOrigem, so these links exist only as
        /// integers that queries must join on. A new entity writes 0 for each unless it is set.
        /// </summary>
        [Column]
        public int IdFatura
        {
            get
            {
                return this._idFatura;
            }
            set
            {
                if (this._idFatura != value)
                {
                    // The field is assigned before SendPropertyChanged, so reading the property
                    // from within that call returns the new value.
                    this._idFatura = value;
                    this.SendPropertyChanged("IdFatura");
                }
            }
        }

        [Column]
        public string TipoDeOrigem
        {
            get
            {
                return this._tipoDeOrigem;
            }
            set
            {
                // String inequality compares text ordinally: "A" to "a" is a change, an equal
                // string in another instance is not, and null differs from an empty string.
                if (this._tipoDeOrigem != value)
                {
                    this._tipoDeOrigem = value;
                    this.SendPropertyChanged("TipoDeOrigem");
                }
            }
        }

        [Column]
        public int IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

        /// <summary>
        /// The comparison is lifted: null to 5 is a change, null to null is not, and a null is
        /// stored as NULL rather than 0.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContrato
        {
            get
            {
                return this._idContrato;
            }
            set
            {
                if (this._idContrato != value)
                {
                    this._idContrato = value;
                    this.SendPropertyChanged("IdContrato");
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
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                // Decimal equality ignores scale. With 2.5 stored, assigning 2.50 compares equal,
                // so the field keeps 2.5 and no change is raised.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        [Column]
        public string UnidadeDeMedida
        {
            get
            {
                return this._unidadeDeMedida;
            }
            set
            {
                if (this._unidadeDeMedida != value)
                {
                    this._unidadeDeMedida = value;
                    this.SendPropertyChanged("UnidadeDeMedida");
                }
            }
        }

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

        [Column]
        public decimal ValorAcrescimosEDescontos
        {
            get
            {
                return this._valorAcrescimosEDescontos;
            }
            set
            {
                if (this._valorAcrescimosEDescontos != value)
                {
                    this._valorAcrescimosEDescontos = value;
                    this.SendPropertyChanged("ValorAcrescimosEDescontos");
                }
            }
        }

        /// <summary>
        /// ValorBruto, ValorLiquido and the other amounts are stored as given. Nothing in this
        /// class recomputes them when Quantidade, PrecoUnitario or ValorAcrescimosEDescontos
        /// changes.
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

        [Column]
        public decimal ValorLiquido
        {
            get
            {
                return this._valorLiquido;
            }
            set
            {
                if (this._valorLiquido != value)
                {
                    this._valorLiquido = value;
                    this.SendPropertyChanged("ValorLiquido");
                }
            }
        }

        [Column]
        public decimal ValorDaBaseDeCalculoDasRetencoes
        {
            get
            {
                return this._valorDaBaseDeCalculoDasRetencoes;
            }
            set
            {
                if (this._valorDaBaseDeCalculoDasRetencoes != value)
                {
                    this._valorDaBaseDeCalculoDasRetencoes = value;
                    this.SendPropertyChanged("ValorDaBaseDeCalculoDasRetencoes");
                }
            }
        }
    }
}
