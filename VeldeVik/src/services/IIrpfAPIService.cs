/*
 * Declares a WCF web contract of four POST operations that share one shape. The session id is
 * bound from the last URI segment. The request body reaches the implementation as a raw Stream
 * that it must read and deserialize itself. The returned ApiResponseDTO is written back as JSON.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IIrpfAPIService
    {
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Lancamentos/Lista/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLancamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// UriTemplate variables bind to string parameters of the same name, so renaming sessionId
        /// in only the template or only the signature breaks the mapping.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/LCDPR/VinculaLancamentosAImovelRural/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO VinculaLancamentosAImovelRural(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/LCDPR/ListaLCDPRLayoutAlterData/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLCDPRLayoutAlterData(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaBalancete/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaBalancete(string sessionId, Stream inputStream);
    }
}
