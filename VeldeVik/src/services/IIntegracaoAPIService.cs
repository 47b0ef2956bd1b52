/*
 * Declares a REST contract of integration reads, all served over GET. ListaOrigensDeIntegracao is
 * keyed by sessionId, while the other operations take a token segment instead. The first four
 * operations wrap their result in ApiResponseDTO as JSON, and the last three return a raw Stream.
 */
using DataTransfer.DTO;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IIntegracaoAPIService
    {
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrigensDeIntegracao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrigensDeIntegracao(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPerfisDeUsuarios/{token}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPerfisDeUsuarios(string token);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaDespesas/{token}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDespesas(string token);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaBalancosDeLavourasJson/{token}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBalancosDeLavourasJson(string token);

        /// <summary>
        /// With a Stream return and no ResponseFormat, WCF writes the stream's bytes to the
        /// response as they are. The content type is not fixed by this attribute.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaBalancosDeLavouras/{token}")]
        Stream ListaBalancosDeLavouras(string token);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaParcelasDeFinanciamentos/{token}")]
        Stream ListaParcelasDeFinanciamentos(string token);

        /// <summary>
        /// numeroOrcamento and versaoOrcamento are strings because path variables bind only to
        /// string parameters. A request missing either segment does not match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrcadoRealizado/{token}/{numeroOrcamento}/{versaoOrcamento}")]
        Stream ListaOrcadoRealizado(string token, string numeroOrcamento, string versaoOrcamento);
    }
}
