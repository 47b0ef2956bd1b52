/*
 * Exposes finance, payroll, tax, billing, financing and registry operations over HTTP with JSON.
 * Each method is bound by WebInvoke to a URI template that starts with the operation name followed
 * by the session id. GET operations carry every argument as a string path segment. POST operations
 * take the rest of their input as a raw request-body Stream, which the implementation reads and
 * parses itself. Every operation returns an ApiResponseDTO serialized as JSON, so all responses
 * share one envelope type.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    /// <summary>
    /// The WebInvoke attributes take effect only when this contract is hosted with webHttpBinding
    /// or a WebHttpBehavior. Unlike the SOAP contracts in the same namespace, it is addressed by
    /// URL templates.
    /// </summary>
    [ServiceContract]
    public interface IFinanceiroAPIService
    {
        /// <summary>
        /// The Stream parameter makes this a raw-body operation: WCF hands over the request body
        /// unread, and RequestFormat Json does not deserialize it. The Stream must remain the only
        /// parameter not bound from the URI template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContratoDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContratoDeFinanciamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Although it only reads a report, it is declared POST, so its filter arrives in the body
        /// instead of in path segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaRelatorioDeFinanciamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaRelatorioDeFinanciamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// The template has no query-string part, so any filter beyond the session id has to be
        /// inside the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBalancoDeOrdensDeServicosFrotas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBalancoDeOrdensDeServicosFrotas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaMovimentacoesFinanceiras/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMovimentacoesFinanceiras(string sessionId, Stream inputStream);

        /// <summary>
        /// POST carries no idempotency guarantee under HTTP. A client that retries after a timeout
        /// makes a second call and may trigger a second notification.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EnviaNotificacaoDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO EnviaNotificacaoDePagamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiMovimentacaoFinanceira/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiMovimentacaoFinanceira(string sessionId, Stream inputStream);

        /// <summary>
        /// Every path variable is a string, because UriTemplate path segments bind only to strings.
        /// idMoeda and data reach the method as text. A date written with slashes would split into
        /// extra segments and no longer match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaValorDeMoedaDataExata/{sessionId}/{idMoeda}/{data}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaValorDeMoedaDataExata(string sessionId, string idMoeda, string data);

        /// <summary>
        /// The session id is the only input, so the tree returned depends on no filter supplied by
        /// the caller.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaArvoreDeFolhasDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaArvoreDeFolhasDePagamento(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaFolhasDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFolhasDePagamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Marking as checked and marking as unchecked are two separate routes rather than one
        /// route with a flag. A client chooses the state by the URL it posts to.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/MarcaFolhasDePagamentoComoConferidas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO MarcaFolhasDePagamentoComoConferidas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/MarcaFolhasDePagamentoComoNaoConferidas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO MarcaFolhasDePagamentoComoNaoConferidas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaEventosDeFolhaDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaEventosDeFolhaDePagamento(string sessionId);

        /// <summary>
        /// Looks up one event by id, and the next operation looks one up by code. Both values
        /// arrive as unconverted strings, so a non-numeric id reaches the method unchanged.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaEventoDeFolhaDePagamento/{sessionId}/{idEvento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaEventoDeFolhaDePagamento(string sessionId, string idEvento);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaEventoDeFolhaDePagamentoPeloCodigo/{sessionId}/{codigo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaEventoDeFolhaDePagamentoPeloCodigo(string sessionId, string codigo);

        /// <summary>
        /// Saves one event from the body, whereas ExcluiEventosDeFolhaDePagamento is named in the
        /// plural. The shape of each payload lives only in the JSON that the implementation reads.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaEventoDeFolhaDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaEventoDeFolhaDePagamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiEventosDeFolhaDePagamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiEventosDeFolhaDePagamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDeTributosSobreFolha/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDeTributosSobreFolha(string sessionId);

        /// <summary>
        /// These three payroll-tax listings narrow step by step: by company, then by company and
        /// year, then by company, year and month. Each filter is an extra path segment in that
        /// fixed order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTributosSobreFolhaDaEmpresa/{sessionId}/{idEmpresa}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTributosSobreFolhaDaEmpresa(string sessionId, string idEmpresa);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTributosSobreFolhaDoAno/{sessionId}/{idEmpresa}/{anoDeCompetencia}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTributosSobreFolhaDoAno(string sessionId, string idEmpresa, string anoDeCompetencia);

        /// <summary>
        /// Year and month are separate segments. A URL missing either has fewer segments and is not
        /// routed to this operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTributosSobreFolhaDoMes/{sessionId}/{idEmpresa}/{anoDeCompetencia}/{mesDeCompetencia}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTributosSobreFolhaDoMes(string sessionId, string idEmpresa, string anoDeCompetencia, string mesDeCompetencia);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaTributoSobreFolha/{sessionId}/{idTributo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaTributoSobreFolha(string sessionId, string idTributo);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaTributoSobreFolha/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaTributoSobreFolha(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiTributosSobreFolha/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiTributosSobreFolha(string sessionId, Stream inputStream);

        /// <summary>
        /// Computes from the posted JSON and answers in the same envelope as every other operation.
        /// The contract itself does not say whether the result is stored.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CalculaRateioDeTributoSobreFolha/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CalculaRateioDeTributoSobreFolha(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaReceitasESocial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaReceitasESocial(string sessionId);

        /// <summary>
        /// Same shape as ListaReceitasESocial with only the session id in the path. The two
        /// listings are told apart purely by route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaReceitasESocialParametrizadas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaReceitasESocialParametrizadas(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaReceitaESocial/{sessionId}/{idReceita}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaReceitaESocial(string sessionId, string idReceita);

        /// <summary>
        /// A code lookup parallel to ConsultaReceitaESocial by id. Codes containing characters
        /// reserved in URLs must be percent-encoded to stay a single segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaReceitaESocialPeloCodigo/{sessionId}/{codigo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaReceitaESocialPeloCodigo(string sessionId, string codigo);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraBoletosBancarios/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraBoletosBancarios(string sessionId, Stream inputStream);

        /// <summary>
        /// Saving the nosso número of bank slips is a separate POST from GeraBoletosBancarios, each
        /// with its own JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaNossoNumeroDeBoletosBancarios/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNossoNumeroDeBoletosBancarios(string sessionId, Stream inputStream);

        /// <summary>
        /// The body is a raw Stream, so the service receives whatever bytes the client posts. The
        /// JSON RequestFormat does not validate or convert them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaArquivoDeRetornoDeCobranca/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaArquivoDeRetornoDeCobranca(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBalancoDeAdiantamentosAFuncionarios/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBalancoDeAdiantamentosAFuncionarios(string sessionId, Stream inputStream);

        /// <summary>
        /// idCheque is taken verbatim from the path, so leading zeros or spaces arrive as they were
        /// sent.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaCheque/{sessionId}/{idCheque}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCheque(string sessionId, string idCheque);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaMovimentacaoFinanceiraConsolidada/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMovimentacaoFinanceiraConsolidada(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBalancoFinanceiro/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBalancoFinanceiro(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes no filter beyond the session, like ListaContasCorrentesSemConciliacaoRecente
        /// below. Each listing is reached at its own fixed route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContasCorrentesComSaldoNegativo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasCorrentesComSaldoNegativo(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContasCorrentesSemConciliacaoRecente/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasCorrentesSemConciliacaoRecente(string sessionId);

        /// <summary>
        /// Lookup is a GET with the id in the path, and saving is a POST with the record in the
        /// body. The same split holds for UnidadeDaFederacao, Municipio and
        /// CategoriaDeFinanciamento below.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaClienteFornecedor/{sessionId}/{idClienteFornecedor}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaClienteFornecedor(string sessionId, string idClienteFornecedor);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaClienteFornecedor/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaClienteFornecedor(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaAutorizacaoDePagamentoDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaAutorizacaoDePagamentoDeServicos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTaxasReferenciaisAtivas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTaxasReferenciaisAtivas(string sessionId);

        /// <summary>
        /// Reads values for one reference rate and one year, both from the path.
        /// SalvaValoresDeTaxaReferencial writes values from a JSON body instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaValoresDeTaxaReferencial/{sessionId}/{idTaxa}/{ano}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaValoresDeTaxaReferencial(string sessionId, string idTaxa, string ano);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaValoresDeTaxaReferencial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaValoresDeTaxaReferencial(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaDemonstracaoDeFluxoDeCaixa/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaDemonstracaoDeFluxoDeCaixa(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaSaldosPorFornecedor/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaSaldosPorFornecedor(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContratoDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContratoDeFinanciamento(string sessionId, Stream inputStream);

        /// <summary>
        /// The plural save is a distinct operation, not an overload of
        /// SalvaContratoDeFinanciamento, because WCF requires unique operation names within a
        /// contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContratosDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContratosDeFinanciamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Declared with String instead of string. Both are System.String, so the wire contract is
        /// the same as for the other operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContasAPagar(String sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AlteraVencimentoDeContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AlteraVencimentoDeContasAPagar(String sessionId, Stream inputStream);

        /// <summary>
        /// Payment of bills is posted here and read back through ListaPagamentosDeTitulos.
        /// CancelaPagamentoDeTitulo takes its own POST body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPagamentoDeTitulos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPagamentoDeTitulos(String sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaResumoDeContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaResumoDeContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaReceitaESocial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaReceitaESocial(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiReceitasESocial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiReceitasESocial(string sessionId, Stream inputStream);

        /// <summary>
        /// The company id comes before the supplier id in the path. Swapping them in a client URL
        /// still matches the template, but it passes the values to the wrong parameters.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAdiantamentosAFornecedoresParaBaixa/{sessionId}/{idEmpresa}/{idFornecedor}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAdiantamentosAFornecedoresParaBaixa(string sessionId, string idEmpresa, string idFornecedor);

        /// <summary>
        /// ListaAdiantamentosDeClientes and ListaAdiantamentosDeCliente differ by one letter in the
        /// route. Each template matches only its own exact path, so a misspelled client URL reaches
        /// the other operation or none.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaAdiantamentosDeClientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAdiantamentosDeClientes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaAdiantamentosDeCliente/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAdiantamentosDeCliente(string sessionId, Stream inputStream);

        /// <summary>
        /// Mirrors ListaAdiantamentosAFornecedoresParaBaixa for clients, with the company id again
        /// as the first filter segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAdiantamentosDeClientesParaBaixa/{sessionId}/{idEmpresa}/{idCliente}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAdiantamentosDeClientesParaBaixa(string sessionId, string idEmpresa, string idCliente);

        /// <summary>
        /// A transfer changes data in two places but arrives as one POST. Its source and target are
        /// described only in the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/TransfereAdiantamentoDeCliente/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO TransfereAdiantamentoDeCliente(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaUnidadesDaFederacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaUnidadesDaFederacao(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaUnidadeDaFederacao/{sessionId}/{idUnidade}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaUnidadeDaFederacao(string sessionId, string idUnidade);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaUnidadeDaFederacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaUnidadeDaFederacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion takes a body rather than an id segment, unlike ConsultaUnidadeDaFederacao. The
        /// record to remove is identified inside the JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiUnidadeDaFederacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiUnidadeDaFederacao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPaises/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPaises(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaMunicipios/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMunicipios(string sessionId);

        /// <summary>
        /// Fixed-route listing with the session id as its only segment, like ListaPaises and
        /// ListaMunicipios above.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaMunicipiosDosImoveisRurais/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMunicipiosDosImoveisRurais(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaMunicipio/{sessionId}/{idMunicipio}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaMunicipio(string sessionId, string idMunicipio);

        /// <summary>
        /// Alternative to ConsultaMunicipio that looks up by IBGE code instead of the internal id.
        /// Both arrive as strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaMunicipioUsandoCodigoIbge/{sessionId}/{codigoIbge}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaMunicipioUsandoCodigoIbge(string sessionId, string codigoIbge);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaMunicipio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaMunicipio(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiMunicipio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiMunicipio(string sessionId, Stream inputStream);

        /// <summary>
        /// The receivable ids travel in the JSON body, which keeps a list of ids out of the URL.
        /// The Atuais variant below takes the same kind of input at a different route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBoletosBancariosPelosIdsDasContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBoletosBancariosPelosIdsDasContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBoletosBancariosAtuaisPelosIdsDasContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBoletosBancariosAtuaisPelosIdsDasContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBoletosBancariosPeloNossoNumero/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBoletosBancariosPeloNossoNumero(string sessionId, Stream inputStream);

        /// <summary>
        /// Needs both the nosso número and the receivable id as path segments. A URL that omits the
        /// last one does not match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaBoletoBancarioPeloNossoNumero/{sessionId}/{nossoNumero}/{idContaAReceber}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaBoletoBancarioPeloNossoNumero(string sessionId, string nossoNumero, string idContaAReceber);

        /// <summary>
        /// Compensation of receivables mirrors CompensaContasAPagar for payables. Both take their
        /// selection as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CompensaContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CompensaContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AlteraDataDeVencimentoDeContasAReceber/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AlteraDataDeVencimentoDeContasAReceber(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPrevisoesDeCliente/{sessionId}/{idCliente}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPrevisoesDeCliente(string sessionId, string idCliente);

        /// <summary>
        /// Both dates are string path segments in fixed order, the initial date first. A date
        /// format containing slashes breaks the match.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAutorizacoesDePagamento/{sessionId}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAutorizacoesDePagamento(string sessionId, string dataInicial, string dataFinal);

        /// <summary>
        /// Produces a remittance file through GET. Because the return type is ApiResponseDTO and
        /// not a Stream, the file comes back inside the JSON envelope.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/GeraArquivoDeRemessaDePagamentos/{sessionId}/{idAutorizacao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraArquivoDeRemessaDePagamentos(string sessionId, string idAutorizacao);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaPagamentosDeTitulos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPagamentosDeTitulos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaRecebimentosDeTitulos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRecebimentosDeTitulos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CancelaPagamentoDeTitulo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CancelaPagamentoDeTitulo(string sessionId, Stream inputStream);

        /// <summary>
        /// Cancelling a bill settled against an advance is a separate route from
        /// CancelaPagamentoDeTitulo, even though both take JSON bodies.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CancelaBaixaDeTituloContraAdiantamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CancelaBaixaDeTituloContraAdiantamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Reads a summary for one current account from the path. SalvaConciliacaoDeSaldo takes its
        /// input from a body instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ResumoParaConciliacaoDeSaldo/{sessionId}/{idContaCorrente}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ResumoParaConciliacaoDeSaldo(string sessionId, string idContaCorrente);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaConciliacaoDeSaldo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaConciliacaoDeSaldo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCategoriasDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCategoriasDeFinanciamento(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaCategoriaDeFinanciamento/{sessionId}/{idCategoria}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCategoriaDeFinanciamento(string sessionId, string idCategoria);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaCategoriaDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaCategoriaDeFinanciamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiCategoriaDeFinanciamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiCategoriaDeFinanciamento(string sessionId, Stream inputStream);

        /// <summary>
        /// The two inclusion flags are strings, not bool, because path segments bind only to
        /// strings. The text such as true or false is interpreted inside the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaArvoreDeContratosDeFinanciamento/{sessionId}/{incluirContratosEmAberto}/{incluirContratosLiquidados}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaArvoreDeContratosDeFinanciamento(string sessionId, string incluirContratosEmAberto, string incluirContratosLiquidados);

        /// <summary>
        /// Filters contracts by a single reference-rate id given as a path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosParaRecalculo/{sessionId}/{idTaxaReferencial}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosParaRecalculo(string sessionId, string idTaxaReferencial);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaContratoDeFinanciamento/{sessionId}/{idContrato}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContratoDeFinanciamento(string sessionId, string idContrato);

        /// <summary>
        /// A lookup by number is a POST, while ConsultaContratoDeFinanciamento by id is a GET. The
        /// contract number therefore travels in the JSON body and is not limited to characters that
        /// are valid in a path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaContratoDeFinanciamentoPorNumero/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContratoDeFinanciamentoPorNumero(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AlteraDataDeMovimentacaoFinanceira/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AlteraDataDeMovimentacaoFinanceira(string sessionId, Stream inputStream);

        /// <summary>
        /// A due-date change and a movement-date change are separate routes for the same kind of
        /// record, each with its own body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AlteraVencimentoDeMovimentacaoFinanceira/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AlteraVencimentoDeMovimentacaoFinanceira(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaConciliacoesDaConta/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaConciliacoesDaConta(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaResumoDeContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaResumoDeContasAPagar(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasAPagar(string sessionId, Stream inputStream);

        /// <summary>
        /// Origins and debits of payables are listed through separate POST routes, each filtered by
        /// its own JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaOrigensDeContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrigensDeContasAPagar(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaDebitosDeContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDebitosDeContasAPagar(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CompensaContasAPagar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CompensaContasAPagar(string sessionId, Stream inputStream);

        /// <summary>
        /// A single payable is read through GET by its id. The list and summary queries above use
        /// POST bodies instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaContaAPagar/{sessionId}/{idContaAPagar}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContaAPagar(string sessionId, string idContaAPagar);

        /// <summary>
        /// Recurring payables are saved from one posted payload. How many entries that payload
        /// produces is decided by the implementation, not by this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContasAPagarRecorrentes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContasAPagarRecorrentes(string sessionId, Stream inputStream);
    }
}
