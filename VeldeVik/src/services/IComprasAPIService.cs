/*
 * Declares the purchasing service's HTTP contract as WCF web operations, grouped into fleet
 * service orders, purchase requisitions, purchase orders, DFes, incoming invoices with related
 * utilities, and quotation maps. Every operation returns an ApiResponseDTO serialized as JSON and
 * takes the caller's sessionId from a URL path segment. GET operations receive all other inputs as
 * string path segments. POST operations receive the request body as a Stream that the implementing
 * class must read and deserialize. The route texts and parameter names are what clients call, so
 * renaming either changes the public API.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
	/// <summary>
	/// ServiceContract makes the interface a WCF contract, and only members marked
	/// OperationContract are exposed. WebInvoke on each member sets the HTTP verb, the route, and
	/// the JSON formats used when the contract is served over a web HTTP endpoint.
	/// </summary>
	[ServiceContract]
	public interface IComprasAPIService
	{
		#region ORDEM DE SERVIÇO DE FROTAS

		/// <summary>
		/// Because the second parameter is a Stream, the operation receives the body bytes as sent
		/// rather than a deserialized object. Everything except sessionId has to be carried in that
		/// body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/ListaOrdensDeServicosFrotas/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaOrdensDeServicosFrotas(string sessionId, Stream inputStream);

		/// <summary>
		/// A WebInvoke operation can bind only one body parameter, so the whole payload has to fit
		/// in the single Stream, as in every other POST here.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/AtribuiSituacaoFaturadaAOrdensDeServicosFrotas/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO AtribuiSituacaoFaturadaAOrdensDeServicosFrotas(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/EnviaEmailsDeNotificacaoDeOrdensDeServicosFrotas/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO EnviaEmailsDeNotificacaoDeOrdensDeServicosFrotas(string sessionId, Stream inputStream);

		#endregion


		#region REQUISIÇAO DE COMPRAS

		/// <summary>
		/// Listing requisitions is a POST with criteria in the body, while the open-requisition
		/// list below is a GET that takes the company id from the URL. Templates under the shared
		/// /RequisicoesDeCompras prefix must not collide for the same verb, or WCF cannot tell
		/// which operation a request targets.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/Lista/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaRequisicoesDeCompras(string sessionId, Stream inputStream);

		/// <summary>
		/// UriTemplate variables bind to parameters by name, ignoring case, and path variables bind
		/// only to string parameters. idEmpresa therefore arrives as text, and any numeric
		/// conversion happens in the implementation. If a template variable had no parameter of the
		/// same name, the service host would fail when it opens.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/RequisicoesDeCompras/EmAberto/{sessionId}/{idEmpresa}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaRequisicoesDeComprasEmAberto(string sessionId, string idEmpresa);

		/// <summary>
		/// Takes no input beyond the session, so the route ends at the sessionId segment.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/RequisicoesDeCompras/RequisicoesSemMapa/{sessionId}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaRequisicoesDeComprasSemMapa(string sessionId);

		/// <summary>
		/// A path variable matches exactly one segment, so an idRequisicao containing '/' will not
		/// reach this operation.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/RequisicoesDeCompras/Requisicao/{sessionId}/{idRequisicao}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaRequisicaoDeCompra(string sessionId, string idRequisicao);

		/// <summary>
		/// The three variables are bound in segment order. For example,
		/// /RequisicoesDeCompras/VersaoDeRequisicao/s/10/2 gives sessionId "s", idRequisicao "10"
		/// and numeroDaVersao "2".
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/RequisicoesDeCompras/VersaoDeRequisicao/{sessionId}/{idRequisicao}/{numeroDaVersao}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaVersaoDeRequisicaoDeCompra(string sessionId, string idRequisicao, string numeroDaVersao);

		/// <summary>
		/// This operation is paired with DesfazSituacaoDeCompraEncerradaEmRequisicoes below. The
		/// two sibling routes both take their targets in the body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/AtribuiSituacaoDeCompraEncerrada/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO AtribuiSituacaoDeCompraEncerradaEmRequisicoes(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/DesfazSituacaoDeCompraEncerrada/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO DesfazSituacaoDeCompraEncerradaEmRequisicoes(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/SalvaRequisicao/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaRequisicaoDeCompra(string sessionId, Stream inputStream);

		/// <summary>
		/// The route tail SolicitaAprovacao also appears under /OrdensDeCompras, so only the prefix
		/// separates requisition approval requests from purchase order ones.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/SolicitaAprovacao/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SolicitaAprovacaoDeRequisicaoDeCompra(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/RequisicoesDeCompras/Aprova/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO AprovaDeRequisicoesDeCompras(string sessionId, Stream inputStream);


		#endregion






		#region ORDEM DE COMPRAS ##################################################################

		/// <summary>
		/// A GET keyed by a single id segment, following the same pattern as the requisition
		/// lookup.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/Ordem/{sessionId}/{idOrdem}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaOrdemDeCompra(string sessionId, string idOrdem);

		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/UltimaOrdemDaEmpresa/{sessionId}/{idEmpresa}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaUltimaOrdemDeCompraDaEmpresa(string sessionId, string idEmpresa);


		/// <summary>
		/// dataInicial and dataFinal are single path segments, so they must be written without '/'.
		/// Parsing them into dates is left to the implementing class.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/OrdensDoPeriodo/{sessionId}/{dataInicial}/{dataFinal}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaOrdensDeComprasDoPeriodo(string sessionId, string dataInicial, string dataFinal);



		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/OrdensComprasDeServicosAgricolas/{sessionId}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaOrdensDeComprasDeServicosAgricolas(string sessionId);


		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/OrdensDoFornecedor/{sessionId}/{idFornecedor}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaItensDeOrdensDeComprasDoFornecedor(string sessionId, string idFornecedor);

		/// <summary>
		/// This route sits at the top level rather than under /OrdensDeCompras. argumentoBusca is
		/// free text in one segment, so it needs URL encoding for reserved characters and cannot
		/// hold '/'.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeComprasFrotasAVincular/{sessionId}/{opcaoDeBusca}/{argumentoBusca}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaOrdensDeComprasFrotasAVincular(string sessionId, string opcaoDeBusca, string argumentoBusca);

		/// <summary>
		/// The order of parameters in the method does not have to follow the template, because WCF
		/// binds variables by name. What matters is that each of the three names appears in both
		/// places.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompraComSaldoAReceber/{sessionId}/{idFornecedor}/{idEmpresa}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaOrdensDeCompraComSaldoAReceber(string sessionId, string idFornecedor, string idEmpresa);

		/// <summary>
		/// There are four path variables here, and all of them must be present for the route to
		/// match. Each arrives as a string.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/ItensDeOrdensDeComprasComSaldoAReceber/{sessionId}/{idFornecedor}/{idItemDeEstoque}/{idEmpresa}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaItensDeOrdensDeComprasComSaldoAReceber(string sessionId, string idFornecedor, string idItemDeEstoque, string idEmpresa);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/OrdensDeCompras/SalvaOrdem/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaOrdemDeCompra(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/AprovaOrdensDeCompras/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO AprovaOrdensDeCompras(string sessionId, Stream inputStream);

		/// <summary>
		/// Deletion uses POST with the target in the body rather than the DELETE verb, so clients
		/// must send a JSON payload to this route.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/OrdensDeCompras/ExcluiOrdem/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ExcluiOrdemDeCompra(string sessionId, Stream inputStream);

		/// <summary>
		/// idItemDeOrdemDeCompra identifies one order item, not an order. The route returns that
		/// item's deliveries.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/OrdensDeCompras/ListaEntregasDeItem/{sessionId}/{idItemDeOrdemDeCompra}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaEntregasDeItemDeOrdem(string sessionId, string idItemDeOrdemDeCompra);

		/// <summary>
		/// This is the purchase order counterpart of the requisition approval request, with the
		/// same body-only input.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/OrdensDeCompras/SolicitaAprovacao/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SolicitaAprovacaoDeOrdemDeCompra(string sessionId, Stream inputStream);

		#endregion







		#region DFE-PORTAL-NACIONAL ##################################################################

		/// <summary>
		/// The attribute is spread over several lines but behaves like the single-line form. As a
		/// GET it carries no body, and its only input is the session.
		/// </summary>
		[OperationContract]
		[WebInvoke(
			Method = "GET",
			UriTemplate = "/DFes/AutorizaDownload/{sessionId}",
			ResponseFormat = WebMessageFormat.Json,
			RequestFormat = WebMessageFormat.Json
		)]
		ApiResponseDTO AutorizaDownloadDeDFes(string sessionId);

		/// <summary>
		/// Summaries are requested by POST, so any filtering data travels in the Stream body.
		/// </summary>
		[OperationContract]
		[WebInvoke(
			Method = "POST",
			UriTemplate = "/DFes/ListaResumos/{sessionId}",
			ResponseFormat = WebMessageFormat.Json,
			RequestFormat = WebMessageFormat.Json
		)]
		ApiResponseDTO ListaResumosDeDFes(string sessionId, Stream inputStream);


		/// <summary>
		/// cnpjCpfDoDestinatario is a single path segment. A value containing '/' will not match
		/// this route.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/DFes/ConsultaUltimoNsu/{sessionId}/{cnpjCpfDoDestinatario}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaUltimoNsu(string sessionId, string cnpjCpfDoDestinatario);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/DFes/SalvaResumos/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaResumosDeDFes(string sessionId, Stream inputStream);


		/// <summary>
		/// The whole registration payload comes in the body. The URL carries only the session.
		/// </summary>
		[OperationContract]
		[WebInvoke(
			Method = "POST",
			UriTemplate = "/DFes/RegistraManifestacaoDoDestinatario/{sessionId}",
			ResponseFormat = WebMessageFormat.Json,
			RequestFormat = WebMessageFormat.Json
		)]
		ApiResponseDTO RegistraManifestacaoDoDestinatarioDeDFe(string sessionId, Stream inputStream);
		#endregion


		#region NOTAS FISCAIS DE ENTRADAS E UTILITARIOS ##################################################################


		/// <summary>
		/// Both date bounds and both flags are path segments that arrive as text. The two flags are
		/// separate, and turning them into booleans or dates is left to the implementation.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/NotasFiscaisDeEntrada/{sessionId}/{dataDeEntradaInicial}/{dataDeEntradaFinal}/{lancadasEmContasAPagar}/{naoLancadasEmContasAPagar}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaNotasFiscaisDeEntrada(string sessionId, string dataDeEntradaInicial, string dataDeEntradaFinal, string lancadasEmContasAPagar, string naoLancadasEmContasAPagar);

		/// <summary>
		/// This is the POST variant of the invoice listing, so its criteria are read from the body
		/// instead of the URL.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/ListaNotasFiscaisDeEntradaContendo/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaNotasFiscaisDeEntradaContendo(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/NotasFiscaisDeEntrada/ExcluiIntegracao/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ExcluiIntegracaoDeNotaFiscalDeEntrada(string sessionId, Stream inputStream);


		/// <summary>
		/// This route takes five path variables. dataLimite shares the no-'/' constraint that
		/// applies to every date carried in a segment.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/NotasFiscaisDeEntrada/CuponsFiscaisNaoAcobertados/{sessionId}/{idEmpresa}/{idFornecedor}/{dataLimite}/{idNota}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaCuponsFiscaisNaoAcobertados(string sessionId, string idEmpresa, string idFornecedor, string dataLimite, string idNota);


		/// <summary>
		/// The two include flags are independent text segments, and the client has to supply both.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/FretesDeCompras/{sessionId}/{incluirFretesALiquidar}/{incluirFretesLiquidados}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaFretesDeCompras(string sessionId, string incluirFretesALiquidar, string incluirFretesLiquidados);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/ListaFretesDeComprasIdentificados/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaFretesDeComprasIdentificados(string sessionId, Stream inputStream);


		/// <summary>
		/// Class and value are sent in the body, even though the route name describes the lookup
		/// key.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/EquivalenciasDeFornecedor/ListaPorClasseEValor/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaEquivalenciasDeFornecedorPorClasseEValor(string sessionId, Stream inputStream);


		/// <summary>
		/// This save operation takes the entire measurement in the Stream body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/MedicoesDeServicos/SalvaMedicao/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaMedicaoDeServico(string sessionId, Stream inputStream);

		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/MedicoesDeServicos/Medicao/{sessionId}/{idMedicao}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaMedicaoDeServico(string sessionId, string idMedicao);

		/// <summary>
		/// Exclusion accepts a body, so several measurements can be named in one call.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/MedicoesDeServicos/ExcluiMedicoes/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ExcluiMedicoes(string sessionId, Stream inputStream);


		/// <summary>
		/// A top-level group without a listing or lookup operation beside it. Only saving is
		/// exposed here.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/ConhecimentosDeTransporte/SalvaConhecimento/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaConhecimentoDeTransporte(string sessionId, Stream inputStream);

		#endregion


		#region MAPAS DE COTACOES ##################################################################

		/// <summary>
		/// A GET with only the session, returning the tree view of quotation maps.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/MapasDeCotacoes/Arvore/{sessionId}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaArvoreDeMapasDeCotacoes(string sessionId);

		/// <summary>
		/// This route and the month route below are top-level paths, not under /MapasDeCotacoes.
		/// ano arrives as text.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/MapasDeCotacoesDoAno/{sessionId}/{ano}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaMapasDeCotacoesDoAno(string sessionId, string ano);

		/// <summary>
		/// ano and mes are separate segments, bound by name like every other path variable.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/MapasDeCotacoesDoMes/{sessionId}/{ano}/{mes}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ListaMapasDeCotacoesDoMes(string sessionId, string ano, string mes);

		/// <summary>
		/// Single-map lookup by idMapa from the URL.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "GET", UriTemplate = "/MapasDeCotacoes/Mapa/{sessionId}/{idMapa}", ResponseFormat = WebMessageFormat.Json)]
		ApiResponseDTO ConsultaMapaDeCotacoes(string sessionId, string idMapa);

		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/MapasDeCotacoes/Salva/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO SalvaMapaDeCotacoes(string sessionId, Stream inputStream);

		/// <summary>
		/// Deletion is again a POST with the target in the body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/MapasDeCotacoes/Exclui/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO ExcluiMapaDeCotacoes(string sessionId, Stream inputStream);

		/// <summary>
		/// Although this produces a purchase order, it is routed under /MapasDeCotacoes. Its input
		/// comes entirely from the body.
		/// </summary>
		[OperationContract]
		[WebInvoke(Method = "POST", UriTemplate = "/MapasDeCotacoes/GeraOrdemDeCompra/{sessionId}", ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json)]
		ApiResponseDTO GeraOrdemDeCompra(string sessionId, Stream inputStream);

		#endregion
	}
}
