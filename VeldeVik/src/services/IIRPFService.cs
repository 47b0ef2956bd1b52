/*
 * Declares a WCF service contract for IRPF accounting: accounts, lancamentos, reports, initial
 * balances, exports, year-end closings, contabilistas and LCDPR. Every operation takes the session
 * identifier first. Reports take a filter DTO specific to each report and return a matching DTO.
 * Several operations are keyed by idEmpresa, often with ano, rather than by a record id.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    [ServiceContract]
    public interface IIRPFService
    {
        /// <summary>
        /// Returns a byte array rather than a DTO. The data-contract serializer sends it as base64,
        /// and the contract does not describe what the bytes contain.
        /// </summary>
        [OperationContract]
        byte[] AlteraSituacaoDeContaIRPF(string sessionId, int idContaContabil, Boolean isAtiva);

        [OperationContract]
        ContaIRPFDTO SalvaContaIRPF(string sessionId, ContaIRPFDTO contaDTO);

        [OperationContract]
        void ExcluiContaIRPF(string sessionId, int idConta);

        [OperationContract]
        List<ContaIRPFDTO> ListaContasIRPF(string sessionId);

        /// <summary>
        /// The lookup key is codigoReduzido, an integer distinct from the idConta taken by
        /// ExcluiContaIRPF.
        /// </summary>
        [OperationContract]
        ContaIRPFDTO ConsultaContaPeloCodigoReduzido(string sessionId, int codigoReduzido);

        /// <summary>
        /// Takes nothing but the session, so whatever it imports comes from server-side data.
        /// </summary>
        [OperationContract]
        void ImportaPlanoDeContasGerencial(string sessionId);

        [OperationContract]
        LancamentoIRPFDTO ConsultaLancamento(string sessionId, int idLancamento);

        [OperationContract]
        LancamentoIRPFDTO SalvaLancamento(string sessionId, LancamentoIRPFDTO lancamentoDTO);

        [OperationContract]
        void ExcluiLancamento(string sessionId, int idLancamento);

        [OperationContract]
        DemonstrativoDeResultadoIRPFDTO GeraDemonstrativoDeResultadoParaIRPF(string sessionId, FiltroDoDemonstrativoDeResultadoIRPFDTO filtro);

        [OperationContract]
        RazaoIRPFDTO ConsultaRazaoParaIRPF(string sessionId, FiltroDoRazaoIRPFDTO filtro);

        [OperationContract]
        LivroRazaoIRPFDTO ConsultaLivroRazaoParaIRPF(string sessionId, FiltroDoLivroRazaoIRPFDTO filtro);

        [OperationContract]
        LivroDiarioIRPFDTO ConsultaLivroDiarioParaIRPF(string sessionId, FiltroDoLivroDiarioIRPFDTO filtro);

        [OperationContract]
        SaldosIniciaisIRPFContainerDTO ListaSaldosIniciaisIRPF(string sessionId, int idEmpresa);

        [OperationContract]
        void SalvaSaldosIniciaisIRPF(string sessionId, SaldosIniciaisIRPFContainerDTO container);

        /// <summary>
        /// Takes only a start DateTime and no end bound or company id.
        /// </summary>
        [OperationContract]
        void GeraLancamentosRetroativos(string sessionId, DateTime dataInicial);

        /// <summary>
        /// Account ids arrive as a sequence and both dates are nullable, so a caller can send null
        /// for either bound.
        /// </summary>
        [OperationContract]
        ConciliacaoFinanceiroIRPFDTO ConsultaConciliacaoFinanceiroIRPF(string sessionId, IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal);

        [OperationContract]
        ExportacoesIRPFDTO ListaExportacoesIRPF(string sessionId, int idEmpresa);

        /// <summary>
        /// Receives and returns ExportacaoIRPFDTO, so the caller gets the object back from the
        /// service. ExportaLancamentosEFD below follows the same pattern with ExportacaoEFDDTO.
        /// </summary>
        [OperationContract]
        ExportacaoIRPFDTO ExportaLancamentos(string sessionId, ExportacaoIRPFDTO exportacao);

        [OperationContract]
        ExportacaoIRPFDTO ConsultaUltimaExportacao(string sessionId, int idEmpresa);

        [OperationContract]
        ExportacaoIRPFDTO SalvaExportacaoIRPF(string sessionId, ExportacaoIRPFDTO exportacao);

        [OperationContract]
        void ExcluiExportacoesIRPF(string sessionId, List<int> idsExportacoes);

        [OperationContract]
        List<EncerramentoDeExercicioIRPFDTO> ListaEncerramentosDeExercicio(string sessionId, int ano);

        /// <summary>
        /// Both closing lookups are keyed by ano and idEmpresa, the same pair
        /// ReverteEncerramentoDeExercicio takes, not by a lancamento id.
        /// </summary>
        [OperationContract]
        LancamentoIRPFDTO ConsultaLancamentoParaEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa);

        [OperationContract]
        LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa);

        [OperationContract]
        void ReverteEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa);

        [OperationContract]
        ExportacoesEFDDTO ListaExportacoesEFD(string sessionId, int idEmpresa);

        [OperationContract]
        ExportacaoEFDDTO ExportaLancamentosEFD(string sessionId, ExportacaoEFDDTO exportacao);

        [OperationContract]
        ExportacaoEFDDTO SalvaExportacaoEFD(string sessionId, ExportacaoEFDDTO exportacao);

        [OperationContract]
        void ExcluiExportacoesEFD(string sessionId, List<int> idsExportacoes);

        [OperationContract]
        List<ContabilistaDTO> ListaContabilistas(string sessionId);

        [OperationContract]
        ContabilistaDTO ConsultaContabilista(string sessionId, int idContabilista);

        [OperationContract]
        IdentificadorDTO SalvaContabilista(string sessionId, ContabilistaDTO contabilistaDTO);

        [OperationContract]
        void ExcluiContabilista(string sessionId, int idContabilista);

        [OperationContract]
        LCDPRDTO ConsultaLCDPR(string sessionId, FiltroDoLCDPRDTO filtro);

        /// <summary>
        /// Both LCDPR batch operations take a sequence of lancamento ids and apply a single value
        /// to all of them: one idClienteFornecedor here, one codigoDoTipoDeDocumento below.
        /// </summary>
        [OperationContract]
        void VinculaLancamentosDoLCDPRaClienteFornecedor(string sessionId, IEnumerable<int> idsLancamentos, int idClienteFornecedor);

        [OperationContract]
        void AtribuiTipoDeDocumentoALancamentosDoLCDPR(string sessionId, IEnumerable<int> idsLancamentos, int codigoDoTipoDeDocumento);
    }
}
