/*
 * Declares the REST contract for agricultural planning. It covers crop fields, budgets with
 * variable costs and prices, seed varieties, crop phases, agricultural operations and planted area
 * per plot. Every route starts with the operation name followed by a sessionId segment, and every
 * result is wrapped in ApiResponseDTO serialized as JSON. Reads keyed by ids use GET with the ids
 * as extra path segments. Saves, deletions and queries that need richer criteria use POST, with
 * the JSON body delivered as a raw Stream.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IPlanejamentoAgricolaAPIService
    {
        /// <summary>
        /// idLavoura is a string because UriTemplate path variables bind only to string parameters.
        /// The same holds for every id and safra segment in this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaEditaLavoura/{sessionId}/{idLavoura}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaEditaLavoura(string sessionId, string idLavoura);

        /// <summary>
        /// The Stream parameter receives the request body unparsed. RequestFormat = Json does not
        /// deserialize it, so reading and parsing the JSON is left to the implementing method.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaLavoura/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaLavoura(string sessionId, Stream inputStream);

        /// <summary>
        /// Both idAnoAgricola and idCultura must be present. A request missing either segment does
        /// not match this template and is not routed here.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaLavourasDoAnoECultura/{sessionId}/{idAnoAgricola}/{idCultura}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLavourasDoAnoECultura(string sessionId, string idAnoAgricola, string idCultura);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaLavourasAtivasDaCultura/{sessionId}/{idCultura}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLavourasAtivasDaCultura(string sessionId, string idCultura);

        /// <summary>
        /// Keyed only by idBalanca, unlike the neighbouring listings, which are keyed by year and
        /// crop.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaLavourasParaPesagem/{sessionId}/{idBalanca}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLavourasParaPesagem(string sessionId, string idBalanca);

        /// <summary>
        /// A consult that uses POST. Its criteria travel in the JSON body rather than the path,
        /// unlike the GET consults in this contract. ListaCustosVariaveis follows the same shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaOrcamentoAgricola/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaOrcamentoAgricola(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCustosVariaveis/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCustosVariaveis(string sessionId, Stream inputStream);

        /// <summary>
        /// The save counterpart of ListaCustosVariaveis. Both read their payload from the body
        /// stream.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaCustosVariaveis/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaCustosVariaveis(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes four segments: account, year, safra and the session. All of them are required for
        /// the route to match. The matching save below sends its data in the body instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaPrecosParaOrcamento/{sessionId}/{idContaContabil}/{idAnoAgricola}/{safra}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPrecosParaOrcamento(string sessionId, string idContaContabil, string idAnoAgricola, string safra);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPrecosParaOrcamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPrecosParaOrcamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaVariedades/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaVariedades(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaVariedadesDaCultura/{sessionId}/{idCultura}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaVariedadesDaCultura(string sessionId, string idCultura);

        /// <summary>
        /// A single variety is fetched by idVariedade in the path, while ListaVariedadesDaCultura
        /// narrows the list by idCultura.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaVariedade/{sessionId}/{idVariedade}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaVariedade(string sessionId, string idVariedade);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaVariedade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaVariedade(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion goes through POST with the target described in the body, not through HTTP
        /// DELETE or an id in the path. ExcluiOperacaoAgricola follows the same shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiVariedade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiVariedade(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes nothing but the session, like ListaVariedades and ListaOperacoesAgricolas.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaFasesDasCulturas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFasesDasCulturas(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOperacoesAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOperacoesAgricolas(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaOperacaoAgricola/{sessionId}/{idOperacao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaOperacaoAgricola(string sessionId, string idOperacao);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaOperacaoAgricola/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaOperacaoAgricola(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiOperacaoAgricola/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiOperacaoAgricola(string sessionId, Stream inputStream);

        /// <summary>
        /// Needs year, safra and farm as path segments, all passed as strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAreaPlantadaPorTalhao/{sessionId}/{idAnoAgricola}/{safra}/{idFazenda}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAreaPlantadaPorTalhao(string sessionId, string idAnoAgricola, string safra, string idFazenda);
    }
}
