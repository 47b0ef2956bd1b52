/*
 * Declares a WCF REST contract for the feed side of the system, covering farm inventories, feeds,
 * orders, batches, production records, formulas, sensitivity grids, daily plans, prescriptions,
 * shipments, workflows, ingredient checks and weighings, and plant costs. Every operation takes
 * the caller's session identifier as the first path segment after the route name. Every operation
 * returns an ApiResponseDTO written out as JSON. GET operations carry all of their inputs in the
 * path, while POST operations also receive a JSON body as a raw Stream. The contract itself fixes
 * no order of calls; any state tied to a session lives in the implementing class.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using DataTransfer.DTO;

namespace VeldeVik.services
{
    /// <summary>
    /// Marks the interface as a WCF service contract. The WebInvoke routes below take effect only
    /// when it is hosted on a web HTTP endpoint with the web behavior, and each UriTemplate is
    /// relative to that endpoint's base address.
    /// </summary>
    [ServiceContract]
    public interface IRacoesAPIService
    {
        /// <summary>
        /// POST with the session in the path and the request body in inputStream. Because the body
        /// parameter is a Stream, WCF hands over the bytes unparsed despite RequestFormat being
        /// Json, so the implementation must read and deserialize them itself.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CriaInventarioEmGranja/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CriaInventarioEmGranja(string sessionId, Stream inputStream);

        /// <summary>
        /// Same shape as CriaInventarioEmGranja: POST, the session in the path and a raw JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaInventarioEmGranja/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaInventarioEmGranja(string sessionId, Stream inputStream);

        /// <summary>
        /// GET with no body. The {sessionId} template variable binds by name to the sessionId
        /// parameter, and WCF requires such path variables to be strings. For example, a GET on
        /// .../ListaRacoes/abc invokes this method with sessionId "abc".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaRacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRacoes(string sessionId);

        /// <summary>
        /// Same GET shape as ListaRacoes; only the route differs.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaRacoesMedicadas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRacoesMedicadas(string sessionId);

        /// <summary>
        /// A listing exposed as POST, so any input beyond the session travels in the JSON body
        /// rather than in the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaPedidos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPedidos(string sessionId, Stream inputStream);

        /// <summary>
        /// Two path variables. idPedido arrives as text, so a non-numeric segment such as "x1"
        /// still reaches the method, and any conversion or rejection happens in the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaPedido/{sessionId}/{idPedido}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPedido(string sessionId, string idPedido);

        /// <summary>
        /// GET with only the session as input.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaItensDePedidosAProgramar/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaItensDePedidosAProgramar(string sessionId);

        /// <summary>
        /// Cancellation by POST. What to cancel is carried in the JSON body, not in the URI.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CancelaPedido/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CancelaPedido(string sessionId, Stream inputStream);

        /// <summary>
        /// dataDeProducao is a single path segment, so its text cannot hold an unescaped '/'. A
        /// value like "1/2" would form two segments and the request would not match this template.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaBateladas/{sessionId}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaBateladas(string sessionId, string dataDeProducao);

        /// <summary>
        /// POST that registers production from the JSON body; the session is in the path as usual.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion goes through POST with a body, not HTTP DELETE, so clients put the deletion
        /// target in the JSON payload.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiRegistrosDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiRegistrosDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// Cost listing by POST, so its filter criteria come in the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaCustosPorFormula/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCustosPorFormula(string sessionId, Stream inputStream);

        /// <summary>
        /// Report listing by POST, with its criteria in the JSON body like ListaCustosPorFormula.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaRelatorioDeProducaoDeRacoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaRelatorioDeProducaoDeRacoes(string sessionId, Stream inputStream);

        /// <summary>
        /// Three path variables that bind by name. In .../ListaConsumoDeIngredientesDeRacoes/s/a/b,
        /// sessionId is "s", dataInicial is "a" and dataFinal is "b". Both dates stay strings and
        /// must not contain '/'.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaConsumoDeIngredientesDeRacoes/{sessionId}/{dataInicial}/{dataFinal}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaConsumoDeIngredientesDeRacoes(string sessionId, string dataInicial, string dataFinal);

        /// <summary>
        /// GET with only the session as input; any limit on which farms are returned can rely only
        /// on that session.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaGranjasAtivasPermitidas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaGranjasAtivasPermitidas(string sessionId);

        /// <summary>
        /// GET with only the session as input.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCategorias/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCategorias(string sessionId);

        /// <summary>
        /// GET with only the session as input, sharing its shape with ListaCategorias.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCategoriasAtivas/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCategoriasAtivas(string sessionId);

        /// <summary>
        /// GET listing with only the session as input.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaGradesDeSensibilidade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaGradesDeSensibilidade(string sessionId);

        /// <summary>
        /// idGrade is a text path segment; parsing it is left to the implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaGradeDeSensibilidade/{sessionId}/{idGrade}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaGradeDeSensibilidade(string sessionId, string idGrade);

        /// <summary>
        /// GET with only the session as input; nothing in the request picks which grid comes back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaGradeDeSensibilidadeVigente/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaGradeDeSensibilidadeVigente(string sessionId);

        /// <summary>
        /// Declared as GET with no body. Apart from the session, it receives no input at all.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/CriaGradeDeSensibilidade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO CriaGradeDeSensibilidade(string sessionId);

        /// <summary>
        /// POST that saves a grid; the grid itself arrives as raw JSON in inputStream.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaGradeDeSensibilidade/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaGradeDeSensibilidade(string sessionId, Stream inputStream);

        /// <summary>
        /// isIncluirAtivas and isIncluirInativas are text segments. How strings such as "true" or
        /// "1" map to flags is decided by the implementation, not by WCF.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaFormulasDeRacoes/{sessionId}/{isIncluirAtivas}/{isIncluirInativas}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaFormulasDeRacoes(string sessionId, string isIncluirAtivas, string isIncluirInativas);

        /// <summary>
        /// idFormula is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaFormulaDeRacao/{sessionId}/{idFormula}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaFormulaDeRacao(string sessionId, string idFormula);

        /// <summary>
        /// Looks up by idProduto in the path, not by a formula id.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaFormulaDeRacaoVigente/{sessionId}/{idProduto}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaFormulaDeRacaoVigente(string sessionId, string idProduto);

        /// <summary>
        /// POST that saves a formula sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaFormulaDeRacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaFormulaDeRacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST; the target is identified inside the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiFormulaDeRacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiFormulaDeRacao(string sessionId, Stream inputStream);

        /// <summary>
        /// State change by POST with the target in the body, paired with InativaFormulaDeRacao.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/AtivaFormulaDeRacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO AtivaFormulaDeRacao(string sessionId, Stream inputStream);

        /// <summary>
        /// Counterpart of AtivaFormulaDeRacao, with the same POST shape.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/InativaFormulaDeRacao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO InativaFormulaDeRacao(string sessionId, Stream inputStream);

        /// <summary>
        /// GET with only the session as input; the response holds a tree-shaped listing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDePlanosDiariosDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDePlanosDiariosDeProducao(string sessionId);

        /// <summary>
        /// Summary listing by POST, with its criteria in the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaSumariosDePlanosDiariosDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaSumariosDePlanosDiariosDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// A lookup done by POST. Unlike ConsultaPrescricao, its key comes in the JSON body instead
        /// of the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ConsultaPlanoDiarioDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPlanoDiarioDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// POST that saves a daily plan sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPlanoDiarioDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPlanoDiarioDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiPlanoDiarioDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiPlanoDiarioDeProducao(string sessionId, Stream inputStream);

        /// <summary>
        /// GET with only the session as input; the response holds a tree-shaped listing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDePrescricoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDePrescricoes(string sessionId);

        /// <summary>
        /// Summary listing by POST, mirroring ListaSumariosDePlanosDiariosDeProducao.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ListaSumariosDePrescricoes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaSumariosDePrescricoes(string sessionId, Stream inputStream);

        /// <summary>
        /// idPrescricao is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaPrescricao/{sessionId}/{idPrescricao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaPrescricao(string sessionId, string idPrescricao);

        /// <summary>
        /// POST that saves a prescription sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPrescricao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPrescricao(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiPrescricao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiPrescricao(string sessionId, Stream inputStream);

        /// <summary>
        /// Four path variables in a fixed order after the session. Swapping idRacao and idGranja in
        /// the URL would bind each value to the other parameter with no error from WCF, since both
        /// are plain strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPrescricoesDisponiveis/{sessionId}/{idRacao}/{idGranja}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPrescricoesDisponiveis(string sessionId, string idRacao, string idGranja, string dataDeProducao);

        /// <summary>
        /// idRacao is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaMedicamentosAPrescrever/{sessionId}/{idRacao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMedicamentosAPrescrever(string sessionId, string idRacao);

        /// <summary>
        /// POST that records a shipment from the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraEmbarque/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraEmbarque(string sessionId, Stream inputStream);

        /// <summary>
        /// POST that records a delivery from the JSON body, with the same shape as
        /// RegistraEmbarque.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraEntrega/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraEntrega(string sessionId, Stream inputStream);

        /// <summary>
        /// GET with only the session as input; the response holds a tree-shaped listing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaArvoreDeProducao/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaArvoreDeProducao(string sessionId);

        /// <summary>
        /// idWorkflow is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaWorkflow/{sessionId}/{idWorkflow}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaWorkflow(string sessionId, string idWorkflow);

        /// <summary>
        /// Finds a workflow by production date instead of by id. The date is a single path segment
        /// without '/'.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaWorkflowPorDataDeProducao/{sessionId}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaWorkflowPorDataDeProducao(string sessionId, string dataDeProducao);

        /// <summary>
        /// POST that saves a new workflow sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaNovoWorkflow/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaNovoWorkflow(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiWorkflow/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiWorkflow(string sessionId, Stream inputStream);

        /// <summary>
        /// Six path variables. Each of the four isIncluir segments is a separate text flag, and a
        /// URL with fewer segments does not match this template. For example,
        /// .../s/d/true/false/false/true sets isIncluirMacro "true", isIncluirMeso "false",
        /// isIncluirMicro "false" and isIncluirMedicamentos "true".
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaDemandaDeIngredientes/{sessionId}/{dataDaProducao}/{isIncluirMacro}/{isIncluirMeso}/{isIncluirMicro}/{isIncluirMedicamentos}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDemandaDeIngredientes(string sessionId, string dataDaProducao, string isIncluirMacro, string isIncluirMeso, string isIncluirMicro, string isIncluirMedicamentos);

        /// <summary>
        /// POST that saves an ingredient check; the check data arrives as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaVerificacaoDeIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaVerificacaoDeIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Reverses an ingredient check by POST, with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/CancelaVerificacaoDeIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO CancelaVerificacaoDeIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Listing for one production date taken from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaDosagensDeMedicamentos/{sessionId}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaDosagensDeMedicamentos(string sessionId, string dataDeProducao);

        /// <summary>
        /// POST that saves a dosage sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaDosagemDeMedicamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaDosagemDeMedicamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiDosagemDeMedicamentos/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiDosagemDeMedicamentos(string sessionId, Stream inputStream);

        /// <summary>
        /// idMedicamento is a text path segment.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaDoseModalDeMedicamento/{sessionId}/{idMedicamento}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaDoseModalDeMedicamento(string sessionId, string idMedicamento);

        /// <summary>
        /// GET with only the session as input; no key picks which tolerances come back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ConsultaToleranciasPesagemIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ConsultaToleranciasPesagemIngredientes(string sessionId);

        /// <summary>
        /// POST that saves tolerances sent as a JSON body; it pairs with
        /// ConsultaToleranciasPesagemIngredientes.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaToleranciasPesagemIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaToleranciasPesagemIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Listing for one production date taken from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaPesagensDeMicroIngredientes/{sessionId}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaPesagensDeMicroIngredientes(string sessionId, string dataDeProducao);

        /// <summary>
        /// POST that saves a weighing sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaPesagemDeMicroIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaPesagemDeMicroIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiPesagemDeMicroIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiPesagemDeMicroIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Listing for one production date taken from the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaConferenciasDePesagensDeIngredientes/{sessionId}/{dataDeProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaConferenciasDePesagensDeIngredientes(string sessionId, string dataDeProducao);

        /// <summary>
        /// POST that saves a weighing check sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaConferenciaDePesagemDeIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaConferenciaDePesagemDeIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiConferenciaDePesagemDeIngredientes/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiConferenciaDePesagemDeIngredientes(string sessionId, Stream inputStream);

        /// <summary>
        /// The path variable is named dataDaProducao, not dataDeProducao. The template name and the
        /// parameter name must stay identical, or binding fails.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaMisturasEArmazenagens/{sessionId}/{dataDaProducao}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaMisturasEArmazenagens(string sessionId, string dataDaProducao);

        /// <summary>
        /// POST that records a batch's production from the JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/RegistraProducaoDeBatelada/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO RegistraProducaoDeBatelada(string sessionId, Stream inputStream);

        /// <summary>
        /// Deletion by POST with the target in the body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/ExcluiRegistroDeProducaoDeBatelada/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO ExcluiRegistroDeProducaoDeBatelada(string sessionId, Stream inputStream);

        /// <summary>
        /// idGranja and ano are both text segments; checking the year range is left to the
        /// implementation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET",
            UriTemplate = "/ListaCustosFabris/{sessionId}/{idGranja}/{ano}",
            ResponseFormat = WebMessageFormat.Json)]
        ApiResponseDTO ListaCustosFabris(string sessionId, string idGranja, string ano);

        /// <summary>
        /// POST that saves plant costs sent as a JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            UriTemplate = "/SalvaCustosFabris/{sessionId}",
            ResponseFormat = WebMessageFormat.Json,
            RequestFormat = WebMessageFormat.Json)]
        ApiResponseDTO SalvaCustosFabris(string sessionId, Stream inputStream);
    }
}
