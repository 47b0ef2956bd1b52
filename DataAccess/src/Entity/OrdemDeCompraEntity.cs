/*
 * Holds one OrdemDeCompra row for LINQ to SQL, with a database-generated Id and a TimeStamp
 * version column checked on update and delete. Each property keeps a hidden field and a setter
 * that writes it and calls SendPropertyChanged with its own name only when != reports a
 * difference. The monetary columns are stored independently, and nothing here derives one from
 * another. The DeEntrega, DeFaturamento and DeCobranca values are three parallel groups of plain
 * strings, with no copying or checking between groups. The ids that may be absent are nullable
 * ints.
 */
using Domain.entity;
using System.Data.Linq.Mapping;
using System.Diagnostics;

namespace DataAccess.Entity
{
    /// <summary>
    /// Maps the OrdemDeCompra table. Setters raise the change only when the value differs.
    /// </summary>
    [Table(Name = "OrdemDeCompra")]
    public class OrdemDeCompraEntity : BasicEntity
    {
        /// <summary>
        /// These fields are hidden from the debugger, so only the properties show. No Column names
        /// a Storage field, so loading a row runs every setter. Until a value is set or loaded, the
        /// int and decimal fields hold 0, the bool fields false, DataDeElaboracao
        /// DateTime.MinValue, and the strings and nullable ids null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] _timeStamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idEmpresa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idFornecedor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime _dataDeElaboracao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDoPedido;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _origem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idOrigem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _idMoeda;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorAtualEmMoedaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorDaVariacaoCambial;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tipoDeOrdem;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _titulo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _situacao;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idMapa;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _prazoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _condicaoDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _formaDePagamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCultura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idUnidadeDeNegocio;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idCliente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idEmpenho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _idAnoAgricola;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _total;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _desconto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorLiquidoEmMoedaCorrente;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _paga;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _tag1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _variacaoPercentualPermitida;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid _uid;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairroDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _roteiroDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cidadeDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _estadoDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDeEntrega;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairroDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cidadeDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _estadoDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDeFaturamento;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _enderecoDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _numeroDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _complementoDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _bairroDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cidadeDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _estadoDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _cepDeCobranca;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _inscricaoEstadual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _dadosBancarios;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _valorBruto;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isContratoDeServicosInterno;

