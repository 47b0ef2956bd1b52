/*
 * Holds one row of ItemDeNotaFiscalDeCompra as a LINQ to SQL entity. Every property maps to the
 * column named like it, keeps its value in a hidden private field and calls BasicEntity's
 * SendPropertyChanged after a real change. The Id-named links to other records are plain int
 * columns with no association attributes, and all of them except IdNota are nullable. The
 * quantities, amounts, tax fields, codes and flags are all stored side by side and none is
 * computed here, so any totals or splits must be produced by callers before saving. The setters
 * use != or object.Equals, and for these types both give the same results.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the ItemDeNotaFiscalDeCompra table: one item of a supplier invoice. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "ItemDeNotaFiscalDeCompra")]
    public class ItemDeNotaFiscalDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// DebuggerBrowsable(Never) on every backing field keeps the debugger showing only the
        /// mapped properties, not the storage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        /// <summary>
        /// Unlike the other link fields it cannot be null, so an item not yet tied to a note holds
        /// 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idNota;
        /// <summary>
        /// Nullable link ids: null means no link and is written as NULL, while 0 would be stored as
        /// a real id value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idItem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idUnidade;
        /// <summary>
        /// Quantidade, QuantidadeDescontos and QuantidadeLiquida are three independent columns; no
        /// setter recomputes one from the others.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDescontos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeLiquida;
        /// <summary>
        /// The amount fields from here down to _valorRateioFrete are stored independently. For
        /// example, setting ValorDesconto leaves ValorLiquido and ValorFinalLiquido untouched.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idItemDeOrdemDeCompra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLocalDeArmazenagemDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idClassificaoDeProduto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especificacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _destino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorFinalLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorRateioFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idItemDeImobilizado;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _leituraHorimetro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _especialidade;
        /// <summary>
        /// The Valor*, ValorBc* and Aliquota* tax fields are separate non-nullable decimals; no
        /// setter derives one from another, and each defaults to 0 on a new entity.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorIpi;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorSeguro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorOutrasDespesas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAcrescimosEDescontos;
        /// <summary>
        /// Nullable ints, so a missing code stays null rather than 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _cfopSaida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _cfopEntrada;
        /// <summary>
        /// The three flags default to false on a new entity and are stored as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _geraCreditoIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _geraCreditoIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _geraCreditoIpi;
        /// <summary>
        /// The only nullable amount in this class; null keeps it apart from a recorded zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _valorLiquidoEmMoedaEstrangeira;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorNaoReembolsavel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorCofinsSt;
        /// <summary>
        /// These codes are held as strings, so they are compared and stored exactly as typed,
        /// including any spaces or leading zeros.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstIcmsOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstIcmsDestino;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cstCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBcCofinsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcms;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaIcmsSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaPis;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaPisSt;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaCofins;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _aliquotaCofinsSt;
        /// <summary>
        /// Product code text kept on the item itself, separate from the IdItem link.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _codigoDoProduto;

        /// <summary>
        /// Key generated by the database. LINQ to SQL writes it back through this setter after the
        /// insert, since no Storage field is named.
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
        /// Row version that LINQ to SQL compares on update and delete; a mismatch makes
        /// SubmitChanges throw a ChangeConflictException.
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
                // Two arrays with equal bytes are still different references, so reassigning an
                // equal copy triggers the change call.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdNota
        {
            get
            {
                return this._idNota;
            }
            set
            {
                if (this._idNota != value)
                {
                    this._idNota = value;
                    this.SendPropertyChanged("IdNota");
                }
            }
        }

        /// <summary>
        /// int? maps to a nullable column; LINQ to SQL writes a null value as NULL.
        /// </summary>
        [Column]
        public int? IdItem
        {
            get
            {
                return this._idItem;
            }
            set
            {
                // object.Equals boxes both int? values, and a null int? boxes to a null reference.
                // So null to null is equal, 3 to 3 is equal, and null to 0 differs, matching the
                // lifted != used in the decimal setters.
                if (!object.Equals(this._idItem, value))
                {
                    this._idItem = value;
                    this.SendPropertyChanged("IdItem");
                }
            }
        }

        /// <summary>
        /// Nullable link set on its own; nothing here checks that it matches the record that IdItem
        /// points at.
        /// </summary>
        [Column]
        public int? IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                if (!object.Equals(this._idLote, value))
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        /// <summary>
        /// Nullable link. Its value is not compared with Quantidade or any other field, and
        /// changing it converts nothing.
        /// </summary>
        [Column]
        public int? IdUnidade
        {
            get
            {
                return this._idUnidade;
            }
            set
            {
                if (!object.Equals(this._idUnidade, value))
                {
                    this._idUnidade = value;
                    this.SendPropertyChanged("IdUnidade");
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
                // Decimal compare ignores scale: 1.50m to 1.5m is equal, so the stored scale stays
                // 1.50m and no change call is made.
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    this.SendPropertyChanged("Quantidade");
                }
            }
        }

        /// <summary>
        /// A plain stored figure; a value larger than Quantidade is accepted, since nothing here
        /// compares the two.
        /// </summary>
        [Column]
        public decimal QuantidadeDescontos
        {
            get
            {
                return this._quantidadeDescontos;
            }
            set
            {
                if (this._quantidadeDescontos != value)
                {
                    this._quantidadeDescontos = value;
                    this.SendPropertyChanged("QuantidadeDescontos");
                }
            }
        }

        /// <summary>
        /// Stored as given; it is not recomputed when Quantidade or QuantidadeDescontos change.
        /// </summary>
        [Column]
        public decimal QuantidadeLiquida
        {
            get
            {
                return this._quantidadeLiquida;
            }
            set
            {
                if (this._quantidadeLiquida != value)
                {
                    this._quantidadeLiquida = value;
                    this.SendPropertyChanged("QuantidadeLiquida");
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
                if (this._valor != value)
                {
                    this._valor = value;
                    this.SendPropertyChanged("Valor");
                }
            }
        }

        /// <summary>
        /// Independent of Valor and Quantidade; no setter divides one by the other, so keeping them
        /// consistent is left to callers.
        /// </summary>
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

        /// <summary>
        /// Nullable link to a separate record. Clearing it to null from any number counts as a
        /// change and is stored.
        /// </summary>
        [Column]
        public int? IdItemDeOrdemDeCompra
        {
            get
            {
                return this._idItemDeOrdemDeCompra;
            }
            set
            {
                if (!object.Equals(this._idItemDeOrdemDeCompra, value))
                {
                    this._idItemDeOrdemDeCompra = value;
                    this.SendPropertyChanged("IdItemDeOrdemDeCompra");
                }
            }
        }

        /// <summary>
        /// The origin and destination storage ids are separate nullable links. They may both be
        /// null or hold the same id, since nothing here compares them.
        /// </summary>
        [Column]
        public int? IdLocalDeArmazenagemDeOrigem
        {
            get
            {
                return this._idLocalDeArmazenagemDeOrigem;
            }
            set
            {
                if (!object.Equals(this._idLocalDeArmazenagemDeOrigem, value))
                {
                    this._idLocalDeArmazenagemDeOrigem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagemDeOrigem");
                }
            }
        }

        [Column]
        public int? IdLocalDeArmazenagem
        {
            get
            {
                return this._idLocalDeArmazenagem;
            }
            set
            {
                if (!object.Equals(this._idLocalDeArmazenagem, value))
                {
                    this._idLocalDeArmazenagem = value;
                    this.SendPropertyChanged("IdLocalDeArmazenagem");
                }
            }
        }

        /// <summary>
        /// The column name is taken from the property name IdClassificaoDeProduto exactly as
        /// written, so renaming the property changes the mapped column.
        /// </summary>
        [Column]
        public int? IdClassificaoDeProduto
        {
            get
            {
                return this._idClassificaoDeProduto;
            }
            set
            {
                if (!object.Equals(this._idClassificaoDeProduto, value))
                {
                    this._idClassificaoDeProduto = value;
                    this.SendPropertyChanged("IdClassificaoDeProduto");
                }
            }
        }

        [Column]
        public string Especificacoes
        {
            get
            {
                return this._especificacoes;
            }
            set
            {
                // Compared by value through object.Equals: "A" and "a" differ, and "" differs from
                // null, so either swap is stored and the call is made.
                if (!object.Equals(this._especificacoes, value))
                {
                    this._especificacoes = value;
                    this.SendPropertyChanged("Especificacoes");
                }
            }
        }

        [Column]
        public decimal ValorDesconto
        {
            get
            {
                return this._valorDesconto;
            }
            set
            {
                if (this._valorDesconto != value)
                {
                    this._valorDesconto = value;
                    this.SendPropertyChanged("ValorDesconto");
                }
            }
        }

        /// <summary>
        /// Set independently of Valor and ValorDesconto. With Valor 100 and ValorDesconto 10,
        /// ValorLiquido keeps whatever was last assigned to it.
        /// </summary>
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
        public string Destino
        {
            get
            {
                return this._destino;
            }
            set
            {
                // String compare through object.Equals, which is ordinal and case-sensitive, the
                // same as the != used in the other string setters.
                if (!object.Equals(this._destino, value))
                {
                    this._destino = value;
                    this.SendPropertyChanged("Destino");
                }
            }
        }

        /// <summary>
        /// Independent of ValorLiquido and ValorRateioFrete; any sum of them is left to callers.
        /// </summary>
        [Column]
        public decimal ValorFinalLiquido
        {
            get
            {
                return this._valorFinalLiquido;
            }
            set
            {
                if (this._valorFinalLiquido != value)
                {
                    this._valorFinalLiquido = value;
                    this.SendPropertyChanged("ValorFinalLiquido");
                }
            }
        }

        /// <summary>
        /// A stored share only; no setter splits the note's freight across items or updates
        /// ValorFrete when this changes.
        /// </summary>
        [Column]
        public decimal ValorRateioFrete
        {
            get
            {
                return this._valorRateioFrete;
            }
            set
            {
                if (this._valorRateioFrete != value)
                {
                    this._valorRateioFrete = value;
                    this.SendPropertyChanged("ValorRateioFrete");
                }
            }
        }

        /// <summary>
        /// Nullable link; null leaves the column NULL.
        /// </summary>
        [Column]
        public int? IdItemDeImobilizado
        {
            get
            {
                return this._idItemDeImobilizado;
            }
            set
            {
                if (!object.Equals(this._idItemDeImobilizado, value))
                {
                    this._idItemDeImobilizado = value;
                    this.SendPropertyChanged("IdItemDeImobilizado");
                }
            }
        }

        /// <summary>
        /// Non-nullable decimal, so an item without a reading stores 0.
        /// </summary>
        [Column]
        public decimal LeituraHorimetro
        {
            get
            {
                return this._leituraHorimetro;
            }
            set
            {
                if (this._leituraHorimetro != value)
                {
                    this._leituraHorimetro = value;
                    this.SendPropertyChanged("LeituraHorimetro");
                }
            }
        }

        /// <summary>
        /// Free text compared case-sensitively; a change in letter case alone is stored and the
        /// change call is made.
        /// </summary>
        [Column]
        public string Especialidade
        {
            get
            {
                return this._especialidade;
            }
            set
            {
                if (!object.Equals(this._especialidade, value))
                {
                    this._especialidade = value;
                    this.SendPropertyChanged("Especialidade");
                }
            }
        }

        /// <summary>
        /// ValorIcms, ValorIcmsSt and ValorIpi are independent columns; the GeraCredito* flags
        /// below do not change them.
        /// </summary>
        [Column]
        public decimal ValorIcms
        {
            get
            {
                return this._valorIcms;
            }
            set
            {
                if (this._valorIcms != value)
                {
                    this._valorIcms = value;
                    this.SendPropertyChanged("ValorIcms");
                }
            }
        }

        [Column]
        public decimal ValorIcmsSt
        {
            get
            {
                return this._valorIcmsSt;
            }
            set
            {
                if (this._valorIcmsSt != value)
                {
                    this._valorIcmsSt = value;
                    this.SendPropertyChanged("ValorIcmsSt");
                }
            }
        }

        [Column]
        public decimal ValorIpi
        {
            get
            {
                return this._valorIpi;
            }
            set
            {
                // Decimal compare: setting 0m over 0.00m is equal, so no change call is made.
                if (this._valorIpi != value)
                {
                    this._valorIpi = value;
                    this.SendPropertyChanged("ValorIpi");
                }
            }
        }

        /// <summary>
        /// The item-level ValorFrete sits next to ValorRateioFrete as a separate column; neither
        /// setter touches the other.
        /// </summary>
        [Column]
        public decimal ValorFrete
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

        /// <summary>
        /// Stored as given and defaults to 0; no setter adds it into ValorFinalLiquido or any other
        /// total.
        /// </summary>
        [Column]
        public decimal ValorSeguro
        {
            get
            {
                return this._valorSeguro;
            }
            set
            {
                if (this._valorSeguro != value)
                {
                    this._valorSeguro = value;
                    this.SendPropertyChanged("ValorSeguro");
                }
            }
        }

        [Column]
        public decimal ValorOutrasDespesas
        {
            get
            {
                return this._valorOutrasDespesas;
            }
            set
            {
                if (this._valorOutrasDespesas != value)
                {
                    this._valorOutrasDespesas = value;
                    this.SendPropertyChanged("ValorOutrasDespesas");
                }
            }
        }

        /// <summary>
        /// A single signed figure is stored as given; a negative value is accepted, since nothing
        /// checks the sign.
        /// </summary>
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
        /// Nullable int: clearing it to null is a change from any number and is stored.
        /// </summary>
        [Column]
        public int? CfopSaida
        {
            get
            {
                return this._cfopSaida;
            }
            set
            {
                if (!object.Equals(this._cfopSaida, value))
                {
                    this._cfopSaida = value;
                    this.SendPropertyChanged("CfopSaida");
                }
            }
        }

        /// <summary>
        /// Independent of CfopSaida; both may be set, null, or equal without any check here.
        /// </summary>
        [Column]
        public int? CfopEntrada
        {
            get
            {
                return this._cfopEntrada;
            }
            set
            {
                if (!object.Equals(this._cfopEntrada, value))
                {
                    this._cfopEntrada = value;
                    this.SendPropertyChanged("CfopEntrada");
                }
            }
        }

        /// <summary>
        /// Bool flags compare by value, so setting true twice makes only one change call.
        /// </summary>
        [Column]
        public bool GeraCreditoIcms
        {
            get
            {
                return this._geraCreditoIcms;
            }
            set
            {
                if (this._geraCreditoIcms != value)
                {
                    this._geraCreditoIcms = value;
                    this.SendPropertyChanged("GeraCreditoIcms");
                }
            }
        }

        [Column]
        public bool GeraCreditoIcmsSt
        {
            get
            {
                return this._geraCreditoIcmsSt;
            }
            set
            {
                if (this._geraCreditoIcmsSt != value)
                {
                    this._geraCreditoIcmsSt = value;
                    this.SendPropertyChanged("GeraCreditoIcmsSt");
                }
            }
        }

        /// <summary>
        /// Like the other two flags, this one is stored without reference to the matching tax
        /// amount; true with ValorIpi 0 is accepted.
        /// </summary>
        [Column]
        public bool GeraCreditoIpi
        {
            get
            {
                return this._geraCreditoIpi;
            }
            set
            {
                if (this._geraCreditoIpi != value)
                {
                    this._geraCreditoIpi = value;
                    this.SendPropertyChanged("GeraCreditoIpi");
                }
            }
        }

        /// <summary>
        /// The only nullable amount. object.Equals on boxed decimals ignores scale, so 2.0m to
        /// 2.00m is equal, while null to 0 is a change.
        /// </summary>
        [Column]
        public decimal? ValorLiquidoEmMoedaEstrangeira
        {
            get
            {
                return this._valorLiquidoEmMoedaEstrangeira;
            }
            set
            {
                if (!object.Equals(this._valorLiquidoEmMoedaEstrangeira, value))
                {
                    this._valorLiquidoEmMoedaEstrangeira = value;
                    this.SendPropertyChanged("ValorLiquidoEmMoedaEstrangeira");
                }
            }
        }

        /// <summary>
        /// Nullable client link kept alongside IdNota; no rule here ties the two together.
        /// </summary>
        [Column]
        public int? IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (!object.Equals(this._idCliente, value))
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        /// <summary>
        /// Stored independently of the other Valor fields; no setter subtracts it from any total.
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
        /// ValorPis, ValorPisSt, ValorCofins and ValorCofinsSt are four separate columns, all
        /// defaulting to 0 and each set on its own.
        /// </summary>
        [Column]
        public decimal ValorPis
        {
            get
            {
                return this._valorPis;
            }
            set
            {
                if (this._valorPis != value)
                {
                    this._valorPis = value;
                    this.SendPropertyChanged("ValorPis");
                }
            }
        }

        [Column]
        public decimal ValorPisSt
        {
            get
            {
                return this._valorPisSt;
            }
            set
            {
                if (this._valorPisSt != value)
                {
                    this._valorPisSt = value;
                    this.SendPropertyChanged("ValorPisSt");
                }
            }
        }

        [Column]
        public decimal ValorCofins
        {
            get
            {
                return this._valorCofins;
            }
            set
            {
                if (this._valorCofins != value)
                {
                    this._valorCofins = value;
                    this.SendPropertyChanged("ValorCofins");
                }
            }
        }

        [Column]
        public decimal ValorCofinsSt
        {
            get
            {
                return this._valorCofinsSt;
            }
            set
            {
                if (this._valorCofinsSt != value)
                {
                    this._valorCofinsSt = value;
                    this.SendPropertyChanged("ValorCofinsSt");
                }
            }
        }

        /// <summary>
        /// Codes held as strings; an empty string and null are different values here, and both are
        /// stored as given.
        /// </summary>
        [Column]
        public string CstIcmsOrigem
        {
            get
            {
                return this._cstIcmsOrigem;
            }
            set
            {
                if (!object.Equals(this._cstIcmsOrigem, value))
                {
                    this._cstIcmsOrigem = value;
                    this.SendPropertyChanged("CstIcmsOrigem");
                }
            }
        }

        [Column]
        public string CstIcmsDestino
        {
            get
            {
                return this._cstIcmsDestino;
            }
            set
            {
                // object.Equals on strings falls through to the string value compare, so two
                // separate instances with the same text count as equal and no call is made.
                if (!object.Equals(this._cstIcmsDestino, value))
                {
                    this._cstIcmsDestino = value;
                    this.SendPropertyChanged("CstIcmsDestino");
                }
            }
        }

        [Column]
        public string CstPis
        {
            get
            {
                return this._cstPis;
            }
            set
            {
                if (!object.Equals(this._cstPis, value))
                {
                    this._cstPis = value;
                    this.SendPropertyChanged("CstPis");
                }
            }
        }

        [Column]
        public string CstCofins
        {
            get
            {
                return this._cstCofins;
            }
            set
            {
                if (!object.Equals(this._cstCofins, value))
                {
                    this._cstCofins = value;
                    this.SendPropertyChanged("CstCofins");
                }
            }
        }

        /// <summary>
        /// The six ValorBc* properties hold stored values only; they are not derived from Valor or
        /// from the tax amounts.
        /// </summary>
        [Column]
        public decimal ValorBcIcms
        {
            get
            {
                return this._valorBcIcms;
            }
            set
            {
                if (this._valorBcIcms != value)
                {
                    this._valorBcIcms = value;
                    this.SendPropertyChanged("ValorBcIcms");
                }
            }
        }

        [Column]
        public decimal ValorBcIcmsSt
        {
            get
            {
                return this._valorBcIcmsSt;
            }
            set
            {
                if (this._valorBcIcmsSt != value)
                {
                    this._valorBcIcmsSt = value;
                    this.SendPropertyChanged("ValorBcIcmsSt");
                }
            }
        }

        /// <summary>
        /// Stored apart from ValorPis and AliquotaPis; changing this does not recompute ValorPis.
        /// </summary>
        [Column]
        public decimal ValorBcPis
        {
            get
            {
                return this._valorBcPis;
            }
            set
            {
                if (this._valorBcPis != value)
                {
                    this._valorBcPis = value;
                    this.SendPropertyChanged("ValorBcPis");
                }
            }
        }

        [Column]
        public decimal ValorBcPisSt
        {
            get
            {
                return this._valorBcPisSt;
            }
            set
            {
                if (this._valorBcPisSt != value)
                {
                    this._valorBcPisSt = value;
                    this.SendPropertyChanged("ValorBcPisSt");
                }
            }
        }

        [Column]
        public decimal ValorBcCofins
        {
            get
            {
                return this._valorBcCofins;
            }
            set
            {
                if (this._valorBcCofins != value)
                {
                    this._valorBcCofins = value;
                    this.SendPropertyChanged("ValorBcCofins");
                }
            }
        }

        [Column]
        public decimal ValorBcCofinsSt
        {
            get
            {
                return this._valorBcCofinsSt;
            }
            set
            {
                if (this._valorBcCofinsSt != value)
                {
                    this._valorBcCofinsSt = value;
                    this.SendPropertyChanged("ValorBcCofinsSt");
                }
            }
        }

        /// <summary>
        /// The six Aliquota* properties are stored as given, with no range check, so negative or
        /// very large values are accepted.
        /// </summary>
        [Column]
        public decimal AliquotaIcms
        {
            get
            {
                return this._aliquotaIcms;
            }
            set
            {
                if (this._aliquotaIcms != value)
                {
                    this._aliquotaIcms = value;
                    this.SendPropertyChanged("AliquotaIcms");
                }
            }
        }

        [Column]
        public decimal AliquotaIcmsSt
        {
            get
            {
                return this._aliquotaIcmsSt;
            }
            set
            {
                if (this._aliquotaIcmsSt != value)
                {
                    this._aliquotaIcmsSt = value;
                    this.SendPropertyChanged("AliquotaIcmsSt");
                }
            }
        }

        [Column]
        public decimal AliquotaPis
        {
            get
            {
                return this._aliquotaPis;
            }
            set
            {
                if (this._aliquotaPis != value)
                {
                    this._aliquotaPis = value;
                    this.SendPropertyChanged("AliquotaPis");
                }
            }
        }

        [Column]
        public decimal AliquotaPisSt
        {
            get
            {
                return this._aliquotaPisSt;
            }
            set
            {
                if (this._aliquotaPisSt != value)
                {
                    this._aliquotaPisSt = value;
                    this.SendPropertyChanged("AliquotaPisSt");
                }
            }
        }

        /// <summary>
        /// Setting this alone leaves ValorCofins and ValorBcCofins unchanged; callers recompute
        /// them if needed.
        /// </summary>
        [Column]
        public decimal AliquotaCofins
        {
            get
            {
                return this._aliquotaCofins;
            }
            set
            {
                if (this._aliquotaCofins != value)
                {
                    this._aliquotaCofins = value;
                    this.SendPropertyChanged("AliquotaCofins");
                }
            }
        }

        [Column]
        public decimal AliquotaCofinsSt
        {
            get
            {
                return this._aliquotaCofinsSt;
            }
            set
            {
                if (this._aliquotaCofinsSt != value)
                {
                    this._aliquotaCofinsSt = value;
                    this.SendPropertyChanged("AliquotaCofinsSt");
                }
            }
        }

        /// <summary>
        /// Free-text product code kept apart from IdItem; object.Equals compares it
        /// case-sensitively.
        /// </summary>
        [Column]
        public string CodigoDoProduto
        {
            get
            {
                return this._codigoDoProduto;
            }
            set
            {
                if (!object.Equals(this._codigoDoProduto, value))
                {
                    this._codigoDoProduto = value;
                    // Last mapped property. A new column needs its own private field, a Column
                    // attribute and a matching name literal in this call.
                    this.SendPropertyChanged("CodigoDoProduto");
                }
            }
        }
    }
}
