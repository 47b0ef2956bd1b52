/*
 * Bundles a fixed set of repositories behind IRepositorio, one property per entity kind. Each
 * property builds its repository the first time it is read and caches it in a private field for
 * the rest of this object's life. No argument is passed to any repository constructor.
 * DatabaseName and SubmitChanges do not go through the cached repositories: both go straight to
 * WorkingUnit. Associa stores this same instance on business objects. No call order is required,
 * so any getter, SubmitChanges or Associa may come first.
 */
using System.Collections.Generic;
using DataAccess.Repository;
using Domain;
using Domain.interfaces;

namespace DataAccess.Context
{
    /// <summary>
    /// The repositories of the current working unit under one roof: each is made on first use,
    /// and SubmitChanges writes what all of them changed in one go.
    /// </summary>
    public class Repositorio : IRepositorio
    {
        /// <summary>
        /// Cache fields, one per getter below. Each starts as null, the default for a reference
        /// field, and null is the "not created yet" state the getters test. Only the matching
        /// getter assigns a field, so once set it keeps the same repository until this Repositorio
        /// is dropped. None of them can be cleared or replaced from outside, so a fresh set of
        /// repositories means a fresh Repositorio.
        /// </summary>
        private IAbastecimentoDeCombustivelRepository abastecimentosDeCombustiveis;
        private IAdiantamentoAFornecedorRepository adiantamentosAFornecedores;
        private IAlteracaoItemSpedRepository alteracoesItensSped;
        private IAlteracaoParticipanteSpedRepository alteracoesParticipantesSped;
        /// <summary>
        /// To add an entity kind, add a field here and a getter below that names this same field on
        /// both sides of the ?? and in the assignment. If a getter tested one field and assigned
        /// another, the tested field would stay null and a new repository would be built on every
        /// read.
        /// </summary>
        private IAnaliseDeMilhoRepository analisesDeMilho;
        private IAnaliseDeSoloMacroRepository analisesDeSoloMacro;
        private IAnimalRepository animais;
        private IAnoAgricolaRepository anosAgricolas;
        private IAnotacaoRepository anotacoes;
        private IApontamentoDeMaoDeObraRepository apontamentosDeMaoDeObra;
        private IApropriacaoDoBudgetRepository apropriacoesDoBudget;
        private IAprovacaoRepository aprovacoes;
        /// <summary>
        /// The fields are typed by interface, so a getter may store any class that implements it.
        /// The compiler rejects an assignment of a class that does not implement the field's
        /// interface, which keeps each field, its getter's return type and the constructed class
        /// consistent.
        /// </summary>
        private IArquivoRepository arquivos;
        private IAtivacaoDeCustosRepository ativacoesDeCustos;
        private IAtribuicaoDeObrigacaoRepository atribuicoesDeObrigacoes;
        private IAutorizacaoDeLancamentoForaDoPrazoRepository autorizacoesDeLancamentoForaDoPrazo;
        private IAutorizacaoDePagamentoRepository autorizacoesDePagamento;
        private IBalancaRepository balancas;
        private IBancoRepository bancos;
        private IBateladaDeRacaoRepository bateladasDeRacao;
        private IBeneficiamentoRepository beneficiamentos;
        private IBoletoBancarioRepository boletosBancarios;
        private IBudgetRepository budgets;
        /// <summary>
        /// cTes is its property name CTes with only the first character lower-cased. It is cached
        /// and created exactly like every other field here.
        /// </summary>
        private ICTeRepository cTes;
        private ICategoriaDeFinanciamentoRepository categoriasDeFinanciamento;
        private ICategoriaDeRacaoRepository categoriasDeRacoes;
        private ICentroDeCustoRepository centrosDeCustos;
        private ICfopRepository cfops;
        private IChequeRepository cheques;
        private IChequeAEmitirRepository chequesAEmitir;
        private IClassificacaoDeProdutoRepository classificacoesDeProdutos;
        private IClienteFornecedorRepository clientesFornecedores;
        private ICoberturaRepository coberturas;
        private IConciliacaoDeSaldoRepository conciliacoesDeSaldos;
        private ICondutorRepository condutores;
        private IConferenciaDePesagemDeIngredientesParaRacaoRepository conferenciasDePesagensDeIngredientesParaRacoes;
        /// <summary>
        /// Singular or plural spelling of a field name has no effect. The field is private, and
        /// callers only ever see the property name declared further down.
        /// </summary>
        private IConfirmacaoPackingRepository confirmacaoPacking;
        private IConfirmacaoDeEntregaRepository confirmacoesDeEntrega;
        private IConhecimentoDeTransporteRepository conhecimentosDeTransporte;
        private IConsumoDeRacoesDaPecuariaRepository consumosDeRacoesDaPecuaria;
        private IContabilistaRepository contabilistas;
        private IContaAPagarRepository contasAPagar;
        private IContaAReceberRepository contasAReceber;
        private IContaContabilRepository contasContabeis;
        private IContaCorrenteRepository contasCorrentes;
        private IContaDaDemonstracaoDeFluxoDeCaixaRepository contasDaDemonstracaoDeFluxoDeCaixa;
        private IContaDeAdiantamentoRepository contasDeAdiantamento;
        private IContaDeEmailRepository contasDeEmails;
        private IContaDoBudgetRepository contasDoBudget;
        private IContaIRPFRepository contasIRPF;
        private IContratoDeFinanciamentoRepository contratosDeFinanciamento;
        private IContratoDeMutuoRepository contratosDeMutuo;
        private IContratoDeServicosRepository contratosDeServicos;
        private IContratoDeVendaDeGraosRepository contratosDeVendaDeGraos;
        private IControleNotasFiscaisRepository controlesNotasFiscais;
        private IControleNsuRepository controlesNsu;
        private ICreditoDeContaAReceberRepository creditosDeContasAReceber;
        private ICulturaRepository culturas;
        private ICustoDeArmazenagemRepository custosDeArmazenagem;
        private ICustoFabrilRacoesRepository custosFabrisRacoes;
        private ICustoVariavelDeLavouraRepository custosVariaveisDeLavouras;
        private IDebitoDeContaAPagarRepository debitosDeContasAPagar;
        /// <summary>
        /// Apart from these repository references the class keeps no state of its own: no counters,
        /// flags or database handle. Everything it knows about the database comes from WorkingUnit
        /// at the moment it is asked.
        /// </summary>
        private IDescarteDeMateriaPrimaPackingRepository descarteDeMateriaPrimaPacking;
        private IDocumentoEmMoedaEstrangeiraRepository documentosEmMoedaEstrangeira;
        private IDosagemDeMedicamentosParaRacaoRepository dosagensDeMedicamentosParaRacoes;
        private IEmbaladeiraRepository embaladeiras;
        private IEmpenhoRepository empenhos;
        private IEmpresaRepository empresas;
        private IEnderecoDeEmpresaRepository enderecosDeEmpresas;
        private IEntradaDeMateriaPrimaPackingRepository entradaDeMateriaPrimaPacking;
        private IEntregaDeCompraRepository entregasDeCompras;
        private IEquivalenciaFornecedorRepository equivalenciasFornecedores;
        private IEventoRepository eventos;
        private IEventoDeFolhaDePagamentoRepository eventosDeFolhaDePagamento;
        private IEventoDeIntegracaoFrotasRepository eventosDeIntegracaoFrotas;
        private IEventoNuntecRepository eventosNuntec;
        private IExpedicaoPackingRepository expedicaoPacking;
        private IExportacaoContabilRepository exportacoesContabeis;
        private IExportacaoDeDadosRepository exportacoesDeDados;
        private IExportacaoEFDRepository exportacoesEFD;
        private IExportacaoIRPFRepository exportacoesIRPF;
        private IFabricacaoRepository fabricacoes;
        private IFaixaDePrazoDePagamentoRepository faixasDePrazosDePagamento;
        private IFaseDasCulturaRepository fasesDasCulturas;
        private IFaturaRepository faturas;
        private IFaturaDeFornecedorRepository faturasDeFornecedores;
        private IFaturaPadraoRepository faturasPadrao;
        private IFaturavelRepository faturaveis;
        private IFazendaRepository fazendas;
        private IFichaDeAplicacaoDeInsumosRepository fichasDeAplicacaoDeInsumos;
        private IFichaDeEstoqueRepository fichasDeEstoque;
        private IFichaTecnicaPackingRepository fichasTecnicasPacking;
        private IFolhaDePagamentoRepository folhasDePagamento;
        private IFormulaDeRacaoRepository formulasDeRacoes;
        private IGradeDeSensibilidadeRepository gradesDeSensibilidade;
        private IGranjaRepository granjas;
        private IGrauDeContaContabilRepository grausDeContasContabeis;
        private IGrupoDaDemonstracaoDeFluxoDeCaixaRepository gruposDaDemonstracaoDeFluxoDeCaixa;
        private IGrupoDeEstoqueRepository gruposDeEstoque;
        /// <summary>
        /// A Repositorio whose callers read only a few properties holds only those few
        /// repositories. Every unread field stays a null reference, and its repository class is
        /// never constructed.
        /// </summary>
        private IHistoricoDeHorimetroOdometroRepository historicosDeHorimetrosOdometros;
        private IImovelRuralRepository imoveisRurais;
        private IImportacaoDeDadosRepository importacoesDeDados;
        private IImpostoRepository impostos;
        private IInscricaoEstadualRepository inscricoesEstaduais;
        private IInutilizacaoDeNFesRepository inutilizacoesDeNFes;
        private IInventarioDeRacoesEmGranjaRepository inventariosDeRacoesEmGranjas;
        private IItemDeEstoqueRepository itensDeEstoque;
        private IItemDeImobilizadoRepository itensDoImobilizado;
        private IIntegracaoDeNotaFiscalDeFornecedorRepository integracoesDeNotasFiscaisDeFornecedores;
        private IJustificativaDeDiferencaDePesagemRepository justificativasDeDiferencasDePesagens;
        private ILancamentoContabilRepository lancamentosContabeis;
        private ILancamentoIRPFRepository lancamentosIRPF;
        private ILavouraRepository lavouras;
        private ILeituraFrotasRepository leiturasFrotas;
        private ILocalDeArmazenagemRepository locaisDeArmazenagem;
        private ILocalDePecuariaRepository locaisDePecuaria;
        private ILoteDeEstoqueRepository lotesDeEstoque;
        private ILoteDeRPSRepository lotesDeRPS;
        private IMDFeRepository mDFes;
        private IManutencaoAgendadaRepository manutencoesAgendadas;
        private IManutencaoDeAtivoFixoRepository manutencoesDeAtivoFixo;
        private IMapaDeCotacoesRepository mapasDeCotacoes;
        private IMedicaoDeServicoRepository medicoesDeServicos;
        private IModeloDeDocumentoRepository modelosDeDocumentos;
        private IModeloDeEmailRepository modelosDeEmails;
        private IMoedaRepository moedas;
        private IMovimentacaoFinanceiraRepository movimentacoesFinanceiras;
        private IMovimentoDeAnimalRepository movimentosDeAnimais;
        private IMovimentoDeEstoqueRepository movimentosDeEstoque;
        private IMovimentoDeImobilizadoRepository movimentosDeImobilizado;
        private IMovimentoDeRebanhoRepository movimentosDeRebanho;
        private IMunicipioRepository municipios;
        private INaturezaDeOperacaoRepository naturezasDeOperacoes;
        private INotaDeDebitoRepository notasDeDebito;
        private INotaFiscalDeCompraRepository notasFiscaisDeCompra;
        private INotaFiscalDeSaidaRepository notasFiscaisDeSaida;
        private INotaFiscalDeServicosRepository notasFiscaisDeServicos;
        private IObrigacaoRepository obrigacoes;
        private IObrigacaoAgendadaRepository obrigacoesAgendadas;
        private IOperacaoAgricolaRepository operacoesAgricolas;
        private IOperadorRepository operadores;
        /// <summary>
        /// Declaration order here has no effect at run time. No field has an initializer, and each
        /// repository is built on demand, so repositories are created in the order callers first
        /// read their properties, not in the order listed here.
        /// </summary>
        private IOrcamentoRepository orcamentos;
        private IOrdemDeProducaoPackingRepository ordemDeProducaoPacking;
        private IOrdemDeCarregamentoDeRacaoRepository ordensDeCarregamentoDeRacoes;
        private IOrdemDeCompraRepository ordensDeCompras;
        private IOrdemDeServicoRepository ordensDeServicos;
        private IOrdemDeServicoFrotasRepository ordensDeServicosFrotas;
        private IOrigemDeIntegracaoRepository origensDeIntegracao;
        private IPackingHouseRepository packingHouse;
        private IPagamentoDeTituloRepository pagamentosDeTitulos;
        private IPagamentoDeTituloParaExportacaoRepository pagamentosDeTitulosParaExportacao;
        private IPalletDaProducaoPackingRepository palletDaProducaoPacking;
        private IParametroDeFolhaDePagamentoRepository parametrosDeFolhaDePagamento;
        private IParametroDeIntegracaoFrotasRepository parametrosDeIntegracaoFrotas;
        private IParametrosDeIntegracaoNuntecRepository parametrosDeIntegracaoNuntec;
        private IParametroDeSistemaRepository parametrosDeSistema;
        private IPedidoDeRacaoRepository pedidosDeRacoes;
        private IPedidoDeVendaRepository pedidosDeVenda;
        private IPerfilRepository perfis;
        private IPermissaoDeAcessoACentroDeCustosRepository permissoesDeAcessoACentrosDeCustos;
        private IPermissaoDeAcessoAContaCorrenteRepository permissoesDeAcessoAContasCorrentes;
        private IPermissaoDeAcessoAEmpresaRepository permissoesDeAcessoAEmpresas;
        private IPermissaoDeAcessoALocalDeArmazenagemRepository permissoesDeAcessoALocaisDeArmazenagem;
        private IPermissaoDeAcessoANaturezaDeOperacaoRepository permissoesDeAcessoANaturezasDeOperacoes;
        private IPermissaoDeAcessoAUnidadeDeNegocioRepository permissoesDeAcessoAUnidadesDeNegocios;
        private IPermissaoPorFuncionalidadeRepository permissoesPorFuncionalidade;
        /// <summary>
        /// Like all the others, these fields are only ever written once per Repositorio: a non-null
        /// value is never overwritten, because the getter's ?? returns it before reaching the
        /// assignment.
        /// </summary>
        private IPesagemRepository pesagens;
        private IPesagemDeIngredientesParaRacaoRepository pesagensDeIngredientesParaRacoes;
        private IPesagemVacinacaoRepository pesagensVacinacoes;
        private IPlanoDiarioDeProducaoDeRacoesRepository planosDiariosDeProducaoDeRacoes;
        private IPrecoDeInsumoRepository precosDeInsumos;
        private IPreferenciaDeColunaRepository preferenciasDeColunas;
        private IPrescricaoDeMedicamentosParaRacaoRepository prescricoesDeMedicamentosParaRacoes;
        private IProprietarioDeVeiculoRepository proprietariosDeVeiculos;
        private IQuebraTecnicaRepository quebrasTecnicas;
        private IRacaAnimalRepository racasAnimais;
        private IRecebimentoDeTituloRepository recebimentosDeTitulos;
        private IReceitaESocialRepository receitasESocial;
        private IReciboRepository recibos;
        private IReciboDeServicosRepository recibosDeServicos;
        private IRegraDeManutencaoRepository regrasDeManutencao;
        private IRequisicaoDeCompraRepository requisicoesDeCompras;
        private IRequisicaoDeMaterialRepository requisicoesDeMateriais;
        private IResumoNFeRepository resumosNFes;
        private IRomaneioRepository romaneios;
        private IRomaneioDeEntradaRepository romaneiosDeEntrada;
        /// <summary>
        /// If a field is read by code in this class other than its getter, it may still be null,
        /// because only the getter creates the repository. Going through the property is the only
        /// way to be sure of a non-null value.
        /// </summary>
        private ISaldoDeEstoqueRepository saldosDeEstoque;
        private ISequenciaDeChequesRepository sequenciasDeCheques;
        private IServicoISSRepository servicosISS;
        private ITabelaDeClassificacaoDeGraosRepository tabelasDeClassificacaoDeGraos;
        private ITabelaDeCustosDeRecepcaoRepository tabelasDeCustosDeRecepcao;
        private ITalhaoRepository talhoes;
        private ITaxaDeAdministracaoFrotasRepository taxasDeAdministracaoFrotas;
        private ITipoDeManutencaoRepository tiposDeManutencoes;
        private ITokenDeAutenticacaoRepository tokensDeAutenticacao;
        private IToleranciasPesagemIngredientesParaRacoesRepository toleranciasPesagemIngredientesParaRacoes;
        private ITransacaoRealizadaRepository transacoesRealizadas;
        private ITransferenciaDeAnimaisRepository transferenciasDeAnimais;
        private ITransferenciaDeEstoqueRepository transferenciasDeEstoque;
        private ITransferenciaEntreContasRepository transferenciasEntreContas;
        private ITributoSobreFolhaRepository tributosSobreFolha;
        private IUnidadeDaFederacaoRepository unidadesDaFederacao;
        private IUnidadeDeMedidaRepository unidadesDeMedida;
        private IUnidadeDeNegocioRepository unidadesDeNegocio;
        /// <summary>
        /// Fields that are never read through their getter stay null for the whole life of the
        /// object. That is the expected state, not an error, since nothing in this class iterates
        /// over the fields.
        /// </summary>
        private IUsuarioRepository usuarios;
        private IValorDeMoedaRepository valoresDeMoedas;
        private IValorDeTaxaReferencialRepository valoresDeTaxasReferenciais;
        private IVariedadeRepository variedades;
        private IVeiculoRepository veiculos;
        private IVersaoDeOrcamentoAgricolaRepository versoesDeOrcamentosAgricolas;
        private IVersaoDePermissaoPorFuncionalidadeRepository versoesDePermissoesPorFuncionalidade;
        private IVersaoDeRequisicaoDeCompraRepository versoesDeRequisicoesDeCompras;
        /// <summary>
        /// Last cache field. A field added after this one without a matching getter would stay null
        /// forever, since nothing but a getter assigns these fields.
        /// </summary>
        private IWorkflowDeProducaoDeRacoesRepository workflowsDeProducaoDeRacoes;