        /// <summary>
        /// The database assigns the key on insert. LINQ to SQL writes it back through this setter
        /// after SubmitChanges, so a new order reads 0 until then.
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
        /// IsVersion puts this value in the WHERE clause of updates and deletes. If the row changed
        /// in the database since loading, SubmitChanges raises a ChangeConflictException rather
        /// than overwriting it.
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
                // object.Equals compares arrays by reference. An identical copy of the bytes still
                // counts as a change; the same instance does not.
                if (!object.Equals(this._timeStamp, value))
                {
                    this._timeStamp = value;
                    this.SendPropertyChanged("TimeStamp");
                }
            }
        }

        [Column]
        public int IdEmpresa
        {
            get
            {
                return this._idEmpresa;
            }
            set
            {
                // The column is non-nullable. A database NULL here would fail to load into an int,
                // and an unset value reads as 0.
                if (this._idEmpresa != value)
                {
                    this._idEmpresa = value;
                    this.SendPropertyChanged("IdEmpresa");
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
        public System.DateTime DataDeElaboracao
        {
            get
            {
                return this._dataDeElaboracao;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind. A value equal in ticks but marked
                // with another Kind raises no change, and the old Kind stays.
                if (this._dataDeElaboracao != value)
                {
                    this._dataDeElaboracao = value;
                    this.SendPropertyChanged("DataDeElaboracao");
                }
            }
        }

        [Column]
        public string NumeroDoPedido
        {
            get
            {
                return this._numeroDoPedido;
            }
            set
            {
                // The value is kept as text, not a number. "007" and "7" are different values, and
                // leading zeros or other characters survive.
                if (this._numeroDoPedido != value)
                {
                    this._numeroDoPedido = value;
                    this.SendPropertyChanged("NumeroDoPedido");
                }
            }
        }

        /// <summary>
        /// Origem and IdOrigem are separate columns with independent setters. Changing one neither
        /// clears nor checks the other.
        /// </summary>
        [Column]
        public string Origem
        {
            get
            {
                return this._origem;
            }
            set
            {
                if (this._origem != value)
                {
                    this._origem = value;
                    this.SendPropertyChanged("Origem");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdOrigem
        {
            get
            {
                return this._idOrigem;
            }
            set
            {
                // Lifted != on Nullable<int> treats null as different from every value. Moving
                // from null to 0 raises a change, while two nulls compare equal.
                if (this._idOrigem != value)
                {
                    this._idOrigem = value;
                    this.SendPropertyChanged("IdOrigem");
                }
            }
        }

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

        [Column]
        public decimal ValorAtualEmMoedaCorrente
        {
            get
            {
                return this._valorAtualEmMoedaCorrente;
            }
            set
            {
                // Decimal != compares numeric value and ignores scale. Writing 10.00m over 10.0m
                // raises no change, and the stored value keeps scale 1, which can show up when it
                // is formatted.
                if (this._valorAtualEmMoedaCorrente != value)
                {
                    this._valorAtualEmMoedaCorrente = value;
                    this.SendPropertyChanged("ValorAtualEmMoedaCorrente");
                }
            }
        }

        [Column]
        public decimal ValorDaVariacaoCambial
        {
            get
            {
                return this._valorDaVariacaoCambial;
            }
            set
            {
                // This value is stored as given, with no link to ValorAtualEmMoedaCorrente or
                // IdMoeda. A negative amount is accepted like any other.
                if (this._valorDaVariacaoCambial != value)
                {
                    this._valorDaVariacaoCambial = value;
                    this.SendPropertyChanged("ValorDaVariacaoCambial");
                }
            }
        }

        [Column]
        public string TipoDeOrdem
        {
            get
            {
                return this._tipoDeOrdem;
            }
            set
            {
                if (this._tipoDeOrdem != value)
                {
                    // The comparison is ordinal and case-sensitive. Values that differ only in
                    // letter case count as different.
                    this._tipoDeOrdem = value;
                    this.SendPropertyChanged("TipoDeOrdem");
                }
            }
        }

        [Column]
        public string Titulo
        {
            get
            {
                return this._titulo;
            }
            set
            {
                if (this._titulo != value)
                {
                    this._titulo = value;
                    this.SendPropertyChanged("Titulo");
                }
            }
        }

        [Column]
        public int Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                // Situacao is stored as a bare int with no range check. Any value, negative
                // included, is accepted.
                if (this._situacao != value)
                {
                    this._situacao = value;
                    this.SendPropertyChanged("Situacao");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdMapa
        {
            get
            {
                return this._idMapa;
            }
            set
            {
                // Nullable like the other optional ids. Null means no value, which is distinct
                // from 0.
                if (this._idMapa != value)
                {
                    this._idMapa = value;
                    this.SendPropertyChanged("IdMapa");
                }
            }
        }

        [Column]
        public string PrazoDeEntrega
        {
            get
            {
                return this._prazoDeEntrega;
            }
            set
            {
                // The value is free text, not a date or a number. Any ordering or arithmetic on it
                // needs parsing elsewhere.
                if (this._prazoDeEntrega != value)
                {
                    this._prazoDeEntrega = value;
                    this.SendPropertyChanged("PrazoDeEntrega");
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
                // No length is checked here. The database column decides what length it accepts,
                // and an oversized value only shows up when changes are submitted.
                if (this._observacoes != value)
                {
                    this._observacoes = value;
                    this.SendPropertyChanged("Observacoes");
                }
            }
        }

        [Column]
        public string CondicaoDePagamento
        {
            get
            {
                return this._condicaoDePagamento;
            }
            set
            {
                // CondicaoDePagamento and FormaDePagamento are separate free-text columns. Setting
                // one leaves the other as it was.
                if (this._condicaoDePagamento != value)
                {
                    this._condicaoDePagamento = value;
                    this.SendPropertyChanged("CondicaoDePagamento");
                }
            }
        }

        [Column]
        public string FormaDePagamento
        {
            get
            {
                return this._formaDePagamento;
            }
            set
            {
                if (this._formaDePagamento != value)
                {
                    this._formaDePagamento = value;
                    this.SendPropertyChanged("FormaDePagamento");
                }
            }
        }

        [Column]
        public string EnderecoDeEntrega
        {
            get
            {
                return this._enderecoDeEntrega;
            }
            set
            {
                // EnderecoDeEntrega opens the DeEntrega group, together with ComplementoDeEntrega,
                // NumeroDeEntrega, BairroDeEntrega, RoteiroDeEntrega, CidadeDeEntrega,
                // EstadoDeEntrega and CepDeEntrega. Each is its own column and setter, so editing
                // an address raises one notification per field that actually changed.
                if (this._enderecoDeEntrega != value)
                {
                    this._enderecoDeEntrega = value;
                    this.SendPropertyChanged("EnderecoDeEntrega");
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
                // IdCultura, IdUnidadeDeNegocio, IdCliente, IdEmpenho and IdAnoAgricola are
                // independent nullable ids. None requires another to be set.
                if (this._idCultura != value)
                {
                    this._idCultura = value;
                    this.SendPropertyChanged("IdCultura");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdUnidadeDeNegocio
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

        [Column]
        public System.Nullable<int> IdCliente
        {
            get
            {
                return this._idCliente;
            }
            set
            {
                if (this._idCliente != value)
                {
                    this._idCliente = value;
                    this.SendPropertyChanged("IdCliente");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdEmpenho
        {
            get
            {
                return this._idEmpenho;
            }
            set
            {
                if (this._idEmpenho != value)
                {
                    this._idEmpenho = value;
                    this.SendPropertyChanged("IdEmpenho");
                }
            }
        }

        [Column]
        public System.Nullable<int> IdAnoAgricola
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

        [Column]
        public decimal Total
        {
            get
            {
                return this._total;
            }
            set
            {
                // Total, Desconto, ValorBruto and ValorLiquidoEmMoedaCorrente are separate stored
                // values. For example, setting Total to 100 and Desconto to 10 leaves
                // ValorLiquidoEmMoedaCorrente at its previous value rather than making it 90.
                if (this._total != value)
                {
                    this._total = value;
                    this.SendPropertyChanged("Total");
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
                if (this._desconto != value)
                {
                    this._desconto = value;
                    this.SendPropertyChanged("Desconto");
                }
            }
        }

        [Column]
        public decimal ValorLiquidoEmMoedaCorrente
        {
            get
            {
                return this._valorLiquidoEmMoedaCorrente;
            }
            set
            {
                // Decimal comparison ignores trailing zeros. Assigning 90.00m over 90m is not a
                // change, and the stored scale stays as first set.
                if (this._valorLiquidoEmMoedaCorrente != value)
                {
                    this._valorLiquidoEmMoedaCorrente = value;
                    this.SendPropertyChanged("ValorLiquidoEmMoedaCorrente");
                }
            }
        }

        [Column]
        public bool Paga
        {
            get
            {
                return this._paga;
            }
            set
            {
                // This bool column reads false until it is set or loaded. Only a true-to-false or
                // false-to-true switch raises a change.
                if (this._paga != value)
                {
                    this._paga = value;
                    this.SendPropertyChanged("Paga");
                }
            }
        }

        [Column]
        public string Tag1
        {
            get
            {
                return this._tag1;
            }
            set
            {
                // Tag1 is plain text, compared ordinally and case-sensitively.
                if (this._tag1 != value)
                {
                    this._tag1 = value;
                    this.SendPropertyChanged("Tag1");
                }
            }
        }

        [Column]
        public decimal VariacaoPercentualPermitida
        {
            get
            {
                return this._variacaoPercentualPermitida;
            }
            set
            {
                // No range or sign check happens here. The value is stored exactly as assigned.
                if (this._variacaoPercentualPermitida != value)
                {
                    this._variacaoPercentualPermitida = value;
                    this.SendPropertyChanged("VariacaoPercentualPermitida");
                }
            }
        }

        [Column]
        public System.Guid Uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                // Guid != compares by value, so only a different identifier raises a change.
                // Nothing in this class generates a value.
                if (this._uid != value)
                {
                    this._uid = value;
                    this.SendPropertyChanged("Uid");
                }
            }
        }

        [Column]
        public string ComplementoDeEntrega
        {
            get
            {
                return this._complementoDeEntrega;
            }
            set
            {
                if (this._complementoDeEntrega != value)
                {
                    this._complementoDeEntrega = value;
                    this.SendPropertyChanged("ComplementoDeEntrega");
                }
            }
        }

        [Column]
        public string NumeroDeEntrega
        {
            get
            {
                return this._numeroDeEntrega;
            }
            set
            {
                // The value is kept as text, so characters other than digits are accepted and
                // leading zeros are kept.
                if (this._numeroDeEntrega != value)
                {
                    this._numeroDeEntrega = value;
                    this.SendPropertyChanged("NumeroDeEntrega");
                }
            }
        }

        [Column]
        public string BairroDeEntrega
        {
            get
            {
                return this._bairroDeEntrega;
            }
            set
            {
                if (this._bairroDeEntrega != value)
                {
                    this._bairroDeEntrega = value;
                    this.SendPropertyChanged("BairroDeEntrega");
                }
            }
        }

        [Column]
        public string RoteiroDeEntrega
        {
            get
            {
                return this._roteiroDeEntrega;
            }
            set
            {
                // Only the DeEntrega group has a Roteiro column; the DeFaturamento and DeCobranca
                // groups have no counterpart.
                if (this._roteiroDeEntrega != value)
                {
                    this._roteiroDeEntrega = value;
                    this.SendPropertyChanged("RoteiroDeEntrega");
                }
            }
        }

        [Column]
        public string CidadeDeEntrega
        {
            get
            {
                return this._cidadeDeEntrega;
            }
            set
            {
                if (this._cidadeDeEntrega != value)
                {
                    this._cidadeDeEntrega = value;
                    this.SendPropertyChanged("CidadeDeEntrega");
                }
            }
        }

        [Column]
        public string EstadoDeEntrega
        {
            get
            {
                return this._estadoDeEntrega;
            }
            set
            {
                if (this._estadoDeEntrega != value)
                {
                    this._estadoDeEntrega = value;
                    this.SendPropertyChanged("EstadoDeEntrega");
                }
            }
        }

        [Column]
        public string CepDeEntrega
        {
            get
            {
                return this._cepDeEntrega;
            }
            set
            {
                // The value is kept as text, so leading zeros survive. Two spellings that differ
                // only by a separator count as different values.
                if (this._cepDeEntrega != value)
                {
                    this._cepDeEntrega = value;
                    this.SendPropertyChanged("CepDeEntrega");
                }
            }
        }

        [Column]
        public string EnderecoDeFaturamento
        {
            get
            {
                return this._enderecoDeFaturamento;
            }
            set
            {
                // The DeFaturamento group mirrors the DeEntrega group without Roteiro. Nothing
                // copies values between the groups, so matching addresses must be assigned to each
                // group separately.
                if (this._enderecoDeFaturamento != value)
                {
                    this._enderecoDeFaturamento = value;
                    this.SendPropertyChanged("EnderecoDeFaturamento");
                }
            }
        }

        [Column]
        public string ComplementoDeFaturamento
        {
            get
            {
                return this._complementoDeFaturamento;
            }
            set
            {
                if (this._complementoDeFaturamento != value)
                {
                    this._complementoDeFaturamento = value;
                    this.SendPropertyChanged("ComplementoDeFaturamento");
                }
            }
        }

        [Column]
        public string NumeroDeFaturamento
        {
            get
            {
                return this._numeroDeFaturamento;
            }
            set
            {
                if (this._numeroDeFaturamento != value)
                {
                    this._numeroDeFaturamento = value;
                    this.SendPropertyChanged("NumeroDeFaturamento");
                }
            }
        }

        [Column]
        public string BairroDeFaturamento
        {
            get
            {
                return this._bairroDeFaturamento;
            }
            set
            {
                if (this._bairroDeFaturamento != value)
                {
                    this._bairroDeFaturamento = value;
                    this.SendPropertyChanged("BairroDeFaturamento");
                }
            }
        }

        [Column]
        public string CidadeDeFaturamento
        {
            get
            {
                return this._cidadeDeFaturamento;
            }
            set
            {
                if (this._cidadeDeFaturamento != value)
                {
                    this._cidadeDeFaturamento = value;
                    this.SendPropertyChanged("CidadeDeFaturamento");
                }
            }
        }

        [Column]
        public string EstadoDeFaturamento
        {
            get
            {
                return this._estadoDeFaturamento;
            }
            set
            {
                if (this._estadoDeFaturamento != value)
                {
                    this._estadoDeFaturamento = value;
                    this.SendPropertyChanged("EstadoDeFaturamento");
                }
            }
        }

        [Column]
        public string CepDeFaturamento
        {
            get
            {
                return this._cepDeFaturamento;
            }
            set
            {
                if (this._cepDeFaturamento != value)
                {
                    this._cepDeFaturamento = value;
                    this.SendPropertyChanged("CepDeFaturamento");
                }
            }
        }

        [Column]
        public string EnderecoDeCobranca
        {
            get
            {
                return this._enderecoDeCobranca;
            }
            set
            {
                // The DeCobranca group declares Numero before Complemento, unlike the other
                // groups. The order has no effect, because each Column binds by property name.
                if (this._enderecoDeCobranca != value)
                {
                    this._enderecoDeCobranca = value;
                    this.SendPropertyChanged("EnderecoDeCobranca");
                }
            }
        }

        [Column]
        public string NumeroDeCobranca
        {
            get
            {
                return this._numeroDeCobranca;
            }
            set
            {
                if (this._numeroDeCobranca != value)
                {
                    this._numeroDeCobranca = value;
                    this.SendPropertyChanged("NumeroDeCobranca");
                }
            }
        }

        [Column]
        public string ComplementoDeCobranca
        {
            get
            {
                return this._complementoDeCobranca;
            }
            set
            {
                if (this._complementoDeCobranca != value)
                {
                    this._complementoDeCobranca = value;
                    this.SendPropertyChanged("ComplementoDeCobranca");
                }
            }
        }

        [Column]
        public string BairroDeCobranca
        {
            get
            {
                return this._bairroDeCobranca;
            }
            set
            {
                if (this._bairroDeCobranca != value)
                {
                    this._bairroDeCobranca = value;
                    this.SendPropertyChanged("BairroDeCobranca");
                }
            }
        }

        [Column]
        public string CidadeDeCobranca
        {
            get
            {
                return this._cidadeDeCobranca;
            }
            set
            {
                if (this._cidadeDeCobranca != value)
                {
                    this._cidadeDeCobranca = value;
                    this.SendPropertyChanged("CidadeDeCobranca");
                }
            }
        }

        [Column]
        public string EstadoDeCobranca
        {
            get
            {
                return this._estadoDeCobranca;
            }
            set
            {
                if (this._estadoDeCobranca != value)
                {
                    this._estadoDeCobranca = value;
                    this.SendPropertyChanged("EstadoDeCobranca");
                }
            }
        }

        [Column]
        public string CepDeCobranca
        {
            get
            {
                return this._cepDeCobranca;
            }
            set
            {
                if (this._cepDeCobranca != value)
                {
                    // The value is kept as text like the other Cep columns, with no format check.
                    this._cepDeCobranca = value;
                    this.SendPropertyChanged("CepDeCobranca");
                }
            }
        }

        [Column]
        public string InscricaoEstadual
        {
            get
            {
                return this._inscricaoEstadual;
            }
            set
            {
                if (this._inscricaoEstadual != value)
                {
                    // The value is stored as free text, so no format or digit check happens here.
                    this._inscricaoEstadual = value;
                    this.SendPropertyChanged("InscricaoEstadual");
                }
            }
        }

        [Column]
        public string DadosBancarios
        {
            get
            {
                return this._dadosBancarios;
            }
            set
            {
                if (this._dadosBancarios != value)
                {
                    // DadosBancarios is a single free-text column with no internal structure
                    // checked here.
                    this._dadosBancarios = value;
                    this.SendPropertyChanged("DadosBancarios");
                }
            }
        }

        [Column]
        public decimal ValorBruto
        {
            get
            {
                return this._valorBruto;
            }
            set
            {
                // ValorBruto is set independently of Total and the other amounts. A change here
                // recomputes nothing else.
                if (this._valorBruto != value)
                {
                    this._valorBruto = value;
                    this.SendPropertyChanged("ValorBruto");
                }
            }
        }

        [Column]
        public bool IsContratoDeServicosInterno
        {
            get
            {
                return this._isContratoDeServicosInterno;
            }
            set
            {
                // This bool defaults to false until it is set or loaded. It is independent of
                // TipoDeOrdem and every other column.
                if (this._isContratoDeServicosInterno != value)
                {
                    this._isContratoDeServicosInterno = value;
                    this.SendPropertyChanged("IsContratoDeServicosInterno");
                }
            }
        }
    }
}
