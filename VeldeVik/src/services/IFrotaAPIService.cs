/*
 * Declares a REST-style WCF contract for Nuntec integration. WebInvoke templates put the session
 * identifier in the URI path, and every operation returns ApiResponseDTO as JSON. GET operations
 * take only path segments. The two POST operations receive the request body as an unparsed Stream,
 * so reading and parsing that body is the implementing class's job.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IFrotaAPIService
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDeEventosNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDeEventosNuntec(string sessionId);

        /// <summary>
        /// UriTemplate path variables bind only to string parameters, which is why dataDoEvento
        /// and, below, idEvento arrive as strings that the implementation must convert.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaEventosNuntec/{sessionId}/{dataDoEvento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaEventosNuntec(string sessionId, string dataDoEvento);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaEventoNuntec/{sessionId}/{idEvento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaEventoNuntec(string sessionId, string idEvento);

        /// <summary>
        /// With a Stream body the contract does not describe the JSON shape, so client and
        /// implementation must agree on it outside WCF's type checking.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SincronizaNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SincronizaNuntec(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaParametrosDeIntegracaoNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaParametrosDeIntegracaoNuntec(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaParametrosDeIntegracaoNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaParametrosDeIntegracaoNuntec(string sessionId, Stream inputStream);
    }
}
