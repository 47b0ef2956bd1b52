/*
 * Declares a JSON-over-HTTP WCF contract for management accounting, covering contas contábeis,
 * centros de custos, empresas, orçamentos, lançamentos, exportações, razão and demonstrativos.
 * Every UriTemplate carries the sessionId as a path segment, and every operation returns an
 * ApiResponseDTO serialized as JSON. GET operations pass any further arguments as extra path
 * segments. These are typed string because UriTemplate path variables must be strings, so ids such
 * as idEmpresa or idOrcamento arrive as text and are parsed by the implementing class. POST
 * operations take their arguments as a JSON body read from a raw Stream.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IContabilidadeGerencialAPIService
    {
        /// <summary>
        /// Returns an ApiResponseDTO rather than a bare list. Every operation in this contract, GET
        /// or POST, answers with this same envelope type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContasContabeis/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasContabeis(string sessionId);

        /// <summary>
        /// natureza and origem are two further path segments. Values with slashes, spaces or other
        /// reserved characters must be URL-encoded by the caller so that each stays within its own
        /// segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaContasContabeisFrequentes/{sessionId}/{natureza}/{origem}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasContabeisFrequentes(string sessionId, string natureza, string origem);

        /// <summary>
        /// RequestFormat Json names the expected body, but the Stream parameter hands over the
        /// bytes unparsed. The implementation deserializes the JSON itself, and malformed input
        /// surfaces there rather than in the WCF dispatcher.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaContasContabeisDoRazaoDeClientesFornecedores/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaContasContabeisDoRazaoDeClientesFornecedores(string sessionId, Stream inputStream);

        /// <summary>
        /// The id travels as a string segment, so a non-numeric value such as "abc" still matches
        /// this template and reaches the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaContaContabil/{sessionId}/{idContaContabil}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaContaContabil(string sessionId, string idContaContabil);

        /// <summary>
        /// Saving and deleting a conta contábil are both POSTs with a JSON body, while reading one
        /// is a GET with the id in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaContaContabil/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaContaContabil(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion uses POST with a body instead of the HTTP DELETE verb, so the JSON body alone
        /// determines what is removed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiContaContabil/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiContaContabil(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes only the session; no URL argument narrows the plano de contas.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaPlanoDeContasDaDemonstracaoDeFluxoDeCaixa/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPlanoDeContasDaDemonstracaoDeFluxoDeCaixa(string sessionId);

        /// <summary>
        /// ListaExportacoesContabeis and ConsultaUltimaExportacaoContabil have the same shape,
        /// sessionId then idEmpresa as segments, and differ only in the first segment of the route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaExportacoesContabeis/{sessionId}/{idEmpresa}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaExportacoesContabeis(string sessionId, string idEmpresa);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaUltimaExportacaoContabil/{sessionId}/{idEmpresa}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaUltimaExportacaoContabil(string sessionId, string idEmpresa);

        /// <summary>
        /// The export reads are scoped by idEmpresa in the URL, but this deletion's scope comes
        /// entirely from the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiExportacoesContabeis/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiExportacoesContabeis(string sessionId, Stream inputStream);

        /// <summary>
        /// ExportaLancamentos and ExportaLancamentosParaPlataformaDominio have identical
        /// signatures, so a client chooses between them by URL alone.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExportaLancamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExportaLancamentos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExportaLancamentosParaPlataformaDominio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExportaLancamentosParaPlataformaDominio(string sessionId, Stream inputStream);

        /// <summary>
        /// ConsultaResultadoPorTalhao and ConsultaDetalhesResultadoPorTalhao each read their own
        /// body. The contract does not tie a detail request to an earlier summary call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaResultadoPorTalhao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaResultadoPorTalhao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaDetalhesResultadoPorTalhao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaDetalhesResultadoPorTalhao(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaCustosAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCustosAgricolas(string sessionId, Stream inputStream);

        /// <summary>
        /// The three GeraDemonstrativoDeResultado operations (Anual, Mensal, PorUnidade) differ
        /// only in route, and each reads its own JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraDemonstrativoDeResultadoAnual/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraDemonstrativoDeResultadoAnual(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraDemonstrativoDeResultadoMensal/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraDemonstrativoDeResultadoMensal(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraDemonstrativoDeResultadoPorUnidade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraDemonstrativoDeResultadoPorUnidade(string sessionId, Stream inputStream);

        /// <summary>
        /// Listing through POST means the filter arrives as a JSON body instead of as URL segments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaLancamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLancamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// A modifying operation. Like the other POSTs here, its outcome comes back inside the
        /// ApiResponseDTO.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ReclassificaPartidas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ReclassificaPartidas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaBalancete/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaBalancete(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaIndicadoresDeBalanco/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaIndicadoresDeBalanco(string sessionId, Stream inputStream);

        /// <summary>
        /// ListaOrcamentos takes only the session, while ConsultaOrcamento adds idOrcamento as a
        /// string segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaOrcamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaOrcamentos(string sessionId);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaOrcamento/{sessionId}/{idOrcamento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaOrcamento(string sessionId, string idOrcamento);

        /// <summary>
        /// idUsuario is a path segment of its own, separate from sessionId in the contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaUnidadesDeNegocioPermitidas/{sessionId}/{idUsuario}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaUnidadesDeNegocioPermitidas(string sessionId, string idUsuario);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaEmpresas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaEmpresas(string sessionId);

        /// <summary>
        /// SalvaEmpresa and ExcluiEmpresa follow the same POST-with-body pattern as the conta
        /// contábil save and delete.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaEmpresa/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaEmpresa(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiEmpresa/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiEmpresa(string sessionId, Stream inputStream);

        /// <summary>
        /// ListaRazao and ListaLivroRazao are distinct routes with identical signatures.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaRazao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRazao(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes no argument beyond the session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCfopUtilizaveisEmCTe/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCfopUtilizaveisEmCTe(string sessionId);

        /// <summary>
        /// Looks up centros de custos by idItemDeEstoque, which arrives as text like every other
        /// segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCentrosDeCustosDoProduto/{sessionId}/{idItemDeEstoque}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCentrosDeCustosDoProduto(string sessionId, string idItemDeEstoque);

        /// <summary>
        /// nome is matched as a single segment, so a name containing spaces or slashes must be
        /// URL-encoded by the caller.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCentrosDeCustosDeNome/{sessionId}/{nome}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCentrosDeCustosDeNome(string sessionId, string nome);

        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaCentroDeCustos/{sessionId}/{idCentroDeCustos}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaCentroDeCustos(string sessionId, string idCentroDeCustos);

        /// <summary>
        /// For centros de custos this contract offers lookups and deletion, but no Salva operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiCentroDeCustos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiCentroDeCustos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaDemonstrativoDeCustosDeProducaoPorCentroDeCustos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDemonstrativoDeCustosDeProducaoPorCentroDeCustos(string sessionId, Stream inputStream);

        /// <summary>
        /// Same signature as ListaRazao, reached through its own route.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaLivroRazao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaLivroRazao(string sessionId, Stream inputStream);

        /// <summary>
        /// Takes its parameters from the JSON body and, like every operation here, returns its
        /// result inside an ApiResponseDTO.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/GeraLancamentoDeEncerramentoDeExercicio/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO GeraLancamentoDeEncerramentoDeExercicio(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCustosPorSafra/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCustosPorSafra(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaDespesasPorAnoECentroDeCustos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDespesasPorAnoECentroDeCustos(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaComparativoDeDespesasPorCentroDeCustos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaComparativoDeDespesasPorCentroDeCustos(string sessionId, Stream inputStream);

        /// <summary>
        /// Returns the whole árvore with only the session as input, whereas
        /// ListaAtivacoesDeCustosAgricolas narrows the results by idAnoAgricola, idCultura and
        /// idEmpresa.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDeAtivacoesDeCustosAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDeAtivacoesDeCustosAgricolas(string sessionId);

        /// <summary>
        /// The three ids are string segments in a fixed order, so the caller must supply
        /// idAnoAgricola, idCultura and idEmpresa in exactly that order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaAtivacoesDeCustosAgricolas/{sessionId}/{idAnoAgricola}/{idCultura}/{idEmpresa}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaAtivacoesDeCustosAgricolas(string sessionId, string idAnoAgricola, string idCultura, string idEmpresa);

        /// <summary>
        /// AtivaCustosAgricolas and RemoveAtivacoesDeCustosAgricolas are the write pair for the
        /// ativações listed above, and both read their selection from the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AtivaCustosAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AtivaCustosAgricolas(string sessionId, Stream inputStream);

        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RemoveAtivacoesDeCustosAgricolas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RemoveAtivacoesDeCustosAgricolas(string sessionId, Stream inputStream);
    }
}
