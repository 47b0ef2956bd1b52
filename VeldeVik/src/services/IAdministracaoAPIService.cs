/*
 * Declares a WCF REST contract whose operations each take a sessionId as their first URI path
 * segment and answer an ApiResponseDTO written as JSON. GET operations carry their other inputs as
 * further path segments, which reach the method as text. POST operations instead take the whole
 * request body as one Stream. The method reads and parses that Stream itself, and no formatter
 * turns it into typed parameters. When the endpoint has the ConteudoBruto behaviour, that Stream
 * arrives raw whatever content type the caller sends.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    /// <summary>
    /// WCF binds path variables of a UriTemplate only to string parameters, so every id here is
    /// declared as string even where it names a number. Each {variable} fills exactly one path
    /// segment, so a value holding a '/' does not match its template.
    /// </summary>
    [ServiceContract]
    public interface IAdministracaoAPIService
    {
        /// <summary>
        /// A GET with no body; the session is the only input.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPerfis/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPerfis(string sessionId);

        /// <summary>
        /// With a Stream parameter, RequestFormat does not make WCF deserialize the body. The
        /// Stream must stay the only body parameter, next to the path-bound sessionId, or the
        /// contract no longer loads.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPerfil/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPerfil(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContasDeEmail/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasDeEmail(string sessionId);

        /// <summary>
        /// idConta comes as a second path segment, so one account is read without a body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaContaDeEmail/{sessionId}/{idConta}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContaDeEmail(string sessionId, string idConta);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContaDeEmail/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContaDeEmail(string sessionId, Stream inputStream);

        /// <summary>
        /// Unlike ConsultaContaDeEmail, the account to delete is not in the path and must be
        /// carried in the posted body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContaDeEmail/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContaDeEmail(string sessionId, Stream inputStream);

        /// <summary>
        /// A file is sent as the request body Stream. Its size is bounded by the binding's message
        /// limits, not by this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaArquivo/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaArquivo(string sessionId, Stream inputStream);

        /// <summary>
        /// Three path segments after the session: origem, then idOrigem. Both arrive as text and
        /// must be given in that order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaDocumentosVinculados/{sessionId}/{origem}/{idOrigem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDocumentosVinculados(string sessionId, string origem, string idOrigem);

        /// <summary>
        /// The user is named in the path. The matching Salva operation takes the user and the
        /// permissions in its body instead; the same holds for the three permission pairs below.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPermissoesDeAcessoAEmpresas/{sessionId}/{idUsuario}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPermissoesDeAcessoAEmpresas(string sessionId, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPermissoesDeAcessoAEmpresas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPermissoesDeAcessoAEmpresas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPermissoesDeAcessoACentrosDeCustos/{sessionId}/{idUsuario}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPermissoesDeAcessoACentrosDeCustos(string sessionId, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPermissoesDeAcessoACentrosDeCustos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPermissoesDeAcessoACentrosDeCustos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPermissoesDeAcessoAUnidadesDeNegocios/{sessionId}/{idUsuario}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPermissoesDeAcessoAUnidadesDeNegocios(string sessionId, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPermissoesDeAcessoAUnidadesDeNegocios/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPermissoesDeAcessoAUnidadesDeNegocios(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPermissoesDeAcessoANaturezasDeOperacoes/{sessionId}/{idUsuario}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPermissoesDeAcessoANaturezasDeOperacoes(string sessionId, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPermissoesDeAcessoANaturezasDeOperacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPermissoesDeAcessoANaturezasDeOperacoes(string sessionId, Stream inputStream);

        /// <summary>
        /// The single-origin form, chosen by tela and idOrigem in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaTransacoesRealizadasDaOrigem/{sessionId}/{tela}/{idOrigem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTransacoesRealizadasDaOrigem(string sessionId, string tela, string idOrigem);

        /// <summary>
        /// The many-origin counterpart of ListaTransacoesRealizadasDaOrigem is a POST. A list of
        /// origins fits in the body, where it does not fit in fixed path segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaTransacoesRealizadasPorOrigens/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaTransacoesRealizadasPorOrigens(string sessionId, Stream inputStream);

        /// <summary>
        /// The date arrives inside the posted body, not in the path, so its textual format is set
        /// by whatever parses that Stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaDataDeFechamentoContabil/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaDataDeFechamentoContabil(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaNotificacoesDoSistema/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaNotificacoesDoSistema(string sessionId);

        /// <summary>
        /// A listing taken through POST: its criteria come in the body, unlike the GET listings
        /// that use only path segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaAprovacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAprovacoes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaAprovacao/{sessionId}/{idAprovacao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaAprovacao(string sessionId, string idAprovacao);

        /// <summary>
        /// codigoDaOperacao and idOrigem pick the operation and origin whose latest approval is
        /// asked for; both are path text.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaUltimaAprovacao/{sessionId}/{codigoDaOperacao}/{idOrigem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaUltimaAprovacao(string sessionId, string codigoDaOperacao, string idOrigem);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaAprovacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaAprovacao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPermissoesPorPerfil/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPermissoesPorPerfil(string sessionId, Stream inputStream);

        /// <summary>
        /// tipo and idEmpresa select the template as two path segments after the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaModeloDeEmail/{sessionId}/{tipo}/{idEmpresa}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaModeloDeEmail(string sessionId, string tipo, string idEmpresa);
    }
}
