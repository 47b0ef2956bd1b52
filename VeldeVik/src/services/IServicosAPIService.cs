/*
 * Declares a WCF REST contract for service billing, covering the billing queue, RPS batches,
 * service invoices, their cancellation checks, cost letters and service contracts. It uses the
 * same conventions as the feed contract. The session comes first in the path, every result is an
 * ApiResponseDTO in JSON, GET operations take text path variables, and POST operations receive a
 * raw JSON body as a Stream that the implementation must parse itself.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    /// <summary>
    /// Service contract whose WebInvoke routes need a web HTTP endpoint. Its route names are
    /// distinct from those of IRacoesAPIService, though both contracts still need separate endpoint
    /// addresses when hosted.
    /// </summary>
    [ServiceContract]
    public interface IServicosAPIService
    {
        /// <summary>
        /// Queue listing by POST, with its criteria in the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaFilaDeFaturamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFilaDeFaturamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Three text path variables. idEmpresa and serieDaNota arrive as strings, and each must be
        /// a single segment without '/'.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaNumeroDoUltimoLote/{sessionId}/{idEmpresa}/{serieDaNota}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaNumeroDoUltimoLote(string sessionId, string idEmpresa, string serieDaNota);

        /// <summary>
        /// POST that receives a batch of RPS in the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaLoteDeRpsSincrono/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaLoteDeRpsSincrono(string sessionId, Stream inputStream);

        /// <summary>
        /// Singular form. It creates one invoice from the body, while CriaNotasFiscaisDeServicos
        /// below accepts the plural request with the same POST shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CriaNotaFiscalDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CriaNotaFiscalDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// Plural counterpart of CriaNotaFiscalDeServicos.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CriaNotasFiscaisDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CriaNotasFiscaisDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// ano and mes are separate text segments. For example, .../s/7/9/3 yields idEmpresa "7",
        /// ano "9" and mes "3", with any range check left to the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaNotasDaEmpresaNoMes/{sessionId}/{idEmpresa}/{ano}/{mes}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaNotasDaEmpresaNoMes(string sessionId, string idEmpresa, string ano, string mes);

        /// <summary>
        /// Listing by POST, where the invoices to look up come in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaNotasDasFaturas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaNotasDasFaturas(string sessionId, Stream inputStream);

        /// <summary>
        /// idNota is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaNotaFiscalDeServicos/{sessionId}/{idNota}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaNotaFiscalDeServicos(string sessionId, string idNota);

        /// <summary>
        /// POST that saves an invoice sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaNotaFiscalDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNotaFiscalDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// Cancellation by POST, with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CancelaNotaFiscalDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CancelaNotaFiscalDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// A check exposed as POST, taking the same kind of body input as
        /// CancelaNotaFiscalDeServicos. Whether a client must call it first is not enforced by the
        /// contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/VerificaCondicoesParaCancelamentoDeNotaFiscalDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO VerificaCondicoesParaCancelamentoDeNotaFiscalDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// POST that produces letter text from the data in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraTextoDeCartaDeCustas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraTextoDeCartaDeCustas(string sessionId, Stream inputStream);

        /// <summary>
        /// The two include flags are text path segments interpreted by the implementation; a URL
        /// must supply both for this template to match.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContratosDeServicos/{sessionId}/{incluirContratosAtivos}/{incluirContratosInativos}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContratosDeServicos(string sessionId, string incluirContratosAtivos, string incluirContratosInativos);

        /// <summary>
        /// idContrato is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaContratoDeServicos/{sessionId}/{idContrato}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContratoDeServicos(string sessionId, string idContrato);

        /// <summary>
        /// POST that saves a contract sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContratoDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContratoDeServicos(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContratoDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContratoDeServicos(string sessionId, Stream inputStream);
    }
}
