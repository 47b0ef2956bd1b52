/*
 * Declares a SOAP contract for tools: the history of performed transactions, per-screen column
 * preferences, email and document templates, cache information, annotations linked to objects, and
 * equivalence tables. Every operation takes the session id first. Several calls work in pairs
 * where a query's result type is the same type that a later call accepts.
 * MontaFiltroDoHistoricoDeTransacoes, for example, produces the filter that
 * ListaHistoricoDeTransacoes consumes.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IFerramentasService
    {
        /// <summary>
        /// Returns a FiltroTransacaoRealizadaDTO. A client can fill it in and pass it back to
        /// ListaHistoricoDeTransacoes.
        /// </summary>
        [OperationContract]
        FiltroTransacaoRealizadaDTO MontaFiltroDoHistoricoDeTransacoes(string sessionId);

        [OperationContract]
        HistoricoDeTransacoesDTO ListaHistoricoDeTransacoes(string sessionId, FiltroTransacaoRealizadaDTO filtro);

        [OperationContract]
        List<Domain.entity.TransacaoRealizada> ListaTransacoesRealizadas(string sessionId, string nomeDaTela, int idOrigem);

        /// <summary>
        /// Adds a collection of transaction-type strings to the screen-name and origin-id filter
        /// used by ListaTransacoesRealizadas.
        /// </summary>
        [OperationContract]
        List<Domain.entity.TransacaoRealizada> ListaTransacoesRealizadasPorTipo(string sessionId, string nomeDaTela, int idOrigem, IEnumerable<string> tiposDeTransacoes);

        [OperationContract]
        List<Domain.entity.PreferenciaDeColuna> ListaPreferenciasDeColunas(string sessionId, string nomeDaTela);

        /// <summary>
        /// Returns the saved preference list. The caller receives separate deserialized objects
        /// rather than seeing its own list updated.
        /// </summary>
        [OperationContract]
        List<Domain.entity.PreferenciaDeColuna> SalvaPreferenciasDeColunas(string sessionId, List<Domain.entity.PreferenciaDeColuna> preferencias);

        [OperationContract]
        IdentificadorDTO SalvaModeloDeEmail(string sessionId, ModeloDeEmailDTO modeloDTO);

        [OperationContract]
        List<ModeloDeDocumentoDTO> ListaModelosDeDocumentos(string sessionId);

        [OperationContract]
        ModeloDeDocumentoDTO ConsultaModeloDeDocumento(string sessionId, int idModelo);

        /// <summary>
        /// Looks a template up by the pair of document type and name, as an alternative to its
        /// numeric id.
        /// </summary>
        [OperationContract]
        ModeloDeDocumentoDTO ConsultaModeloDeDocumentoPorNome(string sessionId, string tipoDeDocumento, string nome);

        [OperationContract]
        ModeloDeDocumentoDTO SalvaModeloDeDocumento(string sessionId, ModeloDeDocumentoDTO modelo);

        [OperationContract]
        void ExcluiModeloDeDocumento(string sessionId, int idModelo);

        [OperationContract]
        List<CacheInfoDTO> ListaCacheInfos(string sessionId, IEnumerable<string> cacheNames);

        [OperationContract]
        List<AnotacaoDTO> ListaAnotacoesVinculadas(string sessionId, int idVinculo, int idObjeto);

        /// <summary>
        /// Differs from ListaAnotacoesVinculadas by the extra screen-name argument, and returns
        /// logs together with annotations in one AnotacaoDTO list.
        /// </summary>
        [OperationContract]
        List<AnotacaoDTO> ListaLogsEAnotacoesVinculadas(string sessionId, string nomeDaTela, int idVinculo, int idObjeto);

        [OperationContract]
        AnotacaoDTO ConsultaAnotacao(string sessionId, int idAnotacao);

        [OperationContract]
        IdentificadorDTO SalvaAnotacao(string sessionId, AnotacaoDTO anotacaoDTO);

        [OperationContract]
        void ExcluiAnotacao(string sessionId, int idAnotacao);

        /// <summary>
        /// Recipients come as a single string. Its separator format is not fixed by this contract.
        /// </summary>
        [OperationContract]
        void EnviaAnotacaoPorEmail(string sessionId, int idAnotacao, int idContaDeEmail, string destinatarios);

        /// <summary>
        /// Equivalences are read per domain string. SalvaEquivalencias accepts the same
        /// EquivalenciasDTO type back.
        /// </summary>
        [OperationContract]
        EquivalenciasDTO ListaEquivalencias(string sessionId, string dominio);

        [OperationContract]
        void SalvaEquivalencias(string sessionId, EquivalenciasDTO equivalencias);
    }
}
