/*
 * Declares a REST-style WCF contract for grain operations that returns every result as JSON
 * wrapped in ApiResponseDTO, with the session identifier always in the URI path. GET operations
 * carry their arguments as further path segments. POST operations take the request body as an
 * unparsed Stream, so JSON deserialization and validation of that body happen in the implementing
 * class rather than in WCF. Because the body shape is not declared here, changing what a POST
 * expects will not show up in the contract or in generated client code.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IGraosAPIService
    {
        /// <summary>
        /// Path variables in a UriTemplate bind only to string parameters, so idAnoAgricola and
        /// safra arrive as text even when numeric, and the implementation must convert them.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaFretes/{sessionId}/{idAnoAgricola}/{safra}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFretes(string sessionId, string idAnoAgricola, string safra);

        /// <summary>
        /// The Stream parameter gives the operation the raw body. RequestFormat declares JSON, but
        /// the contract says nothing about the fields inside it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaFretesIdentificados/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFretesIdentificados(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/VerificaDuplicidadesEmRomaneio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO VerificaDuplicidadesEmRomaneio(string sessionId, Stream inputStream);

        /// <summary>
        /// Exclusion is a POST, so the identifying data travels in the body rather than the URI.
        /// ExcluiTabelaDeCustosDeRecepcao and ExcluiTransferenciaDeRetencoes follow the same
        /// pattern.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiRomaneio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiRomaneio(string sessionId, Stream inputStream);

        /// <summary>
        /// Both ids after the session are string path segments in the order idCultura then
        /// idAnoAgricola, so a client building the URL must keep that order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCargasPorLavoura/{sessionId}/{idCultura}/{idAnoAgricola}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCargasPorLavoura(string sessionId, string idCultura, string idAnoAgricola);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaClassificacoesDeProdutos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaClassificacoesDeProdutos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaClassificacaoDeProduto/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaClassificacaoDeProduto(string sessionId, Stream inputStream);

        /// <summary>
        /// The listing takes only the session segment, while ConsultaTabelaDeCustosDeRecepcao adds
        /// the table id as a second path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTabelasDeCustosDeRecepcao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTabelasDeCustosDeRecepcao(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaTabelaDeCustosDeRecepcao/{sessionId}/{idTabela}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaTabelaDeCustosDeRecepcao(string sessionId, string idTabela);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaTabelaDeCustosDeRecepcao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaTabelaDeCustosDeRecepcao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiTabelaDeCustosDeRecepcao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiTabelaDeCustosDeRecepcao(string sessionId, Stream inputStream);

        /// <summary>
        /// Calculation and listing of storage costs both use POST with a body, so unlike the GET
        /// operations their inputs are not limited to what fits in path segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CalculaCustosDeArmazenagem/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CalculaCustosDeArmazenagem(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCustosDeArmazenagem/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCustosDeArmazenagem(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaQuebrasTecnicas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaQuebrasTecnicas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaTransferenciaDeRetencoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaTransferenciaDeRetencoes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiTransferenciaDeRetencoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiTransferenciaDeRetencoes(string sessionId, Stream inputStream);
    }
}
