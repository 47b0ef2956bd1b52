/*
 * Declares a WCF service contract for listing, fetching, saving and deleting records and for
 * running batch changes on them. Every operation takes a sessionId string as its first argument,
 * followed by ids, filters or a payload. Reads return lists or single objects typed as DTOs,
 * proxies, entities, value objects or plain strings. Saves return an IdentificadorDTO, a list of
 * them, raw bytes or the saved entity, depending on the operation. Void operations return nothing,
 * so an error can reach a client only as a fault. The contract keeps no state and declares no
 * order between calls.
 */
using System;
using System.Collections.Generic;
using Constants.VO;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using Infra.Type;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// The ServiceContract sets no Name or Namespace, so the interface and method names become the
    /// contract and operation names on the wire, and renaming either breaks existing clients. Only
    /// members marked OperationContract are exposed. WCF rejects two operations with the same name,
    /// so an overload needs its own Name on the attribute.
    /// </summary>
    [ServiceContract]
    public interface IServicosService2
    {
        [OperationContract]
        List<ResumoDeNotasDeDebitosDTO> ListaResumoDeNotasDeDebitos(string sessionId);

        /// <summary>
        /// The month arrives as two separate ints rather than a DateTime. Nothing in the contract
        /// limits mes to 1 through 12 or requires ano to be positive.
        /// </summary>
        [OperationContract]
        List<NotaDeDebitoProxy> ListaNotasDeDebitoDaEmpresaNoMes(string sessionId, int idEmpresa, int ano, int mes);

        [OperationContract]
        List<NotaDeDebitoProxy> ListaNotasDeDebitoAFaturar(string sessionId, int idEmpresa);

        /// <summary>
        /// One call covers many invoices; idsFaturas is sent as a single collection rather than one
        /// request per id.
        /// </summary>
        [OperationContract]
        List<NotaDeDebitoDTO> ListaNotasDeDebitoVinculadasAFaturas(string sessionId, List<int> idsFaturas);

        [OperationContract]
        List<NotaDeDebitoProxy> ListaNotasDeDebitoNaoFaturadas(string sessionId, int idEmpresa, int idCliente);

        [OperationContract]
        NotaDeDebitoDTO ConsultaNotaDeDebito(string sessionId, int idNota);

        /// <summary>
        /// Item is a type nested in NotaDeDebitoDTO, and an item is fetched by its own id without
        /// naming its parent note.
        /// </summary>
        [OperationContract]
        NotaDeDebitoDTO.Item ConsultaItemDeNotaDeDebito(string sessionId, int idItem);

        /// <summary>
        /// Returns an IdentificadorDTO rather than echoing back the NotaDeDebitoDTO that was sent.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaNotaDeDebito(string sessionId, NotaDeDebitoDTO notaDTO);

        [OperationContract]
        IdentificadorDTO SalvaItemDeNotaDeDebito(string sessionId, NotaDeDebitoDTO.Item itemDTO);

        [OperationContract]
        void ExcluiNotaDeDebito(string sessionId, int idNota);

        /// <summary>
        /// Unlike ExcluiNotaDeDebito, this delete is keyed by a list of IntegersPair values rather
        /// than single ints, so both numbers of each pair travel with the request.
        /// </summary>
        [OperationContract]
        void ExcluiItensDeNotasDeDebito(string sessionId, List<IntegersPair> identificadores);

        [OperationContract]
        List<string> ListaDescricoesDeNotasDeDebitos(string sessionId);

        [OperationContract]
        List<string> ListaNomesDeContatosDeNotasDeDebitos(string sessionId, int idCliente);

        [OperationContract]
        List<ResumoDeFolhaDeServicosDTO> ListaResumoDeFolhaDeServicos(string sessionId);

        /// <summary>
        /// FolhaDeServicos comes from Domain.entity and is exposed directly, so any field added to
        /// or removed from that entity changes what clients send and receive.
        /// </summary>
        [OperationContract]
        List<FolhaDeServicos> ListaFolhaDeServicosDaEmpresaNoMes(string sessionId, int idEmpresa, int ano, int mes);

        [OperationContract]
        FolhaDeServicos ConsultaFolhaDeServicos(string sessionId, int idFolha);

        /// <summary>
        /// Returns the whole saved entity, not an IdentificadorDTO as the note and receipt saves
        /// do.
        /// </summary>
        [OperationContract]
        FolhaDeServicos SalvaFolhaDeServicos(string sessionId, FolhaDeServicos folha);

        /// <summary>
        /// Deletion takes the full entity rather than an id, so the client must send the whole
        /// object it read earlier.
        /// </summary>
        [OperationContract]
        void ExcluiFolhaDeServicos(string sessionId, FolhaDeServicos folha);

        [OperationContract]
        List<string> ListaProfissionais(string sessionId);

        /// <summary>
        /// Authorization and its reversal are a pair of operations that both take only idFolha.
        /// </summary>
        [OperationContract]
        void AutorizaFaturamentoDeFolhaDeServicos(string sessionId, int idFolha);

        [OperationContract]
        void DesautorizaFaturamentoDeFolhaDeServicos(string sessionId, int idFolha);

        [OperationContract]
        List<Obrigacao> ListaObrigacoes(string sessionId);

        /// <summary>
        /// Returns the same obligations wrapped in a single ObrigacoesDTO, while ListaObrigacoes
        /// returns the Obrigacao entities in a bare list.
        /// </summary>
        [OperationContract]
        ObrigacoesDTO ListaObrigacoesDTO(string sessionId);

        [OperationContract]
        List<string> ListaTiposDeObrigacoes(string sessionId);

        [OperationContract]
        Obrigacao ConsultaObrigacao(string sessionId, int idObrigacao);

        [OperationContract]
        Obrigacao SalvaObrigacao(string sessionId, Obrigacao obrigacao);

        [OperationContract]
        void ExcluiObrigacao(string sessionId, int idObrigacao);

        [OperationContract]
        AtribuicoesDeObrigacoesDTO ListaAtribuicoesDeObrigacoesRecorrentes(string sessionId);

        /// <summary>
        /// idUsuario is an int?, so a client may send null where an id is expected.
        /// </summary>
        [OperationContract]
        void SalvaAtribuicoes(string sessionId, List<int> idsAtribuicoes, int? idUsuario);

        /// <summary>
        /// The date range is given as two DateTime values. The user filter is nullable, so it may
        /// be sent as null.
        /// </summary>
        [OperationContract]
        List<ObrigacaoAgendadaProxy> ListaObrigacoesAgendadas(string sessionId, DateTime dataInicial, DateTime dataFinal, int? idUsuario);

        [OperationContract]
        List<ResumoDeObrigacoesAgendadasDTO> ListaResumosDeObrigacoesAgendadas(string sessionId);

        [OperationContract]
        ObrigacaoAgendadaDTO ConsultaObrigacaoAgendada(string sessionId, int idObrigacaoAgendada);

        [OperationContract]
        IdentificadorDTO SalvaObrigacaoAgendada(string sessionId, ObrigacaoAgendadaDTO obrigacaoAgendada);

        [OperationContract]
        void ExcluiObrigacoesAgendadas(string sessionId, List<int> idsObrigacoesAgendadas);

        [OperationContract]
        void CriaObrigacoesAgendadas(string sessionId, DateTime dataInicial, DateTime dataFinal, List<int> idsClientes);

        [OperationContract]
        List<NotificacaoDeObrigacaoDTO> ListaNotificacoesDeObrigacoes(string sessionId, DateTime dataInicial, DateTime dataFinal);

        [OperationContract]
        List<LogNotificacao> ListaLogsDeNotificacao(string sessionId);

        [OperationContract]
        ParametrosDeNotificacaoDeObrigacoesDTO ConsultaParametrosDeNotificacaoDeObrigacoes(string sessionId, string tipo);

        [OperationContract]
        void SalvaParametrosDeNotificacaoDeObrigacoes(string sessionId, ParametrosDeNotificacaoDeObrigacoesDTO parametros);

        [OperationContract]
        ObservacoesDeFaturavelDTO ConsultaObservacoesDeFaturavel(string sessionId, int idFaturavel);

        /// <summary>
        /// The byte[] return is carried as base64 text by the data contract serializer rather than
        /// as a typed object.
        /// </summary>
        [OperationContract]
        byte[] SalvaObservacoesDeFaturavel(string sessionId, ObservacoesDeFaturavelDTO observacoes);

        /// <summary>
        /// The ids are typed as IEnumerable&lt;int&gt;, so the implementation can rely only on
        /// enumerating them, not on a count or an index.
        /// </summary>
        [OperationContract]
        List<FaturavelDTO> ListaFaturaveisIdentificados(string sessionId, IEnumerable<int> idsFaturaveis);

        [OperationContract]
        void ExcluiFaturaveis(string sessionId, List<int> ids);

        [OperationContract]
        void CompensaFaturavel(string sessionId, int idFaturavel);

        /// <summary>
        /// Each batch change below takes one request DTO and answers with a list of
        /// IdentificadorDTO values rather than a single id.
        /// </summary>
        [OperationContract]
        List<IdentificadorDTO> AlteraSituacaoDeFaturaveis(string sessionId, AlteracaoDeSituacaoDTO alteracao);

        [OperationContract]
        List<IdentificadorDTO> AlteraSacadoDeFaturaveis(string sessionId, AlteracaoDeSacadoDTO alteracao);

        [OperationContract]
        List<IdentificadorDTO> AlteraDataDeVencimentoDeFaturaveis(string sessionId, AlteracaoDeVencimentoDeFaturavelDTO alteracao);

        [OperationContract]
        byte[] AlteraValoresDeFaturavel(string sessionId, ValoresDeFaturavelDTO valores);

        [OperationContract]
        VerificacaoDeFaturavelDTO VerificaFaturavel(string sessionId, int idFaturavel);

        [OperationContract]
        List<GenericoVO> ListaClientesRelacionadosAFaturaveis(string sessionId);

        [OperationContract]
        List<FaturavelDTO> SegmentaFaturavel(string sessionId, SegmentosDeFaturavelDTO segmentos);

        [OperationContract]
        FaturavelDTO ConsolidaFaturaveis(string sessionId, List<IdentificadorDTO> identificadores);

        [OperationContract]
        byte[] AjustaValorDeFaturavel(string sessionId, AjusteDeValorDeFaturavelDTO ajuste);

        /// <summary>
        /// The input is the Filtro type nested inside BalancoDeFaturamentoAntecipadoDTO, and the
        /// answer is the outer type.
        /// </summary>
        [OperationContract]
        BalancoDeFaturamentoAntecipadoDTO ConsultaBalancoDeFaturamentoAntecipado(string sessionId, BalancoDeFaturamentoAntecipadoDTO.Filtro filtro);

        [OperationContract]
        List<ResumoDeRecibosDeServicosDTO> ListaResumoDeRecibosDeServicos(string sessionId);

        [OperationContract]
        List<ReciboDeServicosProxy> ListaRecibosDeServicosDaEmpresaNoMes(string sessionId, int idEmpresa, int ano, int mes);

        [OperationContract]
        ReciboDeServicosDTO ConsultaReciboDeServicos(string sessionId, int idRecibo);

        [OperationContract]
        IdentificadorDTO SalvaReciboDeServicos(string sessionId, ReciboDeServicosDTO reciboDTO);

        [OperationContract]
        void ExcluiReciboDeServicos(string sessionId, int idRecibo);

        [OperationContract]
        List<ReciboDeServicosDTO> ListaRecibosDeServicosVinculadosAFaturas(string sessionId, List<int> idsFaturas);

        [OperationContract]
        void GeraRecibosAPartirDeFaturaveis(string sessionId, IEnumerable<int> idsFaturaveis);

        /// <summary>
        /// All four bounds are DateTime?, so each one may be sent as null.
        /// </summary>
        [OperationContract]
        List<ServicoFaturadoDTO> ListaServicosFaturados(string sessionId, DateTime? dataInicialDeFaturamento, DateTime? dataFinalDeFaturamento, DateTime? dataInicialDeVencimento, DateTime? dataFinalDeVencimento);

        [OperationContract]
        RequisitosParaFaturamentoDTO ConsultaRequisitosParaFaturamento(string sessionId, int idCliente);

        [OperationContract]
        void SalvaRequisitosParaFaturamento(string sessionId, RequisitosParaFaturamentoDTO requisitos);

        [OperationContract]
        HierarquiaDeDespesasAReembolsarDTO ConsultaHierarquiaDeDespesasAReembolsar(string sessionId);

        [OperationContract]
        DespesasAReembolsarDTO ListaDespesasAReembolsar(string sessionId, int idEmpresa, int idCliente);

        /// <summary>
        /// The note and item ids arrive as two separate collections with a single destination note
        /// id. The contract does not tie any item id to any origin id.
        /// </summary>
        [OperationContract]
        void MoveDespesasEntreNotasDeDebito(string sessionId, IEnumerable<int> idsNotasOrigem, IEnumerable<int> idsItensDeNotasDeDebito, int idNotaDestino);
    }
}
