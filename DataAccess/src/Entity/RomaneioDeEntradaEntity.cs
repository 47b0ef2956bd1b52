/*
 * Holds one RomaneioDeEntrada row for LINQ to SQL. It covers entry date and time, storage place,
 * weighing and lot references, origin data, the weights, freight amounts and dates, moisture and
 * PMS readings, discard quantities, and SojaIntacta declaration and test results. No value is
 * computed here: derived amounts such as PesoLiquido or ValorLiquidoFrete are stored exactly as
 * assigned. Each property maps the column of its own name through its accessors. It compares the
 * incoming value with its private field and, on a difference, stores it and calls the inherited
 * SendPropertyChanged.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the RomaneioDeEntrada table (grain reception tickets). Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "RomaneioDeEntrada")]
    public class RomaneioDeEntradaEntity : BasicEntity
    {
        /// <summary>
        /// Backing fields are hidden from debugger windows. On a new entity each nullable field
        /// starts as null, and each value-type field starts at its default: 0, false, 0m or
        /// DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _horaDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idLocalDeArmazenagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idPesagem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _nomeDoMotorista;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idItemDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLote;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _safra;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idLavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idFazenda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idProdutor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroRomaneioOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroNotaFiscalOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTabelaDeClassificacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idUsuario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _numeroDeContentores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<decimal> _pesoPorContentor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _tara;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoLiquido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoDesconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoLimpoESeco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorUnitario;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idTransportadora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoConhecimento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoBaseFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _fretePorTonelada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBrutoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _pesoBaseDescontoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _precoReferenciaDescontoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDescontoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquidoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<System.DateTime> _dataFechamentoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idContaDebitoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCentroDeCustoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idDeterminacaoDeUmidade;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pMSUmido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _pMSSeco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _declarouSojaIntacta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDescartePreLimpeza;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDescarteDeColheita;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _quantidadeDescarteDeEmbalamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroTesteSojaIntacta;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _testeSojaIntactaPositivo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAutorizacaoDePagamentoDoFrete;

        /// <summary>
        /// Database-generated key. LINQ to SQL leaves it out of the INSERT and writes the new value
        /// back through this setter, so a new ticket moves from 0 to its key and raises the change
        /// for Id.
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
                    // The name passed is a literal, so it must be edited by hand whenever the
                    // property is renamed.
                    this.SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Version column. LINQ to SQL includes it in update and delete conditions to detect a row
        /// changed elsewhere, and refreshes it after each write. object.Equals on byte arrays
        /// compares references, so a new array with the same bytes still counts as a change, while
        /// null to null does not.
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
        /// Entry date and entry time are two separate DateTime columns. Each setter compares the
        /// whole value by ticks, so a HoraDaEntrada that differs only in its date part still counts
        /// as a change.
        /// </summary>
        [Column]
        public System.DateTime DataDaEntrada
        {
            get
            {
                return this._dataDaEntrada;
            }
            set
            {
                if (this._dataDaEntrada != value)
                {
                    this._dataDaEntrada = value;
                    this.SendPropertyChanged("DataDaEntrada");
                }
            }
        }

        /// <summary>
        /// A full DateTime, not a TimeSpan. Two values with equal ticks but a different Kind
        /// compare equal and raise nothing.
        /// </summary>
        [Column]
        public System.DateTime HoraDaEntrada
        {
            get
            {
                return this._horaDaEntrada;
            }
            set
            {
                if (this._horaDaEntrada != value)
                {
                    this._horaDaEntrada = value;
                    this.SendPropertyChanged("HoraDaEntrada");
                }
            }
        }

        /// <summary>
        /// A required reference held as a non-nullable int. It reads 0 until assigned, and a
        /// database NULL cannot be loaded into it.
        /// </summary>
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

        /// <summary>
        /// Optional reference. Null and 0 differ under the lifted comparison, so replacing null
        /// with 0 stores the value and notifies.
        /// </summary>
        [Column]
        public System.Nullable<int> IdPesagem
        {
            get
            {
                return this._idPesagem;
            }
            set
            {
                if (this._idPesagem != value)
                {
                    this._idPesagem = value;
                    this.SendPropertyChanged("IdPesagem");
                }
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison: 'abc' to 'ABC' notifies, and so does null to an
        /// empty string.
        /// </summary>
        [Column]
        public string NomeDoMotorista
        {
            get
            {
                return this._nomeDoMotorista;
            }
            set
            {
                if (this._nomeDoMotorista != value)
                {
                    this._nomeDoMotorista = value;
                    this.SendPropertyChanged("NomeDoMotorista");
                }
            }
        }

        /// <summary>
        /// Non-nullable, like IdAnoAgricola and IdUsuario below, so it starts at 0 on a new object.
        /// </summary>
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
        /// Nullable, so a ticket may have no lot. Two nulls compare equal and raise nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> IdLote
        {
            get
            {
                return this._idLote;
            }
            set
            {
                if (this._idLote != value)
                {
                    this._idLote = value;
                    this.SendPropertyChanged("IdLote");
                }
            }
        }

        /// <summary>
        /// Numeric companion of the text column Safra. This class does not keep the two consistent.
        /// </summary>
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
        /// Free text. Any string, including null, is stored exactly as given.
        /// </summary>
        [Column]
        public string Safra
        {
            get
            {
                return this._safra;
            }
            set
            {
                if (this._safra != value)
                {
                    this._safra = value;
                    this.SendPropertyChanged("Safra");
                }
            }
        }

        /// <summary>
        /// Any string is accepted. The nullable origin columns that follow are not tied to its
        /// value by this class.
        /// </summary>
        [Column]
        public string TipoDeOrigem
        {
            get
            {
                return this._tipoDeOrigem;
            }
            set
            {
                if (this._tipoDeOrigem != value)
                {
                    this._tipoDeOrigem = value;
                    this.SendPropertyChanged("TipoDeOrigem");
                }
            }
        }

        /// <summary>
        /// IdLavoura, IdFazenda and IdProdutor are each optional and set independently. Any mix of
        /// null and non-null values is accepted here.
        /// </summary>
        [Column]
        public System.Nullable<int> IdLavoura
        {
            get
            {
                return this._idLavoura;
            }
            set
            {
                if (this._idLavoura != value)
                {
                    this._idLavoura = value;
                    this.SendPropertyChanged("IdLavoura");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdFazenda
        {
            get
            {
                return this._idFazenda;
            }
            set
            {
                if (this._idFazenda != value)
                {
                    this._idFazenda = value;
                    this.SendPropertyChanged("IdFazenda");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdProdutor
        {
            get
            {
                return this._idProdutor;
            }
            set
            {
                if (this._idProdutor != value)
                {
                    this._idProdutor = value;
                    this.SendPropertyChanged("IdProdutor");
                }
            }
        }

        /// <summary>
        /// A number held as a nullable int, unlike NumeroNotaFiscalOrigem, which is text. The int
        /// form drops leading zeros, so 007 is stored as 7.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroRomaneioOrigem
        {
            get
            {
                return this._numeroRomaneioOrigem;
            }
            set
            {
                if (this._numeroRomaneioOrigem != value)
                {
                    this._numeroRomaneioOrigem = value;
                    this.SendPropertyChanged("NumeroRomaneioOrigem");
                }
            }
        }

        /// <summary>
        /// As a string it keeps leading zeros, so '007' and '7' are different values here.
        /// </summary>
        [Column]
        public string NumeroNotaFiscalOrigem
        {
            get
            {
                return this._numeroNotaFiscalOrigem;
            }
            set
            {
                if (this._numeroNotaFiscalOrigem != value)
                {
                    this._numeroNotaFiscalOrigem = value;
                    this.SendPropertyChanged("NumeroNotaFiscalOrigem");
                }
            }
        }

        /// <summary>
        /// Optional reference, null on a new entity. Null to a number, or a number to null,
        /// notifies.
        /// </summary>
        [Column]
        public System.Nullable<int> IdTabelaDeClassificacao
        {
            get
            {
                return this._idTabelaDeClassificacao;
            }
            set
            {
                if (this._idTabelaDeClassificacao != value)
                {
                    this._idTabelaDeClassificacao = value;
                    this.SendPropertyChanged("IdTabelaDeClassificacao");
                }
            }
        }

        /// <summary>
        /// Non-nullable. It starts at 0, and a database NULL cannot be loaded into it.
        /// </summary>
        [Column]
        public int IdUsuario
        {
            get
            {
                return this._idUsuario;
            }
            set
            {
                if (this._idUsuario != value)
                {
                    this._idUsuario = value;
                    this.SendPropertyChanged("IdUsuario");
                }
            }
        }

        /// <summary>
        /// Container count and per-container weight are stored independently. Their product is
        /// neither computed nor compared with any weight field in this class.
        /// </summary>
        [Column]
        public System.Nullable<int> NumeroDeContentores
        {
            get
            {
                return this._numeroDeContentores;
            }
            set
            {
                if (this._numeroDeContentores != value)
                {
                    this._numeroDeContentores = value;
                    this.SendPropertyChanged("NumeroDeContentores");
                }
            }
        }

        /// <summary>
        /// Nullable decimal. 25.0m to 25.00m is not a change, so the field keeps the earlier scale,
        /// while null to 0m is a change.
        /// </summary>
        [Column]
        public System.Nullable<decimal> PesoPorContentor
        {
            get
            {
                return this._pesoPorContentor;
            }
            set
            {
                if (this._pesoPorContentor != value)
                {
                    this._pesoPorContentor = value;
                    this.SendPropertyChanged("PesoPorContentor");
                }
            }
        }

        /// <summary>
        /// Weights are whole-number ints, so a fractional weight must be converted before
        /// assignment. PesoBruto, Tara, PesoLiquido, PesoDesconto and PesoLimpoESeco are each set
        /// on their own, and no relation among them is enforced here; for example, 30000 and 12000
        /// can sit beside any PesoLiquido.
        /// </summary>
        [Column]
        public int PesoBruto
        {
            get
            {
                return this._pesoBruto;
            }
            set
            {
                if (this._pesoBruto != value)
                {
                    this._pesoBruto = value;
                    this.SendPropertyChanged("PesoBruto");
                }
            }
        }

        /// <summary>
        /// Assigned separately from PesoBruto. Changing one leaves the others untouched.
        /// </summary>
        [Column]
        public int Tara
        {
            get
            {
                return this._tara;
            }
            set
            {
                if (this._tara != value)
                {
                    this._tara = value;
                    this.SendPropertyChanged("Tara");
                }
            }
        }

        /// <summary>
        /// Stored as given, not computed. Each weight assignment calls SendPropertyChanged on its
        /// own, so a caller updating several weights produces one call per changed property.
        /// </summary>
        [Column]
        public int PesoLiquido
        {
            get
            {
                return this._pesoLiquido;
            }
            set
            {
                if (this._pesoLiquido != value)
                {
                    this._pesoLiquido = value;
                    this.SendPropertyChanged("PesoLiquido");
                }
            }
        }

        /// <summary>
        /// A whole-number discount weight. A new entity holds 0 until it is set.
        /// </summary>
        [Column]
        public int PesoDesconto
        {
            get
            {
                return this._pesoDesconto;
            }
            set
            {
                if (this._pesoDesconto != value)
                {
                    this._pesoDesconto = value;
                    this.SendPropertyChanged("PesoDesconto");
                }
            }
        }

        /// <summary>
        /// Stored, not derived from PesoLiquido and PesoDesconto. Changing those does not update
        /// it.
        /// </summary>
        [Column]
        public int PesoLimpoESeco
        {
            get
            {
                return this._pesoLimpoESeco;
            }
            set
            {
                if (this._pesoLimpoESeco != value)
                {
                    this._pesoLimpoESeco = value;
                    this.SendPropertyChanged("PesoLimpoESeco");
                }
            }
        }

        /// <summary>
        /// Free text compared ordinally, so trailing spaces or letter case alone count as a change.
        /// </summary>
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

        /// <summary>
        /// Decimal comparison ignores scale, so 1.5m to 1.50m raises nothing and the field keeps
        /// 1.5m.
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
        /// Optional carrier reference. Null on a new entity, and null to 0 counts as a change.
        /// </summary>
        [Column]
        public System.Nullable<int> IdTransportadora
        {
            get
            {
                return this._idTransportadora;
            }
            set
            {
                if (this._idTransportadora != value)
                {
                    this._idTransportadora = value;
                    this.SendPropertyChanged("IdTransportadora");
                }
            }
        }

        /// <summary>
        /// String, so leading zeros and letter case are kept exactly and matter to the comparison.
        /// </summary>
        [Column]
        public string NumeroDoConhecimento
        {
            get
            {
                return this._numeroDoConhecimento;
            }
            set
            {
                if (this._numeroDoConhecimento != value)
                {
                    this._numeroDoConhecimento = value;
                    this.SendPropertyChanged("NumeroDoConhecimento");
                }
            }
        }

        /// <summary>
        /// The freight inputs and results (this base weight, FretePorTonelada, ValorBrutoFrete and
        /// the discount fields) are plain stored values. This class performs none of the freight
        /// arithmetic.
        /// </summary>
        [Column]
        public int PesoBaseFrete
        {
            get
            {
                return this._pesoBaseFrete;
            }
            set
            {
                if (this._pesoBaseFrete != value)
                {
                    this._pesoBaseFrete = value;
                    this.SendPropertyChanged("PesoBaseFrete");
                }
            }
        }

        /// <summary>
        /// Decimal rate. A value equal in number but written with another scale is not a change.
        /// </summary>
        [Column]
        public decimal FretePorTonelada
        {
            get
            {
                return this._fretePorTonelada;
            }
            set
            {
                if (this._fretePorTonelada != value)
                {
                    this._fretePorTonelada = value;
                    this.SendPropertyChanged("FretePorTonelada");
                }
            }
        }

        /// <summary>
        /// Stored as given. It is not recomputed when PesoBaseFrete or FretePorTonelada changes.
        /// </summary>
        [Column]
        public decimal ValorBrutoFrete
        {
            get
            {
                return this._valorBrutoFrete;
            }
            set
            {
                if (this._valorBrutoFrete != value)
                {
                    this._valorBrutoFrete = value;
                    this.SendPropertyChanged("ValorBrutoFrete");
                }
            }
        }

        /// <summary>
        /// Whole-number weight, independent of PesoBaseFrete in this class.
        /// </summary>
        [Column]
        public int PesoBaseDescontoFrete
        {
            get
            {
                return this._pesoBaseDescontoFrete;
            }
            set
            {
                if (this._pesoBaseDescontoFrete != value)
                {
                    this._pesoBaseDescontoFrete = value;
                    this.SendPropertyChanged("PesoBaseDescontoFrete");
                }
            }
        }

        /// <summary>
        /// Decimal reference price, stored without any check of sign or range.
        /// </summary>
        [Column]
        public decimal PrecoReferenciaDescontoFrete
        {
            get
            {
                return this._precoReferenciaDescontoFrete;
            }
            set
            {
                if (this._precoReferenciaDescontoFrete != value)
                {
                    this._precoReferenciaDescontoFrete = value;
                    this.SendPropertyChanged("PrecoReferenciaDescontoFrete");
                }
            }
        }

        /// <summary>
        /// Set directly. It is not derived from PesoBaseDescontoFrete and
        /// PrecoReferenciaDescontoFrete here.
        /// </summary>
        [Column]
        public decimal ValorDescontoFrete
        {
            get
            {
                return this._valorDescontoFrete;
            }
            set
            {
                if (this._valorDescontoFrete != value)
                {
                    this._valorDescontoFrete = value;
                    this.SendPropertyChanged("ValorDescontoFrete");
                }
            }
        }

        /// <summary>
        /// Not derived from ValorBrutoFrete and ValorDescontoFrete here. Changing either of them
        /// leaves this value as it was.
        /// </summary>
        [Column]
        public decimal ValorLiquidoFrete
        {
            get
            {
                return this._valorLiquidoFrete;
            }
            set
            {
                if (this._valorLiquidoFrete != value)
                {
                    this._valorLiquidoFrete = value;
                    this.SendPropertyChanged("ValorLiquidoFrete");
                }
            }
        }

        /// <summary>
        /// Null until a date is assigned. The lifted comparison treats null to any date as a change
        /// and two nulls as equal.
        /// </summary>
        [Column]
        public System.Nullable<System.DateTime> DataFechamentoFrete
        {
            get
            {
                return this._dataFechamentoFrete;
            }
            set
            {
                if (this._dataFechamentoFrete != value)
                {
                    this._dataFechamentoFrete = value;
                    this.SendPropertyChanged("DataFechamentoFrete");
                }
            }
        }

        /// <summary>
        /// Optional account reference for the freight. Null and 0 are different values to this
        /// setter.
        /// </summary>
        [Column]
        public System.Nullable<int> IdContaDebitoFrete
        {
            get
            {
                return this._idContaDebitoFrete;
            }
            set
            {
                if (this._idContaDebitoFrete != value)
                {
                    this._idContaDebitoFrete = value;
                    this.SendPropertyChanged("IdContaDebitoFrete");
                }
            }
        }

        /// <summary>
        /// Optional, and separate from any cost-centre value elsewhere. This class links it to
        /// nothing.
        /// </summary>
        [Column]
        public System.Nullable<int> IdCentroDeCustoFrete
        {
            get
            {
                return this._idCentroDeCustoFrete;
            }
            set
            {
                if (this._idCentroDeCustoFrete != value)
                {
                    this._idCentroDeCustoFrete = value;
                    this.SendPropertyChanged("IdCentroDeCustoFrete");
                }
            }
        }

        /// <summary>
        /// Optional reference. A new entity holds null here.
        /// </summary>
        [Column]
        public System.Nullable<int> IdDeterminacaoDeUmidade
        {
            get
            {
                return this._idDeterminacaoDeUmidade;
            }
            set
            {
                if (this._idDeterminacaoDeUmidade != value)
                {
                    this._idDeterminacaoDeUmidade = value;
                    this.SendPropertyChanged("IdDeterminacaoDeUmidade");
                }
            }
        }

        /// <summary>
        /// PMSUmido and PMSSeco are nullable ints. Null means no reading, and 0 is a distinct
        /// stored value.
        /// </summary>
        [Column]
        public System.Nullable<int> PMSUmido
        {
            get
            {
                return this._pMSUmido;
            }
            set
            {
                if (this._pMSUmido != value)
                {
                    this._pMSUmido = value;
                    this.SendPropertyChanged("PMSUmido");
                }
            }
        }

        /// <summary>
        /// Set independently of PMSUmido. No relation between the two is enforced here.
        /// </summary>
        [Column]
        public System.Nullable<int> PMSSeco
        {
            get
            {
                return this._pMSSeco;
            }
            set
            {
                if (this._pMSSeco != value)
                {
                    this._pMSSeco = value;
                    this.SendPropertyChanged("PMSSeco");
                }
            }
        }

        /// <summary>
        /// Defaults to false, so assigning false to a fresh entity raises nothing.
        /// </summary>
        [Column]
        public bool DeclarouSojaIntacta
        {
            get
            {
                return this._declarouSojaIntacta;
            }
            set
            {
                if (this._declarouSojaIntacta != value)
                {
                    this._declarouSojaIntacta = value;
                    this.SendPropertyChanged("DeclarouSojaIntacta");
                }
            }
        }

        /// <summary>
        /// The three discard quantities are decimals compared by numeric value. 2m to 2.000m raises
        /// nothing and keeps the old scale.
        /// </summary>
        [Column]
        public decimal QuantidadeDescartePreLimpeza
        {
            get
            {
                return this._quantidadeDescartePreLimpeza;
            }
            set
            {
                if (this._quantidadeDescartePreLimpeza != value)
                {
                    this._quantidadeDescartePreLimpeza = value;
                    this.SendPropertyChanged("QuantidadeDescartePreLimpeza");
                }
            }
        }

        [Column]
        public decimal QuantidadeDescarteDeColheita
        {
            get
            {
                return this._quantidadeDescarteDeColheita;
            }
            set
            {
                if (this._quantidadeDescarteDeColheita != value)
                {
                    this._quantidadeDescarteDeColheita = value;
                    this.SendPropertyChanged("QuantidadeDescarteDeColheita");
                }
            }
        }

        [Column]
        public decimal QuantidadeDescarteDeEmbalamento
        {
            get
            {
                return this._quantidadeDescarteDeEmbalamento;
            }
            set
            {
                if (this._quantidadeDescarteDeEmbalamento != value)
                {
                    this._quantidadeDescarteDeEmbalamento = value;
                    this.SendPropertyChanged("QuantidadeDescarteDeEmbalamento");
                }
            }
        }

        /// <summary>
        /// Text, so leading zeros and case are kept and compared exactly.
        /// </summary>
        [Column]
        public string NumeroTesteSojaIntacta
        {
            get
            {
                return this._numeroTesteSojaIntacta;
            }
            set
            {
                if (this._numeroTesteSojaIntacta != value)
                {
                    this._numeroTesteSojaIntacta = value;
                    this.SendPropertyChanged("NumeroTesteSojaIntacta");
                }
            }
        }

        /// <summary>
        /// Separate from DeclarouSojaIntacta. Both default to false, and this class does not relate
        /// one to the other.
        /// </summary>
        [Column]
        public bool TesteSojaIntactaPositivo
        {
            get
            {
                return this._testeSojaIntactaPositivo;
            }
            set
            {
                if (this._testeSojaIntactaPositivo != value)
                {
                    this._testeSojaIntactaPositivo = value;
                    this.SendPropertyChanged("TesteSojaIntactaPositivo");
                }
            }
        }

        /// <summary>
        /// Optional reference, null until set. A change between null and any number, including 0,
        /// stores the value and notifies.
        /// </summary>
        [Column]
        public System.Nullable<int> IdAutorizacaoDePagamentoDoFrete
        {
            get
            {
                return this._idAutorizacaoDePagamentoDoFrete;
            }
            set
            {
                if (this._idAutorizacaoDePagamentoDoFrete != value)
                {
                    this._idAutorizacaoDePagamentoDoFrete = value;
                    this.SendPropertyChanged("IdAutorizacaoDePagamentoDoFrete");
                }
            }
        }
    }
}
