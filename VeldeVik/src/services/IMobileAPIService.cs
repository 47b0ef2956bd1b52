/*
 * Declares a WCF web contract whose DTOs come from MobileDataTransfer.DTO rather than the
 * DataTransfer.DTO namespace the other contracts here use. GET operations take all their input
 * from the URI, while every POST receives its body as a raw Stream that the implementation must
 * read and deserialize. Return values are serialized to JSON. Every operation except
 * ConsultaVersaoDoServico and Login carries a sessionId segment in its path.
 */
using MobileDataTransfer.DTO;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;


namespace VeldeVik.services
{
    [ServiceContract]
    public interface IMobileAPIService
    {
        /// <summary>
        /// Returns a plain string, and with a JSON response format it is sent as a quoted JSON
        /// string rather than as bare text, so clients must parse it as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/ConsultaVersaoDoServico", ResponseFormat = WebMessageFormat.Json)]
        string ConsultaVersaoDoServico();

        /// <summary>
        /// The template has no sessionId and the only parameter is the raw body Stream, so this
        /// operation takes its input entirely from the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/Login",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO Login(Stream inputStream);

        /// <summary>
        /// Unlike the POST operations, which wrap their result in ApiResponseMDTO, these two list
        /// reads return their own DTO types directly as the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
           UriTemplate = "/ListaAplicacoesDeInsumos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        AplicacoesDeInsumosMDTO ListaAplicacoesDeInsumos(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrdensDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        OrdensDeServicosMDTO ListaOrdensDeServicos(string sessionId);

        /// <summary>
        /// Each POST from here down has the same shape: sessionId comes from the path, and the
        /// Stream is the whole request body, handed over unparsed for the implementation to
        /// deserialize.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/IncluiAplicacaoDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO IncluiAplicacaoDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AlteraAplicacaoDeInsumo/{sessionId}",
             ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO AlteraAplicacaoDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiAplicacaoDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO ExcluiAplicacaoDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaRetiradaDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO SalvaRetiradaDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiRetiradaDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO ExcluiRetiradaDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaDevolucaoDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO SalvaDevolucaoDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiDevolucaoDeInsumo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO ExcluiDevolucaoDeInsumo(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaApontamentoDeOrdemDeServico/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO SalvaApontamentoDeOrdemDeServico(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiApontamentoDeOrdemDeServico/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO ExcluiApontamentoDeOrdemDeServico(string sessionId, Stream inputStream);

        /// <summary>
        /// As with the other POSTs, any identifier of the target record must travel inside the
        /// body, because the template carries only sessionId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EncerraOrdemDeServico/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseMDTO EncerraOrdemDeServico(string sessionId, Stream inputStream);
    }
}
