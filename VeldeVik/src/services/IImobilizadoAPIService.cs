/*
 * Declares a WCF contract that exposes fixed-asset maintenance and depreciation listing as REST
 * endpoints, each returning an ApiResponseDTO serialized as JSON. Every route carries the
 * sessionId as a path segment. The single GET operation takes its key as a second path segment,
 * and the POST operations read their input from the request body.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IImobilizadoAPIService
    {
        /// <summary>
        /// Because the body parameter is a Stream, WCF passes the raw request bytes to the method.
        /// RequestFormat = Json does not deserialize them, so the implementing method has to read
        /// and parse the JSON itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaManutencoesDeAtivoFixo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaManutencoesDeAtivoFixo(string sessionId, Stream inputStream);

        /// <summary>
        /// idManutencao is a string because WCF binds UriTemplate path variables only to string
        /// parameters.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaManutencaoDeAtivoFixo/{sessionId}/{idManutencao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaManutencaoDeAtivoFixo(string sessionId, string idManutencao);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaManutencaoDeAtivoFixo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaManutencaoDeAtivoFixo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiManutencoesDeAtivoFixo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiManutencoesDeAtivoFixo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaDepreciacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDepreciacoes(string sessionId, Stream inputStream);
    }
}