        /// <summary>
        /// Read from WorkingUnit at every access and not stored here. The name returned therefore
        /// reflects whatever WorkingUnit reports at that moment, not a value captured when this
        /// Repositorio was made.
        /// </summary>
        public string DatabaseName { get { return WorkingUnit.DatabaseName; } }

        /// <summary>
        /// Trace of two reads: on the first, abastecimentosDeCombustiveis is null, so ?? evaluates
        /// its right side, constructs AbastecimentoDeCombustivelRepository, stores it in the field
        /// and yields the stored value. On the second, the field is non-null, so ?? returns it at
        /// once and the constructor does not run again. Ten reads thus cost one construction and
        /// ten null tests.
        /// </summary>
        public IAbastecimentoDeCombustivelRepository AbastecimentosDeCombustiveis { get { return abastecimentosDeCombustiveis ?? (abastecimentosDeCombustiveis = new AbastecimentoDeCombustivelRepository()); } }
        /// <summary>
        /// Each getter stands alone. Reading this one neither creates nor touches the repository
        /// cached above it, so which repositories exist depends only on which properties callers
        /// have read.
        /// </summary>
        public IAdiantamentoAFornecedorRepository AdiantamentosAFornecedores { get { return adiantamentosAFornecedores ?? (adiantamentosAFornecedores = new AdiantamentoAFornecedorRepository()); } }
        public IAlteracaoItemSpedRepository AlteracoesItensSped { get { return alteracoesItensSped ?? (alteracoesItensSped = new AlteracaoItemSpedRepository()); } }
        public IAlteracaoParticipanteSpedRepository AlteracoesParticipantesSped { get { return alteracoesParticipantesSped ?? (alteracoesParticipantesSped = new AlteracaoParticipanteSpedRepository()); } }
        public IAnaliseDeMilhoRepository AnalisesDeMilho { get { return analisesDeMilho ?? (analisesDeMilho = new AnaliseDeMilhoRepository()); } }
        public IAnaliseDeSoloMacroRepository AnalisesDeSoloMacro { get { return analisesDeSoloMacro ?? (analisesDeSoloMacro = new AnaliseDeSoloMacroRepository()); } }
        /// <summary>
        /// The assignment inside the parentheses is an expression whose value is the object just
        /// stored. So the very first caller gets the same instance that every later caller of this
        /// property on this Repositorio will get.
        /// </summary>
        public IAnimalRepository Animais { get { return animais ?? (animais = new AnimalRepository()); } }
        public IAnoAgricolaRepository AnosAgricolas { get { return anosAgricolas ?? (anosAgricolas = new AnoAgricolaRepository()); } }
        public IAnotacaoRepository Anotacoes { get { return anotacoes ?? (anotacoes = new AnotacaoRepository()); } }
        public IApontamentoDeMaoDeObraRepository ApontamentosDeMaoDeObra { get { return apontamentosDeMaoDeObra ?? (apontamentosDeMaoDeObra = new ApontamentoDeMaoDeObraRepository()); } }
        public IApropriacaoDoBudgetRepository ApropriacoesDoBudget { get { return apropriacoesDoBudget ?? (apropriacoesDoBudget = new ApropriacaoDoBudgetRepository()); } }
        public IAprovacaoRepository Aprovacoes { get { return aprovacoes ?? (aprovacoes = new AprovacaoRepository()); } }
        public IArquivoRepository Arquivos { get { return arquivos ?? (arquivos = new ArquivoRepository()); } }
        public IAtivacaoDeCustosRepository AtivacoesDeCustos { get { return ativacoesDeCustos ?? (ativacoesDeCustos = new AtivacaoDeCustosRepository()); } }
        public IAtribuicaoDeObrigacaoRepository AtribuicoesDeObrigacoes { get { return atribuicoesDeObrigacoes ?? (atribuicoesDeObrigacoes = new AtribuicaoDeObrigacaoRepository()); } }
        public IAutorizacaoDeLancamentoForaDoPrazoRepository AutorizacoesDeLancamentoForaDoPrazo { get { return autorizacoesDeLancamentoForaDoPrazo ?? (autorizacoesDeLancamentoForaDoPrazo = new AutorizacaoDeLancamentoForaDoPrazoRepository()); } }
        public IAutorizacaoDePagamentoRepository AutorizacoesDePagamento { get { return autorizacoesDePagamento ?? (autorizacoesDePagamento = new AutorizacaoDePagamentoRepository()); } }
        public IBalancaRepository Balancas { get { return balancas ?? (balancas = new BalancaRepository()); } }
        public IBancoRepository Bancos { get { return bancos ?? (bancos = new BancoRepository()); } }
        public IBateladaDeRacaoRepository BateladasDeRacao { get { return bateladasDeRacao ?? (bateladasDeRacao = new BateladaDeRacaoRepository()); } }
        public IBeneficiamentoRepository Beneficiamentos { get { return beneficiamentos ?? (beneficiamentos = new BeneficiamentoRepository()); } }
        public IBoletoBancarioRepository BoletosBancarios { get { return boletosBancarios ?? (boletosBancarios = new BoletoBancarioRepository()); } }
        public IBudgetRepository Budgets { get { return budgets ?? (budgets = new BudgetRepository()); } }
        /// <summary>
        /// CTes keeps its name as written and follows the same lazy pattern: null test, construct
        /// CTeRepository, store, return.
        /// </summary>
        public ICTeRepository CTes { get { return cTes ?? (cTes = new CTeRepository()); } }
        public ICategoriaDeFinanciamentoRepository CategoriasDeFinanciamento { get { return categoriasDeFinanciamento ?? (categoriasDeFinanciamento = new CategoriaDeFinanciamentoRepository()); } }
        public ICategoriaDeRacaoRepository CategoriasDeRacoes { get { return categoriasDeRacoes ?? (categoriasDeRacoes = new CategoriaDeRacaoRepository()); } }
        public ICentroDeCustoRepository CentrosDeCustos { get { return centrosDeCustos ?? (centrosDeCustos = new CentroDeCustoRepository()); } }
        public ICfopRepository Cfops { get { return cfops ?? (cfops = new CfopRepository()); } }
        public IChequeRepository Cheques { get { return cheques ?? (cheques = new ChequeRepository()); } }
        public IChequeAEmitirRepository ChequesAEmitir { get { return chequesAEmitir ?? (chequesAEmitir = new ChequeAEmitirRepository()); } }
        public IClassificacaoDeProdutoRepository ClassificacoesDeProdutos { get { return classificacoesDeProdutos ?? (classificacoesDeProdutos = new ClassificacaoDeProdutoRepository()); } }
        public IClienteFornecedorRepository ClientesFornecedores { get { return clientesFornecedores ?? (clientesFornecedores = new ClienteFornecedorRepository()); } }
        public ICoberturaRepository Coberturas { get { return coberturas ?? (coberturas = new CoberturaRepository()); } }
        public IConciliacaoDeSaldoRepository ConciliacoesDeSaldos { get { return conciliacoesDeSaldos ?? (conciliacoesDeSaldos = new ConciliacaoDeSaldoRepository()); } }
        public ICondutorRepository Condutores { get { return condutores ?? (condutores = new CondutorRepository()); } }
        public IConferenciaDePesagemDeIngredientesParaRacaoRepository ConferenciasDePesagensDeIngredientesParaRacoes { get { return conferenciasDePesagensDeIngredientesParaRacoes ?? (conferenciasDePesagensDeIngredientesParaRacoes = new ConferenciaDePesagemDeIngredientesParaRacaoRepository()); } }
        public IConfirmacaoPackingRepository ConfirmacaoPacking { get { return confirmacaoPacking ?? (confirmacaoPacking = new ConfirmacaoPackingRepository()); } }
        public IConfirmacaoDeEntregaRepository ConfirmacoesDeEntrega { get { return confirmacoesDeEntrega ?? (confirmacoesDeEntrega = new ConfirmacaoDeEntregaRepository()); } }
        public IConhecimentoDeTransporteRepository ConhecimentosDeTransporte { get { return conhecimentosDeTransporte ?? (conhecimentosDeTransporte = new ConhecimentoDeTransporteRepository()); } }
        public IConsumoDeRacoesDaPecuariaRepository ConsumosDeRacoesDaPecuaria { get { return consumosDeRacoesDaPecuaria ?? (consumosDeRacoesDaPecuaria = new ConsumoDeRacoesDaPecuariaRepository()); } }
        public IContabilistaRepository Contabilistas { get { return contabilistas ?? (contabilistas = new ContabilistaRepository()); } }
        /// <summary>
        /// Callers only see the interface type. Code that holds the returned reference and code
        /// that reads the property again both reach the same cached object, so any state kept
        /// inside that repository is shared between them.
        /// </summary>
        public IContaAPagarRepository ContasAPagar { get { return contasAPagar ?? (contasAPagar = new ContaAPagarRepository()); } }
        public IContaAReceberRepository ContasAReceber { get { return contasAReceber ?? (contasAReceber = new ContaAReceberRepository()); } }
        public IContaContabilRepository ContasContabeis { get { return contasContabeis ?? (contasContabeis = new ContaContabilRepository()); } }
        public IContaCorrenteRepository ContasCorrentes { get { return contasCorrentes ?? (contasCorrentes = new ContaCorrenteRepository()); } }
        public IContaDaDemonstracaoDeFluxoDeCaixaRepository ContasDaDemonstracaoDeFluxoDeCaixa { get { return contasDaDemonstracaoDeFluxoDeCaixa ?? (contasDaDemonstracaoDeFluxoDeCaixa = new ContaDaDemonstracaoDeFluxoDeCaixaRepository()); } }
        public IContaDeAdiantamentoRepository ContasDeAdiantamento { get { return contasDeAdiantamento ?? (contasDeAdiantamento = new ContaDeAdiantamentoRepository()); } }
        public IContaDeEmailRepository ContasDeEmails { get { return contasDeEmails ?? (contasDeEmails = new ContaDeEmailRepository()); } }
        public IContaDoBudgetRepository ContasDoBudget { get { return contasDoBudget ?? (contasDoBudget = new ContaDoBudgetRepository()); } }
        public IContaIRPFRepository ContasIRPF { get { return contasIRPF ?? (contasIRPF = new ContaIRPFRepository()); } }
        public IContratoDeFinanciamentoRepository ContratosDeFinanciamento { get { return contratosDeFinanciamento ?? (contratosDeFinanciamento = new ContratoDeFinanciamentoRepository()); } }
        public IContratoDeMutuoRepository ContratosDeMutuo { get { return contratosDeMutuo ?? (contratosDeMutuo = new ContratoDeMutuoRepository()); } }
        public IContratoDeServicosRepository ContratosDeServicos { get { return contratosDeServicos ?? (contratosDeServicos = new ContratoDeServicosRepository()); } }
        public IContratoDeVendaDeGraosRepository ContratosDeVendaDeGraos { get { return contratosDeVendaDeGraos ?? (contratosDeVendaDeGraos = new ContratoDeVendaDeGraosRepository()); } }
        public IControleNotasFiscaisRepository ControlesNotasFiscais { get { return controlesNotasFiscais ?? (controlesNotasFiscais = new ControleNotasFiscaisRepository()); } }
        public IControleNsuRepository ControlesNsu { get { return controlesNsu ?? (controlesNsu = new ControleNsuRepository()); } }
        public ICreditoDeContaAReceberRepository CreditosDeContasAReceber { get { return creditosDeContasAReceber ?? (creditosDeContasAReceber = new CreditoDeContaAReceberRepository()); } }
        public ICulturaRepository Culturas { get { return culturas ?? (culturas = new CulturaRepository()); } }
        public ICustoDeArmazenagemRepository CustosDeArmazenagem { get { return custosDeArmazenagem ?? (custosDeArmazenagem = new CustoDeArmazenagemRepository()); } }
        public ICustoFabrilRacoesRepository CustosFabrisRacoes { get { return custosFabrisRacoes ?? (custosFabrisRacoes = new CustoFabrilRacoesRepository()); } }
        public ICustoVariavelDeLavouraRepository CustosVariaveisDeLavouras { get { return custosVariaveisDeLavouras ?? (custosVariaveisDeLavouras = new CustoVariavelDeLavouraRepository()); } }
        public IDebitoDeContaAPagarRepository DebitosDeContasAPagar { get { return debitosDeContasAPagar ?? (debitosDeContasAPagar = new DebitoDeContaAPagarRepository()); } }
        public IDescarteDeMateriaPrimaPackingRepository DescarteDeMateriaPrimaPacking { get { return descarteDeMateriaPrimaPacking ?? (descarteDeMateriaPrimaPacking = new DescarteDeMateriaPrimaPackingRepository()); } }
        public IDocumentoEmMoedaEstrangeiraRepository DocumentosEmMoedaEstrangeira { get { return documentosEmMoedaEstrangeira ?? (documentosEmMoedaEstrangeira = new DocumentoEmMoedaEstrangeiraRepository()); } }
        public IDosagemDeMedicamentosParaRacaoRepository DosagensDeMedicamentosParaRacoes { get { return dosagensDeMedicamentosParaRacoes ?? (dosagensDeMedicamentosParaRacoes = new DosagemDeMedicamentosParaRacaoRepository()); } }
        public IEmbaladeiraRepository Embaladeiras { get { return embaladeiras ?? (embaladeiras = new EmbaladeiraRepository()); } }
        public IEmpenhoRepository Empenhos { get { return empenhos ?? (empenhos = new EmpenhoRepository()); } }
        /// <summary>
        /// If a repository constructor throws, the assignment never happens and the field stays
        /// null. The exception reaches the caller of the property, and the next read tries the
        /// construction again from scratch.
        /// </summary>
        public IEmpresaRepository Empresas { get { return empresas ?? (empresas = new EmpresaRepository()); } }
        public IEnderecoDeEmpresaRepository EnderecosDeEmpresas { get { return enderecosDeEmpresas ?? (enderecosDeEmpresas = new EnderecoDeEmpresaRepository()); } }
        public IEntradaDeMateriaPrimaPackingRepository EntradaDeMateriaPrimaPacking { get { return entradaDeMateriaPrimaPacking ?? (entradaDeMateriaPrimaPacking = new EntradaDeMateriaPrimaPackingRepository()); } }
        public IEntregaDeCompraRepository EntregasDeCompras { get { return entregasDeCompras ?? (entregasDeCompras = new EntregaDeCompraRepository()); } }
        public IEquivalenciaFornecedorRepository EquivalenciasFornecedores { get { return equivalenciasFornecedores ?? (equivalenciasFornecedores = new EquivalenciaFornecedorRepository()); } }
        public IEventoRepository Eventos { get { return eventos ?? (eventos = new EventoRepository()); } }
        public IEventoDeFolhaDePagamentoRepository EventosDeFolhaDePagamento { get { return eventosDeFolhaDePagamento ?? (eventosDeFolhaDePagamento = new EventoDeFolhaDePagamentoRepository()); } }
        public IEventoDeIntegracaoFrotasRepository EventosDeIntegracaoFrotas { get { return eventosDeIntegracaoFrotas ?? (eventosDeIntegracaoFrotas = new EventoDeIntegracaoFrotasRepository()); } }
        public IEventoNuntecRepository EventosNuntec { get { return eventosNuntec ?? (eventosNuntec = new EventoNuntecRepository()); } }
        public IExpedicaoPackingRepository ExpedicaoPacking { get { return expedicaoPacking ?? (expedicaoPacking = new ExpedicaoPackingRepository()); } }
        public IExportacaoContabilRepository ExportacoesContabeis { get { return exportacoesContabeis ?? (exportacoesContabeis = new ExportacaoContabilRepository()); } }
        public IExportacaoDeDadosRepository ExportacoesDeDados { get { return exportacoesDeDados ?? (exportacoesDeDados = new ExportacaoDeDadosRepository()); } }
        public IExportacaoEFDRepository ExportacoesEFD { get { return exportacoesEFD ?? (exportacoesEFD = new ExportacaoEFDRepository()); } }
        public IExportacaoIRPFRepository ExportacoesIRPF { get { return exportacoesIRPF ?? (exportacoesIRPF = new ExportacaoIRPFRepository()); } }
        public IFabricacaoRepository Fabricacoes { get { return fabricacoes ?? (fabricacoes = new FabricacaoRepository()); } }
        public IFaixaDePrazoDePagamentoRepository FaixasDePrazosDePagamento { get { return faixasDePrazosDePagamento ?? (faixasDePrazosDePagamento = new FaixaDePrazoDePagamentoRepository()); } }
        public IFaseDasCulturaRepository FasesDasCulturas { get { return fasesDasCulturas ?? (fasesDasCulturas = new FaseDasCulturaRepository()); } }
        public IFaturaRepository Faturas { get { return faturas ?? (faturas = new FaturaRepository()); } }
        public IFaturaDeFornecedorRepository FaturasDeFornecedores { get { return faturasDeFornecedores ?? (faturasDeFornecedores = new FaturaDeFornecedorRepository()); } }
        public IFaturaPadraoRepository FaturasPadrao { get { return faturasPadrao ?? (faturasPadrao = new FaturaPadraoRepository()); } }
        public IFaturavelRepository Faturaveis { get { return faturaveis ?? (faturaveis = new FaturavelRepository()); } }
        /// <summary>
        /// A getter does nothing beyond the null test, one constructor call and one store. Any
        /// other work done on first read happens inside the repository's own constructor, not here.
        /// </summary>
        public IFazendaRepository Fazendas { get { return fazendas ?? (fazendas = new FazendaRepository()); } }
        public IFichaDeAplicacaoDeInsumosRepository FichasDeAplicacaoDeInsumos { get { return fichasDeAplicacaoDeInsumos ?? (fichasDeAplicacaoDeInsumos = new FichaDeAplicacaoDeInsumosRepository()); } }
        public IFichaDeEstoqueRepository FichasDeEstoque { get { return fichasDeEstoque ?? (fichasDeEstoque = new FichaDeEstoqueRepository()); } }
        public IFichaTecnicaPackingRepository FichasTecnicasPacking { get { return fichasTecnicasPacking ?? (fichasTecnicasPacking = new FichaTecnicaPackingRepository()); } }
        public IFolhaDePagamentoRepository FolhasDePagamento { get { return folhasDePagamento ?? (folhasDePagamento = new FolhaDePagamentoRepository()); } }
        public IFormulaDeRacaoRepository FormulasDeRacoes { get { return formulasDeRacoes ?? (formulasDeRacoes = new FormulaDeRacaoRepository()); } }
        public IGradeDeSensibilidadeRepository GradesDeSensibilidade { get { return gradesDeSensibilidade ?? (gradesDeSensibilidade = new GradeDeSensibilidadeRepository()); } }
        public IGranjaRepository Granjas { get { return granjas ?? (granjas = new GranjaRepository()); } }
        public IGrauDeContaContabilRepository GrausDeContasContabeis { get { return grausDeContasContabeis ?? (grausDeContasContabeis = new GrauDeContaContabilRepository()); } }
        public IGrupoDaDemonstracaoDeFluxoDeCaixaRepository GruposDaDemonstracaoDeFluxoDeCaixa { get { return gruposDaDemonstracaoDeFluxoDeCaixa ?? (gruposDaDemonstracaoDeFluxoDeCaixa = new GrupoDaDemonstracaoDeFluxoDeCaixaRepository()); } }
        public IGrupoDeEstoqueRepository GruposDeEstoque { get { return gruposDeEstoque ?? (gruposDeEstoque = new GrupoDeEstoqueRepository()); } }
        public IHistoricoDeHorimetroOdometroRepository HistoricosDeHorimetrosOdometros { get { return historicosDeHorimetrosOdometros ?? (historicosDeHorimetrosOdometros = new HistoricoDeHorimetroOdometroRepository()); } }
        public IImovelRuralRepository ImoveisRurais { get { return imoveisRurais ?? (imoveisRurais = new ImovelRuralRepository()); } }
        public IImportacaoDeDadosRepository ImportacoesDeDados { get { return importacoesDeDados ?? (importacoesDeDados = new ImportacaoDeDadosRepository()); } }
        public IImpostoRepository Impostos { get { return impostos ?? (impostos = new ImpostoRepository()); } }
        public IInscricaoEstadualRepository InscricoesEstaduais { get { return inscricoesEstaduais ?? (inscricoesEstaduais = new InscricaoEstadualRepository()); } }
        public IInutilizacaoDeNFesRepository InutilizacoesDeNFes { get { return inutilizacoesDeNFes ?? (inutilizacoesDeNFes = new InutilizacaoDeNFesRepository()); } }
        public IInventarioDeRacoesEmGranjaRepository InventariosDeRacoesEmGranjas { get { return inventariosDeRacoesEmGranjas ?? (inventariosDeRacoesEmGranjas = new InventarioDeRacoesEmGranjaRepository()); } }
        /// <summary>
        /// Reading a property is cheap after the first time, so callers may read it repeatedly
        /// instead of keeping their own reference. Both ways give the same object.
        /// </summary>
        public IItemDeEstoqueRepository ItensDeEstoque { get { return itensDeEstoque ?? (itensDeEstoque = new ItemDeEstoqueRepository()); } }
        public IItemDeImobilizadoRepository ItensDoImobilizado { get { return itensDoImobilizado ?? (itensDoImobilizado = new ItemDeImobilizadoRepository()); } }
        public IIntegracaoDeNotaFiscalDeFornecedorRepository IntegracoesDeNotasFiscaisDeFornecedores { get { return integracoesDeNotasFiscaisDeFornecedores ?? (integracoesDeNotasFiscaisDeFornecedores = new IntegracaoDeNotaFiscalDeFornecedorRepository()); } }
        public IJustificativaDeDiferencaDePesagemRepository JustificativasDeDiferencasDePesagens { get { return justificativasDeDiferencasDePesagens ?? (justificativasDeDiferencasDePesagens = new JustificativaDeDiferencaDePesagemRepository()); } }
        public ILancamentoContabilRepository LancamentosContabeis { get { return lancamentosContabeis ?? (lancamentosContabeis = new LancamentoContabilRepository()); } }
        public ILancamentoIRPFRepository LancamentosIRPF { get { return lancamentosIRPF ?? (lancamentosIRPF = new LancamentoIRPFRepository()); } }
        public ILavouraRepository Lavouras { get { return lavouras ?? (lavouras = new LavouraRepository()); } }
        public ILeituraFrotasRepository LeiturasFrotas { get { return leiturasFrotas ?? (leiturasFrotas = new LeituraFrotasRepository()); } }
        public ILocalDeArmazenagemRepository LocaisDeArmazenagem { get { return locaisDeArmazenagem ?? (locaisDeArmazenagem = new LocalDeArmazenagemRepository()); } }
        public ILocalDePecuariaRepository LocaisDePecuaria { get { return locaisDePecuaria ?? (locaisDePecuaria = new LocalDePecuariaRepository()); } }
        public ILoteDeEstoqueRepository LotesDeEstoque { get { return lotesDeEstoque ?? (lotesDeEstoque = new LoteDeEstoqueRepository()); } }
        public ILoteDeRPSRepository LotesDeRPS { get { return lotesDeRPS ?? (lotesDeRPS = new LoteDeRPSRepository()); } }
        /// <summary>
        /// MDFes and its field mDFes keep their names as written and behave like every other getter
        /// here.
        /// </summary>
        public IMDFeRepository MDFes { get { return mDFes ?? (mDFes = new MDFeRepository()); } }
        public IManutencaoAgendadaRepository ManutencoesAgendadas { get { return manutencoesAgendadas ?? (manutencoesAgendadas = new ManutencaoAgendadaRepository()); } }
        public IManutencaoDeAtivoFixoRepository ManutencoesDeAtivoFixo { get { return manutencoesDeAtivoFixo ?? (manutencoesDeAtivoFixo = new ManutencaoDeAtivoFixoRepository()); } }
        public IMapaDeCotacoesRepository MapasDeCotacoes { get { return mapasDeCotacoes ?? (mapasDeCotacoes = new MapaDeCotacoesRepository()); } }
        public IMedicaoDeServicoRepository MedicoesDeServicos { get { return medicoesDeServicos ?? (medicoesDeServicos = new MedicaoDeServicoRepository()); } }
        public IModeloDeDocumentoRepository ModelosDeDocumentos { get { return modelosDeDocumentos ?? (modelosDeDocumentos = new ModeloDeDocumentoRepository()); } }
        public IModeloDeEmailRepository ModelosDeEmails { get { return modelosDeEmails ?? (modelosDeEmails = new ModeloDeEmailRepository()); } }
        public IMoedaRepository Moedas { get { return moedas ?? (moedas = new MoedaRepository()); } }
        public IMovimentacaoFinanceiraRepository MovimentacoesFinanceiras { get { return movimentacoesFinanceiras ?? (movimentacoesFinanceiras = new MovimentacaoFinanceiraRepository()); } }
        public IMovimentoDeAnimalRepository MovimentosDeAnimais { get { return movimentosDeAnimais ?? (movimentosDeAnimais = new MovimentoDeAnimalRepository()); } }
        public IMovimentoDeEstoqueRepository MovimentosDeEstoque { get { return movimentosDeEstoque ?? (movimentosDeEstoque = new MovimentoDeEstoqueRepository()); } }
        public IMovimentoDeImobilizadoRepository MovimentosDeImobilizado { get { return movimentosDeImobilizado ?? (movimentosDeImobilizado = new MovimentoDeImobilizadoRepository()); } }
        public IMovimentoDeRebanhoRepository MovimentosDeRebanho { get { return movimentosDeRebanho ?? (movimentosDeRebanho = new MovimentoDeRebanhoRepository()); } }
        public IMunicipioRepository Municipios { get { return municipios ?? (municipios = new MunicipioRepository()); } }
        public INaturezaDeOperacaoRepository NaturezasDeOperacoes { get { return naturezasDeOperacoes ?? (naturezasDeOperacoes = new NaturezaDeOperacaoRepository()); } }
        public INotaDeDebitoRepository NotasDeDebito { get { return notasDeDebito ?? (notasDeDebito = new NotaDeDebitoRepository()); } }
        /// <summary>
        /// As with every getter, repeated reads of this property within one Repositorio return a
        /// single shared repository, whichever code path first asked for it.
        /// </summary>
        public INotaFiscalDeCompraRepository NotasFiscaisDeCompra { get { return notasFiscaisDeCompra ?? (notasFiscaisDeCompra = new NotaFiscalDeCompraRepository()); } }
        public INotaFiscalDeSaidaRepository NotasFiscaisDeSaida { get { return notasFiscaisDeSaida ?? (notasFiscaisDeSaida = new NotaFiscalDeSaidaRepository()); } }
        public INotaFiscalDeServicosRepository NotasFiscaisDeServicos { get { return notasFiscaisDeServicos ?? (notasFiscaisDeServicos = new NotaFiscalDeServicosRepository()); } }
        public IObrigacaoRepository Obrigacoes { get { return obrigacoes ?? (obrigacoes = new ObrigacaoRepository()); } }
        public IObrigacaoAgendadaRepository ObrigacoesAgendadas { get { return obrigacoesAgendadas ?? (obrigacoesAgendadas = new ObrigacaoAgendadaRepository()); } }
        public IOperacaoAgricolaRepository OperacoesAgricolas { get { return operacoesAgricolas ?? (operacoesAgricolas = new OperacaoAgricolaRepository()); } }
        public IOperadorRepository Operadores { get { return operadores ?? (operadores = new OperadorRepository()); } }
        public IOrcamentoRepository Orcamentos { get { return orcamentos ?? (orcamentos = new OrcamentoRepository()); } }
        public IOrdemDeProducaoPackingRepository OrdemDeProducaoPacking { get { return ordemDeProducaoPacking ?? (ordemDeProducaoPacking = new OrdemDeProducaoPackingRepository()); } }
        public IOrdemDeCarregamentoDeRacaoRepository OrdensDeCarregamentoDeRacoes { get { return ordensDeCarregamentoDeRacoes ?? (ordensDeCarregamentoDeRacoes = new OrdemDeCarregamentoDeRacaoRepository()); } }
        public IOrdemDeCompraRepository OrdensDeCompras { get { return ordensDeCompras ?? (ordensDeCompras = new OrdemDeCompraRepository()); } }
        public IOrdemDeServicoRepository OrdensDeServicos { get { return ordensDeServicos ?? (ordensDeServicos = new OrdemDeServicoRepository()); } }
        public IOrdemDeServicoFrotasRepository OrdensDeServicosFrotas { get { return ordensDeServicosFrotas ?? (ordensDeServicosFrotas = new OrdemDeServicoFrotasRepository()); } }
        public IOrigemDeIntegracaoRepository OrigensDeIntegracao { get { return origensDeIntegracao ?? (origensDeIntegracao = new OrigemDeIntegracaoRepository()); } }
        public IPackingHouseRepository PackingHouse { get { return packingHouse ?? (packingHouse = new PackingHouseRepository()); } }
        public IPagamentoDeTituloRepository PagamentosDeTitulos { get { return pagamentosDeTitulos ?? (pagamentosDeTitulos = new PagamentoDeTituloRepository()); } }
        public IPagamentoDeTituloParaExportacaoRepository PagamentosDeTitulosParaExportacao { get { return pagamentosDeTitulosParaExportacao ?? (pagamentosDeTitulosParaExportacao = new PagamentoDeTituloRepository()); } }
        public IPalletDaProducaoPackingRepository PalletDaProducaoPacking { get { return palletDaProducaoPacking ?? (palletDaProducaoPacking = new PalletDaProducaoPackingRepository()); } }
        public IParametroDeFolhaDePagamentoRepository ParametrosDeFolhaDePagamento { get { return parametrosDeFolhaDePagamento ?? (parametrosDeFolhaDePagamento = new ParametroDeFolhaDePagamentoRepository()); } }
        public IParametroDeIntegracaoFrotasRepository ParametrosDeIntegracaoFrotas { get { return parametrosDeIntegracaoFrotas ?? (parametrosDeIntegracaoFrotas = new ParametroDeIntegracaoFrotasRepository()); } }
        public IParametrosDeIntegracaoNuntecRepository ParametrosDeIntegracaoNuntec { get { return parametrosDeIntegracaoNuntec ?? (parametrosDeIntegracaoNuntec = new ParametrosDeIntegracaoNuntecRepository()); } }
        public IParametroDeSistemaRepository ParametrosDeSistema { get { return parametrosDeSistema ?? (parametrosDeSistema = new ParametroDeSistemaRepository()); } }
        public IPedidoDeRacaoRepository PedidosDeRacoes { get { return pedidosDeRacoes ?? (pedidosDeRacoes = new PedidoDeRacaoRepository()); } }
        public IPedidoDeVendaRepository PedidosDeVenda { get { return pedidosDeVenda ?? (pedidosDeVenda = new PedidoDeVendaRepository()); } }
        public IPerfilRepository Perfis { get { return perfis ?? (perfis = new PerfilRepository()); } }
        public IPermissaoDeAcessoACentroDeCustosRepository PermissoesDeAcessoACentrosDeCustos { get { return permissoesDeAcessoACentrosDeCustos ?? (permissoesDeAcessoACentrosDeCustos = new PermissaoDeAcessoACentroDeCustosRepository()); } }
        public IPermissaoDeAcessoAContaCorrenteRepository PermissoesDeAcessoAContasCorrentes { get { return permissoesDeAcessoAContasCorrentes ?? (permissoesDeAcessoAContasCorrentes = new PermissaoDeAcessoAContaCorrenteRepository()); } }
        public IPermissaoDeAcessoAEmpresaRepository PermissoesDeAcessoAEmpresas { get { return permissoesDeAcessoAEmpresas ?? (permissoesDeAcessoAEmpresas = new PermissaoDeAcessoAEmpresaRepository()); } }
        public IPermissaoDeAcessoALocalDeArmazenagemRepository PermissoesDeAcessoALocaisDeArmazenagem { get { return permissoesDeAcessoALocaisDeArmazenagem ?? (permissoesDeAcessoALocaisDeArmazenagem = new PermissaoDeAcessoALocalDeArmazenagemRepository()); } }
        public IPermissaoDeAcessoANaturezaDeOperacaoRepository PermissoesDeAcessoANaturezasDeOperacoes { get { return permissoesDeAcessoANaturezasDeOperacoes ?? (permissoesDeAcessoANaturezasDeOperacoes = new PermissaoDeAcessoANaturezaDeOperacaoRepository()); } }
        public IPermissaoDeAcessoAUnidadeDeNegocioRepository PermissoesDeAcessoAUnidadesDeNegocios { get { return permissoesDeAcessoAUnidadesDeNegocios ?? (permissoesDeAcessoAUnidadesDeNegocios = new PermissaoDeAcessoAUnidadeDeNegocioRepository()); } }
        public IPermissaoPorFuncionalidadeRepository PermissoesPorFuncionalidade { get { return permissoesPorFuncionalidade ?? (permissoesPorFuncionalidade = new PermissaoPorFuncionalidadeRepository()); } }
        /// <summary>
        /// Two Repositorio instances never share these cached objects. Each instance has its own
        /// fields, so reading Pesagens on two instances yields two separate PesagemRepository
        /// objects.
        /// </summary>
        public IPesagemRepository Pesagens { get { return pesagens ?? (pesagens = new PesagemRepository()); } }
        public IPesagemDeIngredientesParaRacaoRepository PesagensDeIngredientesParaRacoes { get { return pesagensDeIngredientesParaRacoes ?? (pesagensDeIngredientesParaRacoes = new PesagemDeIngredientesParaRacaoRepository()); } }
        public IPesagemVacinacaoRepository PesagensVacinacoes { get { return pesagensVacinacoes ?? (pesagensVacinacoes = new PesagemVacinacaoRepository()); } }
        public IPlanoDiarioDeProducaoDeRacoesRepository PlanosDiariosDeProducaoDeRacoes { get { return planosDiariosDeProducaoDeRacoes ?? (planosDiariosDeProducaoDeRacoes = new PlanoDiarioDeProducaoDeRacoesRepository()); } }
        public IPrecoDeInsumoRepository PrecosDeInsumos { get { return precosDeInsumos ?? (precosDeInsumos = new PrecoDeInsumoRepository()); } }
        public IPreferenciaDeColunaRepository PreferenciasDeColunas { get { return preferenciasDeColunas ?? (preferenciasDeColunas = new PreferenciaDeColunaRepository()); } }
        public IPrescricaoDeMedicamentosParaRacaoRepository PrescricoesDeMedicamentosParaRacoes { get { return prescricoesDeMedicamentosParaRacoes ?? (prescricoesDeMedicamentosParaRacoes = new PrescricaoDeMedicamentosParaRacaoRepository()); } }
        public IProprietarioDeVeiculoRepository ProprietariosDeVeiculos { get { return proprietariosDeVeiculos ?? (proprietariosDeVeiculos = new ProprietarioDeVeiculoRepository()); } }
        public IQuebraTecnicaRepository QuebrasTecnicas { get { return quebrasTecnicas ?? (quebrasTecnicas = new QuebraTecnicaRepository()); } }
        public IRacaAnimalRepository RacasAnimais { get { return racasAnimais ?? (racasAnimais = new RacaAnimalRepository()); } }
        /// <summary>
        /// SubmitChanges does not replace or clear any cached repository. A repository read before
        /// a submit is the same object read after it.
        /// </summary>
        public IRecebimentoDeTituloRepository RecebimentosDeTitulos { get { return recebimentosDeTitulos ?? (recebimentosDeTitulos = new RecebimentoDeTituloRepository()); } }
        public IReceitaESocialRepository ReceitasESocial { get { return receitasESocial ?? (receitasESocial = new ReceitaESocialRepository()); } }
        public IReciboRepository Recibos { get { return recibos ?? (recibos = new ReciboRepository()); } }
        public IReciboDeServicosRepository RecibosDeServicos { get { return recibosDeServicos ?? (recibosDeServicos = new ReciboDeServicosRepository()); } }
        public IRegraDeManutencaoRepository RegrasDeManutencao { get { return regrasDeManutencao ?? (regrasDeManutencao = new RegraDeManutencaoRepository()); } }
        public IRequisicaoDeCompraRepository RequisicoesDeCompras { get { return requisicoesDeCompras ?? (requisicoesDeCompras = new RequisicaoDeCompraRepository()); } }
        public IRequisicaoDeMaterialRepository RequisicoesDeMateriais { get { return requisicoesDeMateriais ?? (requisicoesDeMateriais = new RequisicaoDeMaterialRepository()); } }
        public IResumoNFeRepository ResumosNFes { get { return resumosNFes ?? (resumosNFes = new ResumoNFeRepository()); } }
        public IRomaneioRepository Romaneios { get { return romaneios ?? (romaneios = new RomaneioRepository()); } }
        public IRomaneioDeEntradaRepository RomaneiosDeEntrada { get { return romaneiosDeEntrada ?? (romaneiosDeEntrada = new RomaneioDeEntradaRepository()); } }
        public ISaldoDeEstoqueRepository SaldosDeEstoque { get { return saldosDeEstoque ?? (saldosDeEstoque = new SaldoDeEstoqueRepository()); } }
        public ISequenciaDeChequesRepository SequenciasDeCheques { get { return sequenciasDeCheques ?? (sequenciasDeCheques = new SequenciaDeChequesRepository()); } }
        public IServicoISSRepository ServicosISS { get { return servicosISS ?? (servicosISS = new ServicoISSRepository()); } }
        public ITabelaDeClassificacaoDeGraosRepository TabelasDeClassificacaoDeGraos { get { return tabelasDeClassificacaoDeGraos ?? (tabelasDeClassificacaoDeGraos = new TabelaDeClassificacaoDeGraosRepository()); } }
        public ITabelaDeCustosDeRecepcaoRepository TabelasDeCustosDeRecepcao { get { return tabelasDeCustosDeRecepcao ?? (tabelasDeCustosDeRecepcao = new TabelaDeCustosDeRecepcaoRepository()); } }
        public ITalhaoRepository Talhoes { get { return talhoes ?? (talhoes = new TalhaoRepository()); } }
        public ITaxaDeAdministracaoFrotasRepository TaxasDeAdministracaoFrotas { get { return taxasDeAdministracaoFrotas ?? (taxasDeAdministracaoFrotas = new TaxaDeAdministracaoFrotasRepository()); } }
        public ITipoDeManutencaoRepository TiposDeManutencoes { get { return tiposDeManutencoes ?? (tiposDeManutencoes = new TipoDeManutencaoRepository()); } }
        /// <summary>
        /// This getter is created and cached exactly like the others. Nothing in this class treats
        /// any repository differently from the rest.
        /// </summary>
        public ITokenDeAutenticacaoRepository TokensDeAutenticacao { get { return tokensDeAutenticacao ?? (tokensDeAutenticacao = new TokenDeAutenticacaoRepository()); } }
        public IToleranciasPesagemIngredientesParaRacoesRepository ToleranciasPesagemIngredientesParaRacoes { get { return toleranciasPesagemIngredientesParaRacoes ?? (toleranciasPesagemIngredientesParaRacoes = new ToleranciasPesagemIngredientesParaRacoesRepository()); } }
        public ITransacaoRealizadaRepository TransacoesRealizadas { get { return transacoesRealizadas ?? (transacoesRealizadas = new TransacaoRealizadaRepository()); } }
        public ITransferenciaDeAnimaisRepository TransferenciasDeAnimais { get { return transferenciasDeAnimais ?? (transferenciasDeAnimais = new TransferenciaDeAnimaisRepository()); } }
        public ITransferenciaDeEstoqueRepository TransferenciasDeEstoque { get { return transferenciasDeEstoque ?? (transferenciasDeEstoque = new TransferenciaDeEstoqueRepository()); } }
        public ITransferenciaEntreContasRepository TransferenciasEntreContas { get { return transferenciasEntreContas ?? (transferenciasEntreContas = new TransferenciaEntreContasRepository()); } }
        public ITributoSobreFolhaRepository TributosSobreFolha { get { return tributosSobreFolha ?? (tributosSobreFolha = new TributoSobreFolhaRepository()); } }
        public IUnidadeDaFederacaoRepository UnidadesDaFederacao { get { return unidadesDaFederacao ?? (unidadesDaFederacao = new UnidadeDaFederacaoRepository()); } }
        public IUnidadeDeMedidaRepository UnidadesDeMedida { get { return unidadesDeMedida ?? (unidadesDeMedida = new UnidadeDeMedidaRepository()); } }
        public IUnidadeDeNegocioRepository UnidadesDeNegocio { get { return unidadesDeNegocio ?? (unidadesDeNegocio = new UnidadeDeNegocioRepository()); } }
        public IUsuarioRepository Usuarios { get { return usuarios ?? (usuarios = new UsuarioRepository()); } }
        public IValorDeMoedaRepository ValoresDeMoedas { get { return valoresDeMoedas ?? (valoresDeMoedas = new ValorDeMoedaRepository()); } }
        public IValorDeTaxaReferencialRepository ValoresDeTaxasReferenciais { get { return valoresDeTaxasReferenciais ?? (valoresDeTaxasReferenciais = new ValorDeTaxaReferencialRepository()); } }
        public IVariedadeRepository Variedades { get { return variedades ?? (variedades = new VariedadeRepository()); } }
        public IVeiculoRepository Veiculos { get { return veiculos ?? (veiculos = new VeiculoRepository()); } }
        public IVersaoDeOrcamentoAgricolaRepository VersoesDeOrcamentosAgricolas { get { return versoesDeOrcamentosAgricolas ?? (versoesDeOrcamentosAgricolas = new VersaoDeOrcamentoAgricolaRepository()); } }
        public IVersaoDePermissaoPorFuncionalidadeRepository VersoesDePermissoesPorFuncionalidade { get { return versoesDePermissoesPorFuncionalidade ?? (versoesDePermissoesPorFuncionalidade = new VersaoDePermissaoPorFuncionalidadeRepository()); } }
        public IVersaoDeRequisicaoDeCompraRepository VersoesDeRequisicoesDeCompras { get { return versoesDeRequisicoesDeCompras ?? (versoesDeRequisicoesDeCompras = new VersaoDeRequisicaoDeCompraRepository()); } }
        /// <summary>
        /// Last getter. Like the ones above it, it only creates an object when read, so a
        /// Repositorio used only for SubmitChanges or Associa constructs no repository at all.
        /// </summary>
        public IWorkflowDeProducaoDeRacoesRepository WorkflowsDeProducaoDeRacoes { get { return workflowsDeProducaoDeRacoes ?? (workflowsDeProducaoDeRacoes = new WorkflowDeProducaoDeRacoesRepository()); } }

        /// <summary>
        /// Submits without consulting the cached fields, so it works the same whether none or all
        /// of the repositories have been read. It leaves every field as it is, so the same
        /// repositories stay usable for more changes after the submit.
        /// </summary>
        public void SubmitChanges()
        {
            // The database object is fetched from WorkingUnit at each call rather than kept here,
            // so SubmitChanges goes to whatever object GetDb returns at that moment. Nothing here
            // catches its exceptions, so a failed submit reaches the caller unchanged.
            WorkingUnit.GetDb().SubmitChanges();
        }

        /// <summary>
        /// Gives each business object this repository, so its own look-ups run in the same unit.
        /// </summary>
        public void Associa(IEnumerable<BasicBO> objetos)
        {
            // A null collection throws as soon as foreach starts. A null element throws on the
            // assignment, after earlier elements have already been given this instance. An empty
            // collection changes nothing, an object listed twice just receives the same reference
            // twice, and a lazily built sequence is enumerated once, here.
            foreach (var objeto in objetos) objeto.Repositorio = this;
        }
    }
}
