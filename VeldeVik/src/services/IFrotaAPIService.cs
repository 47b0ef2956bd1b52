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

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SincronizaNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SincronizaNuntec(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaParametrosDeIxverencaoNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaParametrosDeIxverencaoNuntec(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaParametrosDeIxverencaoNuntec/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaParametrosDeIxverencaoNuntec(string sessionId, Stream inputStream);
    }
}
