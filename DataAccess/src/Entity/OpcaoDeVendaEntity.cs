/*
 * Maps one row of the OpcaoDeVenda table for LINQ to SQL, with one property per column over a
 * hidden backing field. Every setter compares before it writes, and it stores the value and calls
 * the BasicEntity SendPropertyChanged with the property's own name only when the two differ.
 * Values pass through unchecked: quantities, prices, rates and dates are stored as given, and the
 * related records are referenced by bare int ids, not loaded objects. Id and TimeStamp override
 * BasicEntity members, so code holding the base type sees these mapped values.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OpcaoDeVenda table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OpcaoDeVenda")]
    public class OpcaoDeVendaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so that each value appears only under its
        /// property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idVendedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idComprador;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaOpcao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _preco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _taxaDeDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoExercicio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataDoCancelamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;

        /// <summary>
        /// The database generates this key on insert; until then it stays at the int default of 0.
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
        /// The row-version column that LINQ to SQL compares on update and refreshes after writes;
        /// callers do not set it themselves.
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
                // Arrays compare by reference here, so a new array with identical bytes still
                // counts as a change.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        /// <summary>
        /// IdProduto, IdVendedor, IdComprador and IdAnoAgricola are plain ints with no association
        /// attributes, so LINQ to SQL loads no related object and callers look records up by id
        /// themselves.
        /// </summary>
        [Column]
        public int IdProduto
        {
            get
            {
                return this._idProduto;
            }
            set
            {
                if (this._idProduto != value)
                {
                    this._idProduto = value;
                    this.SendPropertyChanged("IdProduto");
                }
            }
        }

        [Column]
        public int IdVendedor
        {
            get
            {
                return this._idVendedor;
            }
            set
            {
                if (this._idVendedor != value)
                {
                    this._idVendedor = value;
                    this.SendPropertyChanged("IdVendedor");
                }
            }
        }

        [Column]
        public int IdComprador
        {
            get
            {
                return this._idComprador;
            }
            set
            {
                if (this._idComprador != value)
                {
                    this._idComprador = value;
                    this.SendPropertyChanged("IdComprador");
                }
            }
        }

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

        /// <summary>
        /// DateTime != compares ticks only and ignores Kind. A UTC value with the same ticks as the
        /// held local value counts as equal and is not stored, so the old Kind stays.
        /// </summary>
        [Column]
        public System.DateTime DataDaOpcao
        {
            get
            {
                return this._dataDaOpcao;
            }
            set
            {
                if (this._dataDaOpcao != value)
                {
                    this._dataDaOpcao = value;
                    this.SendPropertyChanged("DataDaOpcao");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores scale. With 100 held, assigning 100.000 is treated as no
        /// change, and the field keeps 100.
        /// </summary>
        [Column]
        public decimal Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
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
                if (this._preco != value)
                {
                    this._preco = value;
                    this.SendPropertyChanged("Preco");
                }
            }
        }

        /// <summary>
        /// No range check: a negative rate or one of any size is accepted and sent to the column
        /// unchanged.
        /// </summary>
        [Column]
        public decimal TaxaDeDescontos
        {
            get
            {
                return this._taxaDeDescontos;
            }
            set
            {
                if (this._taxaDeDescontos != value)
                {
                    this._taxaDeDescontos = value;
                    this.SendPropertyChanged("TaxaDeDescontos");
                }
            }
        }

        /// <summary>
        /// A null here means no date. The lifted != counts null against a date as different and two
        /// nulls as equal, and like the plain DateTime it ignores Kind.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDoExercicio
        {
            get
            {
                return this._dataDoExercicio;
            }
            set
            {
                if (this._dataDoExercicio != value)
                {
                    this._dataDoExercicio = value;
                    this.SendPropertyChanged("DataDoExercicio");
                }
            }
        }

        /// <summary>
        /// Each nullable date is set independently; this class keeps no rule between
        /// DataDoExercicio and DataDoCancelamento, so both can hold a value at once.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataDoCancelamento
        {
            get
            {
                return this._dataDoCancelamento;
            }
            set
            {
                if (this._dataDoCancelamento != value)
                {
                    this._dataDoCancelamento = value;
                    this.SendPropertyChanged("DataDoCancelamento");
                }
            }
        }

        [Column]
        public int IdUnidadeDeNegocio
        {
            get
            {
                return this._idUnidadeDeNegocio;
            }
            set
            {
                if (this._idUnidadeDeNegocio != value)
                {
                    this._idUnidadeDeNegocio = value;
                    this.SendPropertyChanged("IdUnidadeDeNegocio");
                }
            }
        }

        /// <summary>
        /// Plain int defaulting to 0, so an unassigned IdMoeda cannot be told from a real 0 here.
        /// </summary>
        [Column]
        public int IdMoeda
        {
            get
            {
                return this._idMoeda;
            }
            set
            {
                if (this._idMoeda != value)
                {
                    this._idMoeda = value;
                    this.SendPropertyChanged("IdMoeda");
                }
            }
        }
    }
}
