/*
 * Exposes an HTTP endpoint set that returns JSON through WCF's web programming model. Each
 * operation is mapped to a fixed URL path by a WebInvoke UriTemplate, and every path begins with
 * the operation name followed by a sessionId segment. GET operations carry all their inputs as
 * path segments, so those inputs are typed as strings and must be parsed by the implementation.
 * POST operations take only the sessionId from the path and receive the request body as a raw
 * Stream. Every operation returns ApiResponseDTO. Because the body style is left at its default,
 * that object is written as the whole JSON response without a wrapper.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    /// <summary>
    /// Routing depends on the UriTemplate strings, not on the method names. Changing a template
    /// changes the URL that clients must call, even when the C# signature stays the same. WCF binds
    /// each path variable to the parameter with the same name. Path-segment variables must be
    /// strings, which is why every id in a template is declared as string.
    /// </summary>
    [ServiceContract]
    public interface IVendasAPIService
    {
        /// <summary>
        /// GET with an empty body. A request to /ListaContratosDoAno/abc/5 binds sessionId to "abc"
        /// and idAnoAgricola to "5"; the value reaches the method as text, not as a number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosDoAno/{sessionId}/{idAnoAgricola}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosDoAno(string sessionId, string idAnoAgricola);

        /// <summary>
        /// Five segments follow the operation name, and a request that leaves any of them out does
        /// not match this template. Empty segments are not skipped.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosDoCliente/{sessionId}/{idEmpresa}/{idCliente}/{idAnoAgricola}/{idItemDeEstoque}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosDoCliente(string sessionId, string idEmpresa, string idCliente, string idAnoAgricola, string idItemDeEstoque);

        /// <summary>
        /// The template orders the segments as item, client, then crop year, unlike
        /// ListaContratosDoCliente. Binding is by name, so
        /// /ListaContratosComEntregaAutorizada/s/7/3/2 sets idItemDeEstoque to "7", idCliente to
        /// "3" and idAnoAgricola to "2". Clients must follow this template's order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosComEntregaAutorizada/{sessionId}/{idItemDeEstoque}/{idCliente}/{idAnoAgricola}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosComEntregaAutorizada(string sessionId, string idItemDeEstoque, string idCliente, string idAnoAgricola);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosDaEmpresaECliente/{sessionId}/{idEmpresa}/{idCliente}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosDaEmpresaECliente(string sessionId, string idEmpresa, string idCliente);

        /// <summary>
        /// With a Stream as the only body parameter, WCF passes the raw request bytes to the method
        /// and does not bind JSON fields to arguments. Reading and deserializing the stream is the
        /// implementation's job.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaConfirmacoesDeEntrega/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaConfirmacoesDeEntrega(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaNotasFiscaisDeSaida/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaNotasFiscaisDeSaida(string sessionId, Stream inputStream);

        /// <summary>
        /// Saving uses the same pattern as the list operations: the session comes from the path and
        /// the whole record comes in the Stream body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaNotaFiscalDeSaida/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNotaFiscalDeSaida(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaSolicitacaoDeVendaAInadimplente/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaSolicitacaoDeVendaAInadimplente(string sessionId, Stream inputStream);

        /// <summary>
        /// Both dates travel as path segments. A literal slash inside a value splits it into extra
        /// segments, so the request no longer matches this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/RelatorioDeVendas/{sessionId}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO RelatorioDeVendas(string sessionId, string dataInicial, string dataFinal);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaNaturezasDeOperacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaNaturezasDeOperacoes(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaNaturezaDeOperacao/{sessionId}/{idNatureza}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaNaturezaDeOperacao(string sessionId, string idNatureza);

        /// <summary>
        /// Saving and deleting an operation nature both use POST with a Stream body, while fetching
        /// one uses GET with idNatureza in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaNaturezaDeOperacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNaturezaDeOperacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion uses POST with a body rather than HTTP DELETE, so the identifiers of the record
        /// to remove travel in the Stream rather than in the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiNaturezaDeOperacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiNaturezaDeOperacao(string sessionId, Stream inputStream);

        /// <summary>
        /// The two flags are declared as strings, and the template accepts any text in those
        /// segments. How "true", "false" or anything else becomes a bool is decided by the
        /// implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaFretesDeVendas/{sessionId}/{incluirFretesALiquidar}/{incluirFretesLiquidados}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFretesDeVendas(string sessionId, string incluirFretesALiquidar, string incluirFretesLiquidados);

        /// <summary>
        /// Fetching freights by identifiers uses POST, so a list of ids of any length goes in the
        /// body rather than in a URL path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaFretesDeVendasIdentificados/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFretesDeVendasIdentificados(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaPedidosDeVenda/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPedidosDeVenda(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaVendasPorPedido/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaVendasPorPedido(string sessionId, Stream inputStream);

        /// <summary>
        /// Year and month are separate string segments. A request such as /ListaFaturas/s/10/3
        /// binds ano to "10" and mes to "3", and nothing here checks that either one is numeric.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaFaturas/{sessionId}/{ano}/{mes}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFaturas(string sessionId, string ano, string mes);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaMDFes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMDFes(string sessionId, Stream inputStream);

        /// <summary>
        /// A single MDFe is fetched by GET with its id as a path string. Saving it and recording
        /// each of its events below go through POST with a Stream body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaMDFe/{sessionId}/{idMDFe}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaMDFe(string sessionId, string idMDFe);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaMDFe(string sessionId, Stream inputStream);

        /// <summary>
        /// Each Registra operation for MDFe and CTe has its own URL and takes its data from the
        /// body stream. The templates do not enforce any order between transmission, rejection,
        /// authorization, cancellation and closing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraTransmissaoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraTransmissaoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraRejeicaoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraRejeicaoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraRejeicaoDeEventoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraRejeicaoDeEventoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraAutorizacaoDeUsoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraAutorizacaoDeUsoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraCancelamentoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraCancelamentoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraEncerramentoDeMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraEncerramentoDeMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiMDFe(string sessionId, Stream inputStream);

        /// <summary>
        /// The three CTe list operations use POST, so their filters or id lists come in the body
        /// rather than the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCTes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCTes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCTesIdentificados/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCTesIdentificados(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCTesSemMDFe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCTesSemMDFe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaCTe/{sessionId}/{idCTe}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCTe(string sessionId, string idCTe);

        /// <summary>
        /// The state registration id is the only input besides the session, and it arrives as a
        /// path string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaNumeroDoUltimoCTe/{sessionId}/{idInscricaoEstadual}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaNumeroDoUltimoCTe(string sessionId, string idInscricaoEstadual);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraTransmissaoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraTransmissaoDeCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraRejeicaoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraRejeicaoDeCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraRejeicaoDeEventoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraRejeicaoDeEventoDeCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraAutorizacaoDeUsoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraAutorizacaoDeUsoDeCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraCancelamentoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraCancelamentoDeCTe(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraEncerramentoDeCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraEncerramentoDeCTe(string sessionId, Stream inputStream);

        /// <summary>
        /// Recording an email send for a CTe follows the same POST pattern as the other CTe events:
        /// the session comes from the path and the details come in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraEnvioDeCTePorEmail/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraEnvioDeCTePorEmail(string sessionId, Stream inputStream);

        /// <summary>
        /// Like ExcluiMDFe, this delete takes its identifiers from the request body rather than
        /// from the URL path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiCTe(string sessionId, Stream inputStream);
    }
}
