/*
 * Declares a SOAP-style WCF contract for service billing, covering invoice summaries, RPS batches,
 * billable services, debit-note descriptions, contracts, exports, and municipal tax regimes.
 * Unlike the REST contracts, it has no WebInvoke routes, and its typed parameters and results,
 * including Domain.entity objects, are serialized by WCF's data contract serialization. None of
 * its operations sets IsOneWay, so even the void ones are request-reply, and callers wait for
 * completion and can receive faults.
 */
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// Plain service contract. Operation names must stay unique because WCF does not allow
    /// overloads unless each one is given a distinct Name.
    /// </summary>
    [ServiceContract]
    public interface IServicosService
    {
        [OperationContract]
        List<ResumoDeNotasFiscaisDeServicosDTO> ListaResumoDeNotasFiscaisDeServicos(string sessionId);

        /// <summary>
        /// The idsNotas array travels as a serialized sequence, and an empty array is a legal
        /// value.
        /// </summary>
        [OperationContract]
        List<NotaFiscalDeServicosDTO> ListaNotasIdentificadas(string sessionId, int[] idsNotas);

        /// <summary>
        /// Returns nothing, but it is still request-reply, so a failure reaches the caller as a
        /// fault.
        /// </summary>
        [OperationContract]
        void IncluiRPSs(string sessionId, IEnumerable<NotaFiscalDeServicosDTO> notasDTO);

        [OperationContract]
        void RegistraEnvioDeNFesPorEmail(string sessionId, EnvioDeNotasFiscaisDeServicosPorEmailDTO envio);

        /// <summary>
        /// dataDeReferencia is nullable, so the contract lets a caller pass null alongside the ids.
        /// </summary>
        [OperationContract]
        void AlteraDataDeReferenciaDeNotaFiscalDeServicos(string sessionId, IEnumerable<int> idsNotas, DateTime? dataDeReferencia);

        [OperationContract]
        EnvioDeNotasFiscaisDeServicosPorEmailDTO ListaNotasFiscaisParaEnvioPorEmail(string sessionId, IEnumerable<int> idsNotas);

        [OperationContract]
        void FaturaNotaFiscalDeServicos(string sessionId, IEnumerable<int> idsNotasFiscais);

        [OperationContract]
        void RegistraEnvioDeLoteDeRPS(string sessionId, LoteDeRPSDTO loteDTO);

        /// <summary>
        /// A period query with two DateTime bounds. Whether the bounds are inclusive is defined by
        /// the implementation.
        /// </summary>
        [OperationContract]
        List<LoteDeRPSDTO> ListaLotesDeRPSDoPeriodo(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        LoteDeRPSDTO ConsultaLoteDeRPS(string sessionId, int idLote);

        /// <summary>
        /// Returns a LoteDeRPSDTO rather than void, so the caller receives the batch as the service
        /// holds it after the update.
        /// </summary>
        [OperationContract]
        LoteDeRPSDTO AtualizaLoteDeRPS(string sessionId, LoteDeRPSDTO loteDTO);

        /// <summary>
        /// idCliente is nullable, so a call may omit a client.
        /// </summary>
        [OperationContract]
        List<ServicoAFaturarDTO> ListaServicosAFaturar(string sessionId, int? idCliente);

        /// <summary>
        /// Exposes the Domain.entity.Servico type directly in the contract, so that entity must be
        /// serializable by WCF.
        /// </summary>
        [OperationContract]
        List<Domain.entity.Servico> ListaServicos(string sessionId);

        [OperationContract]
        Domain.entity.Servico ConsultaServico(string sessionId, int idServico);

        /// <summary>
        /// Returns the saved entity, so callers should use the returned object instead of the one
        /// they sent.
        /// </summary>
        [OperationContract]
        Domain.entity.Servico SalvaServico(string sessionId, Domain.entity.Servico servico);

        [OperationContract]
        void ExcluiServico(string sessionId, Domain.entity.Servico servico);

        [OperationContract]
        List<DescricaoParaNotaDeDebito> ListaDescricoesParaNotasDeDebito(string sessionId);

        [OperationContract]
        DescricaoParaNotaDeDebito ConsultaDescricaoParaNotaDeDebito(string sessionId, int idDescricao);

        [OperationContract]
        DescricaoParaNotaDeDebito SalvaDescricaoParaNotaDeDebito(string sessionId, DescricaoParaNotaDeDebito descricao);

        [OperationContract]
        void ExcluiDescricaoParaNotaDeDebito(string sessionId, DescricaoParaNotaDeDebito descricao);

        [OperationContract]
        List<ContratoDeServicosProxy> ListaContratosAtivos(String sessionId);

        [OperationContract]
        List<FaturamentoPorContratoDTO> ListaFaturamentoPorContrato(String sessionId, DateTime dataInicial, DateTime dataFinal);

        /// <summary>
        /// Takes a non-nullable idCliente, unlike ListaServicosAFaturar.
        /// </summary>
        [OperationContract]
        List<ContratoDeServicosDTO.ItemDTO> ListaItensDeContratosComRemuneracaoVariavel(String sessionId, int idCliente);

        [OperationContract]
        List<String> ListaIndicesDeReajustesDeContratos(String sessionId);

        [OperationContract]
        List<string> ListaSituacoesDeProjetos(string sessionId);

        /// <summary>
        /// Both takes and returns an export object, so the result can differ from the argument.
        /// </summary>
        [OperationContract]
        ExportacaoDeNotasFiscaisDeServicos ExportaNotasFiscaisDeServicos(string sessionId, ExportacaoDeNotasFiscaisDeServicos exportacao);

        /// <summary>
        /// Returns IEnumerable, which WCF serializes as a collection for the caller.
        /// </summary>
        [OperationContract]
        IEnumerable<ExportacaoDeNotasFiscaisDeServicos> ListaExportacoesDeNotasFiscaisDeServicos(string sessionId, int idEmpresa);

        [OperationContract]
        ExportacaoDeNotasFiscaisDeServicos SalvaExportacaoDeNotasFiscaisDeServicos(string sessionId, ExportacaoDeNotasFiscaisDeServicos exportacao);

        /// <summary>
        /// Accepts a list, so several exports can be removed in one call.
        /// </summary>
        [OperationContract]
        void ExcluiExportacaoDeNotasFiscaisDeServicos(string sessionId, List<ExportacaoDeNotasFiscaisDeServicos> exportacoes);

        [OperationContract]
        List<Domain.entity.RegimeTributacaoMunicipal> ListaRegimesDeTributacaoMunicipal(string sessionId);

        [OperationContract]
        Domain.entity.RegimeTributacaoMunicipal ConsultaRegimeTributacaoMunicipal(string sessionId, int idRegimeTributacaoMunicipal);

        [OperationContract]
        List<ServicoISSDTO> ListaServicosISS(string sessionId);
    }
}
