/*
 * Declares a WCF REST-style contract for agricultural control: ordens de serviço, apontamentos of
 * mão de obra and operação, insumo applications and related reports, each exposed as an HTTP
 * endpoint through WebInvoke. Every UriTemplate starts with the operation's own name followed by
 * {sessionId}, and WCF binds each {name} segment to the string parameter with the same name. GET
 * operations take all their input from the path, while POST operations receive the JSON request
 * body as a raw Stream. Every operation returns an ApiResponseDTO serialized as JSON; with the
 * default bare body style the JSON is the DTO itself, without a wrapper.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IControleAgricolaAPIService
    {
        /// <summary>
        /// WCF requires variables in UriTemplate path segments to be strings, so idAnoAgricola
        /// arrives as text and the implementation has to convert it. A request missing any segment
        /// does not match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/GeraRelatorioDetalhadoDeOperacoesAgricolas/{sessionId}/{idAnoAgricola}/{safra}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraRelatorioDetalhadoDeOperacoesAgricolas(string sessionId, string idAnoAgricola, string safra);

        /// <summary>
        /// Same three path segments as GeraRelatorioDetalhadoDeOperacoesAgricolas, so the two share
        /// their URL shape apart from the leading name.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAplicacoesDeInsumos/{sessionId}/{idAnoAgricola}/{safra}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAplicacoesDeInsumos(string sessionId, string idAnoAgricola, string safra);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaOrdemDeServico/{sessionId}/{idOrdem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaOrdemDeServico(string sessionId, string idOrdem);

        /// <summary>
        /// Six segments follow the name; for example GET /ListaOrdensDeServicos/s1/5/x/2/3/4 binds
        /// sessionId "s1", idAnoAgricola "5", safra "x", idFazenda "2", idCultura "3" and
        /// idOperacao "4". Each value must be a single segment, so it cannot contain an unescaped
        /// slash.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrdensDeServicos/{sessionId}/{idAnoAgricola}/{safra}/{idFazenda}/{idCultura}/{idOperacao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeServicos(string sessionId, string idAnoAgricola, string safra, string idFazenda, string idCultura, string idOperacao);

        /// <summary>
        /// Takes only the session from the path; nothing narrows the list at the contract level.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrdensDeServicosSemRequisicao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeServicosSemRequisicao(string sessionId);

        /// <summary>
        /// With a Stream as the only body parameter, WCF hands over the raw request body unparsed,
        /// so RequestFormat Json does not deserialize it and the implementation must read and parse
        /// the JSON itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaOrdensDeServicosDeDefensivos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeServicosDeDefensivos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaOrdensDeServicosDeFertirrigacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeServicosDeFertirrigacao(string sessionId, Stream inputStream);

        /// <summary>
        /// The order to save comes entirely in the body stream; the URL carries only the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaOrdemDeServico/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaOrdemDeServico(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaArvoreDeOrdensDeServicos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaArvoreDeOrdensDeServicos(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaApontamentoDeMaoDeObra/{sessionId}/{idApontamento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaApontamentoDeMaoDeObra(string sessionId, string idApontamento);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaApontamentoDeMaoDeObra/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaApontamentoDeMaoDeObra(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion is a POST carrying the ids in the body rather than an HTTP DELETE, so it
        /// follows the same raw-Stream handling as the saves.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiApontamentosDeMaoDeObra/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiApontamentosDeMaoDeObra(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaApontamentoDeOperacao/{sessionId}/{idApontamento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaApontamentoDeOperacao(string sessionId, string idApontamento);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaApontamentoDeOperacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaApontamentoDeOperacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Closing an order is also a POST whose details travel in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EncerraOrdemDeServico/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO EncerraOrdemDeServico(string sessionId, Stream inputStream);

        /// <summary>
        /// situacaoDePagamento is passed as a raw path string; the contract defines no allowed
        /// values.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrdensDeServicosTerceirizadas/{sessionId}/{situacaoDePagamento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrdensDeServicosTerceirizadas(string sessionId, string situacaoDePagamento);

        /// <summary>
        /// A read that still uses POST, so its criteria come in the body instead of the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaQuadroDeInsumosAplicados/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaQuadroDeInsumosAplicados(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaProducaoPorColaborador/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaProducaoPorColaborador(string sessionId, Stream inputStream);

        /// <summary>
        /// Like the other POST reads, the filter for this list is read from the request body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaAplicacoesDeDefensivos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAplicacoesDeDefensivos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaFichaDeAplicacaoDeInsumos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaFichaDeAplicacaoDeInsumos(string sessionId, Stream inputStream);
    }
}
