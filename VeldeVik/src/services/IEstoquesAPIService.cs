/*
 * Declares a WCF REST-style contract for stock: estoque reports, transferências, beneficiamentos,
 * fabricações, material requisitions, retiradas and devoluções, items, fornecedor equivalences,
 * custo médio, units of measure, stock adjustments, balanças and pesagens, and lotes. Every
 * UriTemplate starts with the operation's name and {sessionId}, and each operation returns an
 * ApiResponseDTO serialized as JSON. POST operations, which include many lookups such as
 * ConsultaBeneficiamento and ListaFabricacoes, receive their whole input as a raw Stream body that
 * the implementation must parse. GET operations take all their input from string path segments, so
 * any numbers or dates in them arrive as text.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IEstoquesAPIService
    {
        /// <summary>
        /// Because the body is a Stream, WCF does not apply RequestFormat Json to it; the
        /// implementation reads the bytes and deserializes the filter itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaRelatorioDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaRelatorioDeEstoque(string sessionId, Stream inputStream);

        /// <summary>
        /// Another report read through POST; its criteria travel in the body, not the URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaRelatorioDeEstoquePorItemELocal/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaRelatorioDeEstoquePorItemELocal(string sessionId, Stream inputStream);

        /// <summary>
        /// A transfer is saved from the body alone; only the session is in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaTransferenciaDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaTransferenciaDeEstoque(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaBeneficiamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBeneficiamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// Even a single-record lookup uses POST here, so the id travels in the body rather than
        /// the path, unlike ConsultaAjusteDeEstoque or ConsultaLote.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaBeneficiamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaBeneficiamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaBeneficiamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaBeneficiamento(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion is a POST with its data in the body rather than an HTTP DELETE.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiBeneficiamento/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiBeneficiamento(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaFabricacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFabricacoes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaFabricacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaFabricacao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaFabricacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaFabricacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Plural form of SalvaFabricacao at the same URL shape; how many fabricações the body
        /// holds is up to the JSON the client sends.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaFabricacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaFabricacoes(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiFabricacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiFabricacao(string sessionId, Stream inputStream);

        /// <summary>
        /// The requisitions list takes its filter from the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaRequisicoesDeMateriais/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRequisicoesDeMateriais(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaRequisicaoDeMaterial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaRequisicaoDeMaterial(string sessionId, Stream inputStream);

        /// <summary>
        /// Retirada and devolução have separate endpoints with the same shape, each reading its
        /// payload from the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaRetiradaDeMaterial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaRetiradaDeMaterial(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaDevolucaoDeMaterial/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaDevolucaoDeMaterial(string sessionId, Stream inputStream);

        /// <summary>
        /// idTipo is a path segment, so WCF requires it as a string; for example GET
        /// /ListaItensDeEstoqueDoTipo/s1/7 binds sessionId "s1" and idTipo "7".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaItensDeEstoqueDoTipo/{sessionId}/{idTipo}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaItensDeEstoqueDoTipo(string sessionId, string idTipo);

        /// <summary>
        /// Takes no input beyond the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaProdutosNaoAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaProdutosNaoAgricolas(string sessionId);

        /// <summary>
        /// Saving and deleting an item both use POST bodies; the item id does not appear in either
        /// URL.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaItemDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaItemDeEstoque(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiItemDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiItemDeEstoque(string sessionId, Stream inputStream);

        /// <summary>
        /// A list read through POST, so its criteria come in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaEquivalenciasDoFornecedor/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaEquivalenciasDoFornecedor(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaEquivalenciaDeFornecedor/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaEquivalenciaDeFornecedor(string sessionId, Stream inputStream);

        /// <summary>
        /// Two ids form the lookup key: GET /ConsultaCustoMedio/s1/3/9 binds idLocalDeArmazenagem
        /// "3" and idItemDeEstoque "9". Both segments are required for the template to match.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaCustoMedio/{sessionId}/{idLocalDeArmazenagem}/{idItemDeEstoque}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCustoMedio(string sessionId, string idLocalDeArmazenagem, string idItemDeEstoque);

        /// <summary>
        /// Like ListaProdutosNaoAgricolas, this GET takes only the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaUnidadesDeMedida/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaUnidadesDeMedida(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaUnidadeDeMedida/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaUnidadeDeMedida(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiUnidadeDeMedida/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiUnidadeDeMedida(string sessionId, Stream inputStream);

        /// <summary>
        /// Unlike most lookups in this contract, the ajuste id comes from the path of a GET.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaAjusteDeEstoque/{sessionId}/{idAjuste}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaAjusteDeEstoque(string sessionId, string idAjuste);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaAjusteDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaAjusteDeEstoque(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiAjusteDeEstoque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiAjusteDeEstoque(string sessionId, Stream inputStream);

        /// <summary>
        /// Saving, blocking and unblocking a balança are separate POST endpoints, each reading its
        /// target from the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaBalanca/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaBalanca(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/BloqueiaBalanca/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO BloqueiaBalanca(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/DesbloqueiaBalanca/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO DesbloqueiaBalanca(string sessionId, Stream inputStream);

        /// <summary>
        /// Closes an offline pesagem from data sent in the body; the pesagens for offline use are
        /// fetched by the GET below.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/EncerraPesagemOffline/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO EncerraPesagemOffline(string sessionId, Stream inputStream);

        /// <summary>
        /// The dates are raw path strings whose format the contract does not fix, and each must fit
        /// in one segment, so a date written with slashes would need escaping.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPesagensParaUsoOffline/{sessionId}/{idBalanca}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPesagensParaUsoOffline(string sessionId, string idBalanca, string dataInicial, string dataFinal);

        /// <summary>
        /// Lists lotes by item id taken from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaLotesDoItem/{sessionId}/{idItemDeEstoque}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLotesDoItem(string sessionId, string idItemDeEstoque);

        /// <summary>
        /// ConsultaLote finds a lote by its own id, while ConsultaLoteNumero finds it by item id
        /// plus a number string; both read only from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaLote/{sessionId}/{idLote}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaLote(string sessionId, string idLote);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaLoteNumero/{sessionId}/{idItemDeEstoque}/{numero}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaLoteNumero(string sessionId, string idItemDeEstoque, string numero);

        /// <summary>
        /// Saving and deleting a lote both go through POST bodies, unlike the lote lookups above,
        /// which use GET paths.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaLote/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaLote(string sessionId, Stream inputStream);

        /// <summary>
        /// The last delete endpoint follows the same POST-with-body pattern as the other deletions
        /// here.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiLote/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiLote(string sessionId, Stream inputStream);
    }
}
