/*
 * Represents one grain entry slip: a change-notifying record of weights, freight amounts and
 * references to a stock item, storage location, field, carrier, lot and freight cost center, whose
 * objects are loaded lazily through the shared repositorio and cached until the matching Id
 * property changes. Atualiza overwrites the values and the discount list from a
 * RomaneioDeEntradaDTO. From the stored values, GeraMovimentoDeEstoque builds an incoming stock
 * movement and ContabilizaEntradaEmEstoque turns that movement into an accounting entry with equal
 * debit and credit. ContabilizaFreteAPagar builds the freight payable entry. Nested discounts
 * subscribe to the slip's PropertyChanged to follow its Id and repository.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.PlanejamentoAgricola;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using MovimentoDeEstoqueBO = Domain.Estoques.MovimentoDeEstoqueBO;

namespace Domain.Graos
{
    /// <summary>
    /// Uses repositorio, TimeStamp and OnPropertyChanged through BasicBO; every lazy property below
    /// reads through that repositorio, so it must be set before any of them is read.
    /// </summary>
    public class RomaneioDeEntradaBO : BasicBO
    {
        public override int Id => base.Id;

        /// <summary>
        /// Every simple setter in this class has the same shape: an unchanged value returns early,
        /// so no PropertyChanged fires and listeners such as the discounts only see real changes.
        /// The date part of DataDaEntrada is the reference date of the movement and entries built
        /// below.
        /// </summary>
        public DateTime DataDaEntrada { get => _DataDaEntrada; set { if (DateTime.Equals(_DataDaEntrada, value)) return; _DataDaEntrada = value; OnPropertyChanged(PropertyNames.DataDaEntrada); } }
        /// <summary>
        /// Kept apart from DataDaEntrada; the stock movement below stamps DateTime.Now rather than
        /// this time.
        /// </summary>
        public DateTime HoraDaEntrada { get => _HoraDaEntrada; set { if (DateTime.Equals(_HoraDaEntrada, value)) return; _HoraDaEntrada = value; OnPropertyChanged(PropertyNames.HoraDaEntrada); } }
        /// <summary>
        /// Changing the location Id drops the cached LocalDeArmazenagem so the next read reloads
        /// it, and raises the object property's notification as well as the Id's, so bindings to
        /// either refresh.
        /// </summary>
        public int IdLocalDeArmazenagem { get => _IdLocalDeArmazenagem; set { if (_IdLocalDeArmazenagem == value) return; _IdLocalDeArmazenagem = value; localDeArmazenagem = null; OnPropertyChanged(PropertyNames.LocalDeArmazenagem); OnPropertyChanged(PropertyNames.IdLocalDeArmazenagem); } }
        public int? IdPesagem { get => _IdPesagem; set { if (Nullable.Equals(_IdPesagem, value)) return; _IdPesagem = value; OnPropertyChanged(PropertyNames.IdPesagem); } }
        public string PlacaDoVeiculo1 { get => _PlacaDoVeiculo1; set { if (string.Equals(_PlacaDoVeiculo1, value)) return; _PlacaDoVeiculo1 = value; OnPropertyChanged(PropertyNames.PlacaDoVeiculo1); } }
        public string PlacaDoVeiculo2 { get => _PlacaDoVeiculo2; set { if (string.Equals(_PlacaDoVeiculo2, value)) return; _PlacaDoVeiculo2 = value; OnPropertyChanged(PropertyNames.PlacaDoVeiculo2); } }
        public string NomeDoMotorista { get => _NomeDoMotorista; set { if (string.Equals(_NomeDoMotorista, value)) return; _NomeDoMotorista = value; OnPropertyChanged(PropertyNames.NomeDoMotorista); } }
        /// <summary>
        /// Same cache reset as IdLocalDeArmazenagem, for the stock item whose DeduzirDescontos flag
        /// picks the booked quantity in GeraMovimentoDeEstoque.
        /// </summary>
        public int IdItemDeEstoque { get => _IdItemDeEstoque; set { if (_IdItemDeEstoque == value) return; _IdItemDeEstoque = value; itemDeEstoque = null; OnPropertyChanged(PropertyNames.ItemDeEstoque); OnPropertyChanged(PropertyNames.IdItemDeEstoque); } }

        /// <summary>
        /// Backed by idLote rather than an underscore field; setting lote to null makes Lote reload
        /// from LotesDeEstoque on its next read.
        /// </summary>
        public int? IdLote
        {
            get
            {
                return idLote;
            }

            set
            {
                if (Nullable.Equals(idLote, value)) return;
                idLote = value;
                OnPropertyChanged(PropertyNames.Lote);
                OnPropertyChanged(PropertyNames.IdLote);
                lote = null;
            }
        }

        public int IdAnoAgricola { get => _IdAnoAgricola; set { if (_IdAnoAgricola == value) return; _IdAnoAgricola = value; OnPropertyChanged(PropertyNames.IdAnoAgricola); } }
        public string Safra { get => _Safra; set { if (string.Equals(_Safra, value)) return; _Safra = value; OnPropertyChanged(PropertyNames.Safra); } }
        public string TipoDeOrigem { get => _TipoDeOrigem; set { if (string.Equals(_TipoDeOrigem, value)) return; _TipoDeOrigem = value; OnPropertyChanged(PropertyNames.TipoDeOrigem); } }
        /// <summary>
        /// Resetting lavoura matters for ContabilizaEntradaEmEstoque, which takes the company and
        /// the credit account from the field and its crop.
        /// </summary>
        public int? IdLavoura { get => _IdLavoura; set { if (Nullable.Equals(_IdLavoura, value)) return; _IdLavoura = value; lavoura = null; OnPropertyChanged(PropertyNames.Lavoura); OnPropertyChanged(PropertyNames.IdLavoura); } }
        public int? IdFazenda { get => _IdFazenda; set { if (Nullable.Equals(_IdFazenda, value)) return; _IdFazenda = value; OnPropertyChanged(PropertyNames.IdFazenda); } }
        public int? IdProdutor { get => _IdProdutor; set { if (Nullable.Equals(_IdProdutor, value)) return; _IdProdutor = value; OnPropertyChanged(PropertyNames.IdProdutor); } }
        public int? NumeroRomaneioOrigem { get => _NumeroRomaneioOrigem; set { if (Nullable.Equals(_NumeroRomaneioOrigem, value)) return; _NumeroRomaneioOrigem = value; OnPropertyChanged(PropertyNames.NumeroRomaneioOrigem); } }
        public string NumeroNotaFiscalOrigem { get => _NumeroNotaFiscalOrigem; set { if (string.Equals(_NumeroNotaFiscalOrigem, value)) return; _NumeroNotaFiscalOrigem = value; OnPropertyChanged(PropertyNames.NumeroNotaFiscalOrigem); } }
        public int? IdTabelaDeClassificacao { get => _IdTabelaDeClassificacao; set { if (Nullable.Equals(_IdTabelaDeClassificacao, value)) return; _IdTabelaDeClassificacao = value; OnPropertyChanged(PropertyNames.IdTabelaDeClassificacao); } }
        /// <summary>
        /// Atualiza fills this from the session user, not from the DTO.
        /// </summary>
        public int IdUsuario { get => _IdUsuario; set { if (_IdUsuario == value) return; _IdUsuario = value; OnPropertyChanged(PropertyNames.IdUsuario); } }
        public int? NumeroDeContentores { get => _NumeroDeContentores; set { if (Nullable.Equals(_NumeroDeContentores, value)) return; _NumeroDeContentores = value; OnPropertyChanged(PropertyNames.NumeroDeContentores); } }
        public decimal? PesoPorContentor { get => _PesoPorContentor; set { if (Nullable.Equals(_PesoPorContentor, value)) return; _PesoPorContentor = value; OnPropertyChanged(PropertyNames.PesoPorContentor); } }
        public int PesoBruto { get => _PesoBruto; set { if (_PesoBruto == value) return; _PesoBruto = value; OnPropertyChanged(PropertyNames.PesoBruto); } }
        public int Tara { get => _Tara; set { if (_Tara == value) return; _Tara = value; OnPropertyChanged(PropertyNames.Tara); } }
        /// <summary>
        /// PesoLiquido and PesoLimpoESeco are stored as given; nothing here derives them from
        /// PesoBruto, Tara or PesoDesconto. GeraMovimentoDeEstoque chooses between them.
        /// </summary>
        public int PesoLiquido { get => _PesoLiquido; set { if (_PesoLiquido == value) return; _PesoLiquido = value; OnPropertyChanged(PropertyNames.PesoLiquido); } }
        public int PesoDesconto { get => _PesoDesconto; set { if (_PesoDesconto == value) return; _PesoDesconto = value; OnPropertyChanged(PropertyNames.PesoDesconto); } }
        public int PesoLimpoESeco { get => _PesoLimpoESeco; set { if (_PesoLimpoESeco == value) return; _PesoLimpoESeco = value; OnPropertyChanged(PropertyNames.PesoLimpoESeco); } }
        public string Observacoes { get => _Observacoes; set { if (string.Equals(_Observacoes, value)) return; _Observacoes = value; OnPropertyChanged(PropertyNames.Observacoes); } }
        /// <summary>
        /// Price per unit of the chosen quantity; the movement's value is quantity times this,
        /// rounded to two places.
        /// </summary>
        public decimal ValorUnitario { get => _ValorUnitario; set { if (decimal.Equals(_ValorUnitario, value)) return; _ValorUnitario = value; OnPropertyChanged(PropertyNames.ValorUnitario); } }

        /// <summary>
        /// Clears the cached carrier so Transportadora, and the supplier account
        /// ContabilizaFreteAPagar reads from it, follow the new Id.
        /// </summary>
        public int? IdTransportadora
        {
            get
            {
                return _IdTransportadora;
            }

            set
            {
                if (Nullable.Equals(_IdTransportadora, value)) return;
                _IdTransportadora = value;
                transportadora = null;
                OnPropertyChanged(PropertyNames.Transportadora);
                OnPropertyChanged(PropertyNames.IdTransportadora);
            }
        }

        public string NumeroDoConhecimento { get => _NumeroDoConhecimento; set { if (string.Equals(_NumeroDoConhecimento, value)) return; _NumeroDoConhecimento = value; OnPropertyChanged(PropertyNames.NumeroDoConhecimento); } }
        public int PesoBaseFrete { get => _PesoBaseFrete; set { if (_PesoBaseFrete == value) return; _PesoBaseFrete = value; OnPropertyChanged(PropertyNames.PesoBaseFrete); } }
        public decimal FretePorTonelada { get => _FretePorTonelada; set { if (decimal.Equals(_FretePorTonelada, value)) return; _FretePorTonelada = value; OnPropertyChanged(PropertyNames.FretePorTonelada); } }
        public decimal ValorBrutoFrete { get => _ValorBrutoFrete; set { if (decimal.Equals(_ValorBrutoFrete, value)) return; _ValorBrutoFrete = value; OnPropertyChanged(PropertyNames.ValorBrutoFrete); } }
        public int PesoBaseDescontoFrete { get => _PesoBaseDescontoFrete; set { if (_PesoBaseDescontoFrete == value) return; _PesoBaseDescontoFrete = value; OnPropertyChanged(PropertyNames.PesoBaseDescontoFrete); } }
        public decimal PrecoReferenciaDescontoFrete { get => _PrecoReferenciaDescontoFrete; set { if (decimal.Equals(_PrecoReferenciaDescontoFrete, value)) return; _PrecoReferenciaDescontoFrete = value; OnPropertyChanged(PropertyNames.PrecoReferenciaDescontoFrete); } }
        public decimal ValorDescontoFrete { get => _ValorDescontoFrete; set { if (decimal.Equals(_ValorDescontoFrete, value)) return; _ValorDescontoFrete = value; OnPropertyChanged(PropertyNames.ValorDescontoFrete); } }
        /// <summary>
        /// The freight amounts are stored as given; ContabilizaFreteAPagar posts ValorLiquidoFrete
        /// without recomputing it from PesoBaseFrete, FretePorTonelada or ValorDescontoFrete.
        /// </summary>
        public decimal ValorLiquidoFrete { get => _ValorLiquidoFrete; set { if (decimal.Equals(_ValorLiquidoFrete, value)) return; _ValorLiquidoFrete = value; OnPropertyChanged(PropertyNames.ValorLiquidoFrete); } }
        public DateTime? DataFechamentoFrete { get => _DataFechamentoFrete; set { if (Nullable.Equals(_DataFechamentoFrete, value)) return; _DataFechamentoFrete = value; OnPropertyChanged(PropertyNames.DataFechamentoFrete); } }
        public int? IdContaDebitoFrete { get => _IdContaDebitoFrete; set { if (Nullable.Equals(_IdContaDebitoFrete, value)) return; _IdContaDebitoFrete = value; OnPropertyChanged(PropertyNames.IdContaDebitoFrete); } }
        /// <summary>
        /// Also raises the CentroDeCustoDoFrete notification; this Id becomes the cost center on
        /// the freight expense line.
        /// </summary>
        public int? IdCentroDeCustoFrete
        {
            get
            {
                return _IdCentroDeCustoFrete;
            }

            set
            {
                if (Nullable.Equals(_IdCentroDeCustoFrete, value)) return;

                _IdCentroDeCustoFrete = value;

                OnPropertyChanged(PropertyNames.CentroDeCustoDoFrete);
                OnPropertyChanged(PropertyNames.IdCentroDeCustoFrete);
            }
        }
        public int? IdDeterminacaoDeUmidade { get => _IdDeterminacaoDeUmidade; set { if (Nullable.Equals(_IdDeterminacaoDeUmidade, value)) return; _IdDeterminacaoDeUmidade = value; OnPropertyChanged(PropertyNames.IdDeterminacaoDeUmidade); } }
        public int? PMSUmido { get => _PMSUmido; set { if (Nullable.Equals(_PMSUmido, value)) return; _PMSUmido = value; OnPropertyChanged(PropertyNames.PMSUmido); } }
        public int? PMSSeco { get => _PMSSeco; set { if (Nullable.Equals(_PMSSeco, value)) return; _PMSSeco = value; OnPropertyChanged(PropertyNames.PMSSeco); } }
        public bool DeclarouSojaIntacta { get => _DeclarouSojaIntacta; set { if (_DeclarouSojaIntacta == value) return; _DeclarouSojaIntacta = value; OnPropertyChanged(PropertyNames.DeclarouSojaIntacta); } }
        public decimal QuantidadeDescartePreLimpeza { get => _QuantidadeDescartePreLimpeza; set { if (decimal.Equals(_QuantidadeDescartePreLimpeza, value)) return; _QuantidadeDescartePreLimpeza = value; OnPropertyChanged(PropertyNames.QuantidadeDescartePreLimpeza); } }
        public decimal QuantidadeDescarteDeColheita { get => _QuantidadeDescarteDeColheita; set { if (decimal.Equals(_QuantidadeDescarteDeColheita, value)) return; _QuantidadeDescarteDeColheita = value; OnPropertyChanged(PropertyNames.QuantidadeDescarteDeColheita); } }
        public decimal QuantidadeDescarteDeEmbalamento { get => _QuantidadeDescarteDeEmbalamento; set { if (decimal.Equals(_QuantidadeDescarteDeEmbalamento, value)) return; _QuantidadeDescarteDeEmbalamento = value; OnPropertyChanged(PropertyNames.QuantidadeDescarteDeEmbalamento); } }
        public string NumeroTesteSojaIntacta { get => _NumeroTesteSojaIntacta; set { if (string.Equals(_NumeroTesteSojaIntacta, value)) return; _NumeroTesteSojaIntacta = value; OnPropertyChanged(PropertyNames.NumeroTesteSojaIntacta); } }
        public bool TesteSojaIntactaPositivo { get => _TesteSojaIntactaPositivo; set { if (_TesteSojaIntactaPositivo == value) return; _TesteSojaIntactaPositivo = value; OnPropertyChanged(PropertyNames.TesteSojaIntactaPositivo); } }

        /// <summary>
        /// Raises only its own notification; no cached object depends on this Id.
        /// </summary>
        public int? IdAutorizacaoDePagamentoDoFrete
        {
            get
            {
                return _IdAutorizacaoDePagamentoDoFrete;
            }

            set
            {
                if (Nullable.Equals(_IdAutorizacaoDePagamentoDoFrete, value)) return;
                _IdAutorizacaoDePagamentoDoFrete = value;

                OnPropertyChanged(PropertyNames.IdAutorizacaoDePagamentoDoFrete);
            }
        }

        /// <summary>
        /// DebuggerBrowsable Never hides the backing fields from debugger views, so only the public
        /// properties appear there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _DataDaEntrada, _HoraDaEntrada;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime? _DataFechamentoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _PesoDesconto, _PesoLimpoESeco, _IdLocalDeArmazenagem, _IdItemDeEstoque, _IdAnoAgricola, _IdUsuario, _PesoBruto, _Tara, _PesoLiquido, _PesoBaseFrete, _PesoBaseDescontoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _ValorUnitario, _QuantidadeDescartePreLimpeza, _QuantidadeDescarteDeColheita, _QuantidadeDescarteDeEmbalamento, _FretePorTonelada, _ValorBrutoFrete, _PrecoReferenciaDescontoFrete, _ValorDescontoFrete, _ValorLiquidoFrete;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdPesagem, _IdLavoura, _IdFazenda, _IdProdutor, _NumeroRomaneioOrigem, _IdTabelaDeClassificacao, _NumeroDeContentores, _IdContaDebitoFrete, _IdCentroDeCustoFrete, _IdDeterminacaoDeUmidade, _PMSUmido, _PMSSeco;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _IdTransportadora;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? _PesoPorContentor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _PlacaDoVeiculo1, _PlacaDoVeiculo2, _NomeDoMotorista, _Safra, _TipoDeOrigem, _NumeroDoConhecimento, _NumeroTesteSojaIntacta, _NumeroNotaFiscalOrigem, _Observacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _DeclarouSojaIntacta, _TesteSojaIntactaPositivo;
        /// <summary>
        /// Cached related objects; null means not loaded yet, and the matching Id setter puts them
        /// back to null.
        /// </summary>
        private Estoques.ItemDeEstoqueBO itemDeEstoque;
        private Estoques.LocalDeArmazenagemBO localDeArmazenagem;
        private PlanejamentoAgricola.LavouraBO lavoura;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int? _IdAutorizacaoDePagamentoDoFrete;
        /// <summary>
        /// Exposed through MovimentoDeEstoque, whose setter only this class can call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private MovimentoDeEstoqueDTO _MovimentoDeEstoque;

        /// <summary>
        /// Loads once from ItensDeEstoque and keeps the result; a Repositorio already on the loaded
        /// item is kept, otherwise the slip's is given. Any failure in the lookup, including a null
        /// result that makes the Repositorio line throw, surfaces as the same not-found message.
        /// </summary>
        public Estoques.ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (this.itemDeEstoque != null)
                    return this.itemDeEstoque;

                try
                {
                    this.itemDeEstoque = this.repositorio.ItensDeEstoque.Consulta(IdItemDeEstoque);
                    this.itemDeEstoque.Repositorio = this.itemDeEstoque.Repositorio ?? this.repositorio;
                    return this.itemDeEstoque;
                }
                catch (Exception ex)
                {
                    throw new Exception("Item de estoque não encontrado!");
                }
            }
        }

        /// <summary>
        /// Unlike ItemDeEstoque, a null lookup result is tested directly, and the slip's repository
        /// always replaces the location's. Both the movement history and the freight entry read
        /// this, so a missing location stops either one.
        /// </summary>
        public Estoques.LocalDeArmazenagemBO LocalDeArmazenagem
        {
            get
            {
                if (localDeArmazenagem != null)
                    return localDeArmazenagem;

                localDeArmazenagem = repositorio.LocaisDeArmazenagem.ConsultaLocal(IdLocalDeArmazenagem);
                if (localDeArmazenagem == null)
                    throw new Exception("Local de armazenagem não encontrado!");
                
                localDeArmazenagem.Repositorio = repositorio;

                return localDeArmazenagem;
            }
        }

        /// <summary>
        /// Returns null without a lookup when IdLavoura is empty. A null lookup result is not
        /// cached, so the query repeats on each read until a field is found; lookup exceptions are
        /// reported as field not found.
        /// </summary>
        public PlanejamentoAgricola.LavouraBO Lavoura
        {
            get
            {
                if (this.lavoura != null)
                    return this.lavoura;

                try
                {
                    this.lavoura = !this.IdLavoura.HasValue ? null : this.repositorio.Lavouras.Consulta(IdLavoura.Value);
                    if (this.lavoura != null)
                        this.lavoura.Repositorio = this.repositorio;
                    return this.lavoura;
                }
                catch (Exception ex)
                {
                    throw new Exception("Lavoura não encontrada!");
                }
            }
        }

        public MovimentoDeEstoqueDTO MovimentoDeEstoque
        {
            get { return _MovimentoDeEstoque; }
            private set { if (Equals(_MovimentoDeEstoque, value)) return; _MovimentoDeEstoque = value; OnPropertyChanged(PropertyNames.MovimentoDeEstoque); }
        }

        /// <summary>
        /// The list reference never changes; entries should come in through AdicionaDesconto, which
        /// ties them to this slip, and Atualiza rebuilds the contents in place.
        /// </summary>
        public List<Desconto> Descontos { get; } = new List<Desconto>();

        /// <summary>
        /// Key and cache fields for the lot, carrier and freight cost center lookups below, with
        /// the same null-means-unloaded rule as the fields above.
        /// </summary>
        private int? idLote;
        private ClienteFornecedorBO transportadora;
        private CentroDeCustoBO centroDeCustoDoFrete;
        private LoteDeEstoqueBO lote;

        /// <summary>
        /// Null when no carrier Id is set. The lookup result has to be non-null because its
        /// Repositorio is read right away; any failure becomes the carrier-not-found exception.
        /// </summary>
        public ClienteFornecedorBO Transportadora
        {
            get
            {
                if (this.transportadora != null)
                    return this.transportadora;

                if (!IdTransportadora.HasValue)
                    return null;

                try
                {
                    this.transportadora = this.repositorio.ClientesFornecedores.Consulta(IdTransportadora.Value);
                    this.transportadora.Repositorio = this.transportadora.Repositorio ?? this.repositorio;
                    return this.transportadora;
                }
                catch (Exception ex)
                {
                    throw new Exception("Transportadora não encontrada!");
                }
            }
        }

        /// <summary>
        /// Loaded once and, unlike the other lookups, not handed a repository. Returns null when
        /// IdCentroDeCustoFrete is empty, and ContabilizaFreteAPagar then leaves the business unit
        /// empty.
        /// </summary>
        public CentroDeCustoBO CentroDeCustoDoFrete
        {
            get
            {
                if (this.centroDeCustoDoFrete != null)
                    return this.centroDeCustoDoFrete;

                if (!IdCentroDeCustoFrete.HasValue)
                    return null;

                try
                {
                    this.centroDeCustoDoFrete = this.repositorio.CentrosDeCustos.Consulta(IdCentroDeCustoFrete.Value);
                    return this.centroDeCustoDoFrete;
                }
                catch (Exception ex)
                {
                    throw new Exception("Centro de custos do frete não encontrado!");
                }
            }
        }

        /// <summary>
        /// Reads the idLote field directly and, with no try block, lets lookup exceptions pass
        /// unchanged; the returned lot is expected to be non-null because its Repositorio is read
        /// at once.
        /// </summary>
        public LoteDeEstoqueBO Lote
        {
            get
            {
                if (lote != null)
                    return lote;

                if (!idLote.HasValue)
                    return null;

                lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
                lote.Repositorio = lote.Repositorio ?? repositorio;

                return lote;
            }
        }

        /// <summary>
        /// Ties a discount to this slip: it takes the current Id and repository, and by subscribing
        /// RomaneioChanged it follows later changes to the slip's Id or Repositorio, so a discount
        /// added before the slip has its Id still receives it. The discount must not be null.
        /// </summary>
        public void AdicionaDesconto(Desconto desconto)
        {
            desconto.IdRomaneio = Id;
            desconto.Repositorio = repositorio;
            PropertyChanged += desconto.RomaneioChanged;
            Descontos.Add(desconto);
        }

        /// <summary>
        /// Each item goes through AdicionaDesconto in the sequence's order; a null sequence throws.
        /// </summary>
        public void AdicionaDescontos(IEnumerable<Desconto> descontos)
        {
            foreach (var desconto in descontos)
            {
                AdicionaDesconto(desconto);
            }
        }

        /// <summary>
        /// Copies every editable value from the DTO through the property setters, so each real
        /// change raises its notification and changed Ids reset their caches. Id itself is not
        /// copied; IdUsuario comes from the session user, and IdLote from the DTO's Lote, or null
        /// when it has none.
        /// </summary>
        public void Atualiza(RomaneioDeEntradaDTO romaneioDTO)
        {
            DataDaEntrada = romaneioDTO.DataDaEntrada;
            DataFechamentoFrete = romaneioDTO.DataFechamentoFrete;
            DeclarouSojaIntacta = romaneioDTO.DeclarouSojaIntacta;
            QuantidadeDescartePreLimpeza = romaneioDTO.QuantidadeDescartePreLimpeza;
            QuantidadeDescarteDeColheita = romaneioDTO.QuantidadeDescarteDeColheita;
            QuantidadeDescarteDeEmbalamento = romaneioDTO.QuantidadeDescarteDeEmbalamento;
            FretePorTonelada = romaneioDTO.FretePorTonelada;
            HoraDaEntrada = romaneioDTO.HoraDaEntrada;
            IdAnoAgricola = romaneioDTO.IdAnoAgricola;
            IdCentroDeCustoFrete = romaneioDTO.IdCentroDeCustoFrete;
            IdContaDebitoFrete = romaneioDTO.IdContaDebitoFrete;
            IdDeterminacaoDeUmidade = romaneioDTO.IdDeterminacaoDeUmidade;
            IdFazenda = romaneioDTO.IdFazenda;
            IdItemDeEstoque = romaneioDTO.IdItemDeEstoque;
            IdLavoura = romaneioDTO.IdLavoura;
            IdLocalDeArmazenagem = romaneioDTO.IdLocalDeArmazenagem;
            IdPesagem = romaneioDTO.IdPesagem;
            IdProdutor = romaneioDTO.IdProdutor;
            IdTabelaDeClassificacao = romaneioDTO.IdTabelaDeClassificacao;
            IdTransportadora = romaneioDTO.IdTransportadora;
            IdUsuario = UsuarioDaSessao.Id;
            NomeDoMotorista = romaneioDTO.NomeDoMotorista;
            NumeroDoConhecimento = romaneioDTO.NumeroDoConhecimento;
            IdLote = romaneioDTO.Lote?.Id;
            NumeroNotaFiscalOrigem = romaneioDTO.NumeroNotaFiscalOrigem;
            NumeroRomaneioOrigem = romaneioDTO.NumeroRomaneioOrigem;
            NumeroTesteSojaIntacta = romaneioDTO.NumeroTesteSojaIntacta;
            Observacoes = romaneioDTO.Observacoes;
            PMSSeco = romaneioDTO.PMSSeco;
            PMSUmido = romaneioDTO.PMSUmido;
            PesoBaseDescontoFrete = romaneioDTO.PesoBaseDescontoFrete;
            PesoBaseFrete = romaneioDTO.PesoBaseFrete;
            NumeroDeContentores = romaneioDTO.NumeroDeContentores;
            PesoPorContentor = romaneioDTO.PesoPorContentor;
            PesoBruto = romaneioDTO.PesoBruto;
            PesoDesconto = romaneioDTO.PesoDesconto;
            PesoLimpoESeco = romaneioDTO.PesoLimpoESeco;
            PesoLiquido = romaneioDTO.PesoLiquido;
            PlacaDoVeiculo1 = romaneioDTO.PlacaDoVeiculo1;
            PlacaDoVeiculo2 = romaneioDTO.PlacaDoVeiculo2;
            PrecoReferenciaDescontoFrete = romaneioDTO.PrecoReferenciaDescontoFrete;
            Safra = romaneioDTO.Safra;
            Tara = romaneioDTO.Tara;
            TesteSojaIntactaPositivo = romaneioDTO.TesteSojaIntactaPositivo;
            TimeStamp = romaneioDTO.TimeStamp;
            TipoDeOrigem = romaneioDTO.TipoDeOrigem;
            ValorBrutoFrete = romaneioDTO.ValorBrutoFrete;
            ValorDescontoFrete = romaneioDTO.ValorDescontoFrete;
            ValorLiquidoFrete = romaneioDTO.ValorLiquidoFrete;
            ValorUnitario = romaneioDTO.ValorUnitario;

            // Existing discounts are matched by Id so that the same objects are kept and updated.
            // Discounts absent from the DTO are dropped. DTO entries with an unknown Id become new
            // objects. Where Ids repeat, as with unsaved discounts, only the first one is matched.
            var descontosExistentes = Descontos.GroupBy(d => d.Id).ToDictionary(g => g.Key, g => g.First());
            // Clearing before the loop makes the list come out in the DTO's order, holding only
            // discounts the DTO names.
            Descontos.Clear();
            foreach (var descontoDTO in romaneioDTO.Descontos)
            {
                var desconto = descontosExistentes.ContainsKey(descontoDTO.Id) ? descontosExistentes[descontoDTO.Id] : new Desconto();
                // Removing the matched Id keeps a repeated DTO Id from reusing the same object:
                // with one kept discount of Id 5 and DTO entries 5 and 5, the first updates the
                // old object and the second gets a new one.
                descontosExistentes.Remove(descontoDTO.Id);

                // This value is replaced by the slip's own Id when AdicionaDesconto runs below.
                desconto.IdRomaneio = descontoDTO.IdRomaneio;
                desconto.IdVariavel = descontoDTO.IdVariavel;
                desconto.IsDescontoFixado = descontoDTO.IsDescontoFixado;
                desconto.PercentagemDesconto = descontoDTO.PercentagemDesconto;
                desconto.PercentagemObservada = descontoDTO.PercentagemObservada;
                desconto.PesoBase = descontoDTO.PesoBase;
                desconto.PesoDesconto = descontoDTO.PesoDesconto;
                desconto.Tipo = descontoDTO.Tipo;

                // Registers each kept or new discount again, which also sets its repository to the
                // slip's.
                AdicionaDesconto(desconto);
            }
        }

        /// <summary>
        /// Builds an unsaved incoming movement from the stored weights and price. It reads
        /// ItemDeEstoque, Lote, Lavoura and LocalDeArmazenagem, so any failing lookup stops it with
        /// that property's exception.
        /// </summary>
        public MovimentoDeEstoqueBO GeraMovimentoDeEstoque()
        {
            // When the item deducts discounts the clean, dry weight is booked, otherwise the net
            // weight: with PesoLiquido 30000 and PesoLimpoESeco 28500, a deducting item books
            // 28500.
            int quantidade = ItemDeEstoque.DeduzirDescontos ? PesoLimpoESeco : PesoLiquido;
            
            // decimal.Round with no mode rounds half to even: quantity 1 at 2.345 gives 2.34, not
            // 2.35.
            decimal valor = decimal.Round(quantidade * ValorUnitario, 2);
            // Unit cost is taken back from the rounded value, to four places: 1000 at 1.23456
            // gives value 1234.56 and cost 1.2346. A zero or negative quantity gives cost zero,
            // which also avoids dividing by zero.
            decimal custo = quantidade > 0 ? decimal.Round(valor / quantidade, 4) : decimal.Zero;

            var movimentoDeEstoque = new MovimentoDeEstoqueBO();
            movimentoDeEstoque.IdItem = IdItemDeEstoque;
            movimentoDeEstoque.IdLocal = IdLocalDeArmazenagem;
            movimentoDeEstoque.IdUsuario = IdUsuario;
            // DataEHora records when the movement was built, while DataReferencia below uses the
            // entry date without its time.
            movimentoDeEstoque.DataEHora = DateTime.Now;
            movimentoDeEstoque.Natureza = "ENTRADA";
            // NumeroDocumento and IdOrigem both carry the slip's Id as it stands when this runs.
            movimentoDeEstoque.NumeroDocumento = $"Romaneio {Id}";
            movimentoDeEstoque.IdLote = Lote?.Id;
            movimentoDeEstoque.DataReferencia = DataDaEntrada.Date;
            movimentoDeEstoque.Quantidade = quantidade;
            // The whole quantity counts as one volume, and volume and measure both use the item's
            // unit.
            movimentoDeEstoque.NumeroDeVolumes = decimal.One;
            movimentoDeEstoque.Origem = "Romaneio";
            movimentoDeEstoque.IdOrigem = Id;
            movimentoDeEstoque.IdUnidadeDeVolume = ItemDeEstoque.IdUnidade;
            movimentoDeEstoque.IdUnidadeDeMedida = ItemDeEstoque.IdUnidade;
            movimentoDeEstoque.Valor = valor;
            movimentoDeEstoque.CustoMedio = custo;

            // The history always states PesoLimpoESeco, even when the booked quantity is
            // PesoLiquido, grouped by the current culture (28500 shows as 28,500 or 28.500) and
            // passed through Truncate(150); the field's description appears only when a field is
            // set.
            movimentoDeEstoque.Historico =
                Lavoura == null
                ? $"RECEPÇÃO DE {PesoLimpoESeco:#,##0} Kg DE {ItemDeEstoque.Nome} EM {LocalDeArmazenagem.Nome}".Truncate(150)
                : $"RECEPÇÃO DE {PesoLimpoESeco:#,##0} Kg DE {ItemDeEstoque.Nome} DE {Lavoura.Descricao} EM {LocalDeArmazenagem.Nome}".Truncate(150);

            return movimentoDeEstoque;
        }

        /// <summary>
        /// Expects the movement from GeraMovimentoDeEstoque and a field with a crop, since Lavoura
        /// is dereferenced without a null check. It credits the crop-in-formation account and
        /// debits the stock group's account for the same movement value, copying history and
        /// document number from the movement.
        /// </summary>
        public LancamentoContabilBO ContabilizaEntradaEmEstoque(MovimentoDeEstoqueBO movimentoDeEstoque)
        {
            // Checked before the entry is built, so a missing account stops with a clear message
            // instead of a failing .Value further down.
            if (!Lavoura.Cultura.IdContaCulturasEmFormacao.HasValue) throw new Exception("Conta contábil de culturas em formação não parametrizada!");

            // The company comes from the field, not the storage location, and the movement value
            // is the entry total.
            var lancamentoContabil = new LancamentoContabilBO
            {
                DataReferencia = DataDaEntrada.Date,
                Historico = movimentoDeEstoque.Historico,
                NumeroDocumento = movimentoDeEstoque.NumeroDocumento,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = Lavoura.IdEmpresa,
                IdOrigem = Id,
                Origem = "Romaneio",
                Valor = movimentoDeEstoque.Valor,
                Repositorio = repositorio
            };

            var partidaCreditoCultura = new LancamentoContabilBO.Partida
            {
                IdContaContabil = Lavoura.Cultura.IdContaCulturasEmFormacao.Value,
                ValorCredito = movimentoDeEstoque.Valor
            };
            lancamentoContabil.AdicionaPartida(partidaCreditoCultura);

            var partidaDebitoEstoque = new LancamentoContabilBO.Partida
            {
                IdContaContabil = this.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorDebito = movimentoDeEstoque.Valor
            };
            lancamentoContabil.AdicionaPartida(partidaDebitoEstoque);

            // Valida runs before returning, so a caller only receives an entry that passed it;
            // whatever it throws reaches the caller.
            lancamentoContabil.Valida();

            return lancamentoContabil;
        }

        /// <summary>
        /// Books ValorLiquidoFrete as a payable to the carrier against the freight expense account.
        /// It needs a carrier with a supplier account and IdContaDebitoFrete set; an empty nullable
        /// throws InvalidOperationException at .Value, and with no carrier Id Transportadora is
        /// null, so building the history throws.
        /// </summary>
        public LancamentoContabilBO ContabilizaFreteAPagar()
        {
            // The company is the storage location's IdEmpresa, falling back to IdProdutor, which
            // then needs a value; a location that cannot be found throws before the fallback is
            // reached.
            var lancamentoContabil = new LancamentoContabilBO
            {
                IdOrigem = Id,
                Origem = "FreteDeGraos",
                DataReferencia = DataDaEntrada.Date,
                Historico = "CTRC " + NumeroDoConhecimento + " DE " + Transportadora.Nome,
                IdAnoAgricola = IdAnoAgricola,
                IdEmpresa = LocalDeArmazenagem?.IdEmpresa ?? IdProdutor.Value,
                NumeroDocumento = NumeroDoConhecimento,
                Valor = ValorLiquidoFrete,
                Repositorio = repositorio
            };

            // Credit side: the carrier is recorded both as client/supplier and through its
            // supplier account.
            var partidaTransportadora = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = IdTransportadora.Value,
                IdContaContabil = Transportadora.IdContaFornecedor.Value,
                ValorCredito = ValorLiquidoFrete
            };
            lancamentoContabil.AdicionaPartida(partidaTransportadora);

            // Debit side: the cost center may be null, and then the business unit is null too,
            // because CentroDeCustoDoFrete returns null.
            var partidaDespesaDeFrete = new LancamentoContabilBO.Partida
            {
                IdContaContabil = IdContaDebitoFrete.Value,
                IdCentroDeCustos = IdCentroDeCustoFrete,
                IdUnidadeDeNegocios = CentroDeCustoDoFrete?.IdUnidade,
                ValorDebito = ValorLiquidoFrete
            };
            lancamentoContabil.AdicionaPartida(partidaDespesaDeFrete);

            // Validated before returning, as in the stock entry.
            lancamentoContabil.Valida();

            return lancamentoContabil;
        }

        /// <summary>
        /// One discount line of the slip: base weight, observed and applied percentages and
        /// deducted weight, stored as given with no calculation here. It keeps IdRomaneio and its
        /// repository in step with the owning slip through RomaneioChanged.
        /// </summary>
        public class Desconto : BasicBO
        {
            public int IdRomaneio { get => _IdRomaneio; set { if (_IdRomaneio == value) return; _IdRomaneio = value; OnPropertyChanged(PropertyNames.IdRomaneio); } }
            public int IdVariavel { get => _IdVariavel; set { if (_IdVariavel == value) return; _IdVariavel = value; OnPropertyChanged(PropertyNames.IdVariavel); } }
            public int PesoBase { get => _PesoBase; set { if (_PesoBase == value) return; _PesoBase = value; OnPropertyChanged(PropertyNames.PesoBase); } }
            public decimal PercentagemObservada { get => _PercentagemObservada; set { if (decimal.Equals(_PercentagemObservada, value)) return; _PercentagemObservada = value; OnPropertyChanged(PropertyNames.PercentagemObservada); } }
            public decimal PercentagemDesconto { get => _PercentagemDesconto; set { if (decimal.Equals(_PercentagemDesconto, value)) return; _PercentagemDesconto = value; OnPropertyChanged(PropertyNames.PercentagemDesconto); } }
            public int PesoDesconto { get => _PesoDesconto; set { if (_PesoDesconto == value) return; _PesoDesconto = value; OnPropertyChanged(PropertyNames.PesoDesconto); } }
            public string Tipo { get => _Tipo; set { if (string.Equals(_Tipo, value)) return; _Tipo = value; OnPropertyChanged(PropertyNames.Tipo); } }
            public bool IsDescontoFixado { get => _IsDescontoFixado; set { if (_IsDescontoFixado == value) return; _IsDescontoFixado = value; OnPropertyChanged(PropertyNames.IsDescontoFixado); } }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _IdRomaneio, _IdVariavel, _PesoBase, _PesoDesconto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _PercentagemObservada, _PercentagemDesconto;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _Tipo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _IsDescontoFixado;

            /// <summary>
            /// Handler for the slip's PropertyChanged, attached in AdicionaDesconto. Names are
            /// matched as literal strings and other notifications are ignored. The sender must be a
            /// RomaneioDeEntradaBO, because the result of the as-cast is used without a null check.
            /// </summary>
            public void RomaneioChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Keeps IdRomaneio equal to the slip's Id once the slip receives one.
                        IdRomaneio = (sender as RomaneioDeEntradaBO).Id;
                        break;

                    case "Repositorio":
                        repositorio = (sender as RomaneioDeEntradaBO).Repositorio;
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
