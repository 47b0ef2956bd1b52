/*
 * Declares a WCF service contract for querying, listing, saving and deleting financial records:
 * banks, customers and suppliers, current accounts, financial events, transfers between accounts,
 * payables, and classes of payables and receivables. Every operation takes a session identifier
 * string as its first argument, so the caller names its session on each call instead of relying on
 * state kept by the contract. Some operations exchange domain entities directly and others
 * exchange DTOs or proxies, so both kinds must be serializable by WCF. The contract itself imposes
 * no order on its calls.
 */
using System;
using System.Collections.Generic;
using Domain.dto;
using Domain.entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// WCF takes each operation's name from its method name unless a Name is set, so renaming a
    /// method here changes the wire contract seen by existing clients.
    /// </summary>
    [ServiceContract]
    public interface IFinanceiroService
    {
        [OperationContract]
        Banco ConsultaBanco(string sessionId, int id);

        [OperationContract]
        IEnumerable<Banco> ListaBancos(string sessionId);

        /// <summary>
        /// The entity is serialized into the request, so the server works on its own copy; a caller
        /// that needs values set during saving must use the returned Banco, not the instance it
        /// passed.
        /// </summary>
        [OperationContract]
        Banco SalvaBanco(string sessionId, Banco banco);

        /// <summary>
        /// Bank deletion receives the whole entity and reports the outcome as a Boolean. The next
        /// operation deletes by id and returns nothing, so its failures can only reach the caller
        /// as faults.
        /// </summary>
        [OperationContract]
        Boolean ExcluiBanco(string sessionId, Banco banco);

        [OperationContract]
        void ExcluiClienteFornecedor(string sessionId, int idClienteFornecedor);

        [OperationContract]
        List<ClienteFornecedorProxy> ListaClientesComVendasAFaturar(string sessionId, int idAnoAgricola);

        [OperationContract]
        void AtualizaEmailsDeClientesFornecedores(string sessionId, List<AtualizacaoDeEmailDTO> atualizacoes);

        [OperationContract]
        List<ClienteFornecedorDTO> ListaClientesFornecedores(string sessionId);

        [OperationContract]
        List<ClienteFornecedorDTO> ListaCedentesDeFinanciamentos(string sessionId);

        /// <summary>
        /// An IEnumerable&lt;int&gt; parameter is sent as a serialized collection, so a lazily
        /// built sequence is enumerated on the client when the message is written.
        /// </summary>
        [OperationContract]
        void AtualizaVinculosDeClientesComModeloDeNFDeServicos(string sessionId, int idModelo, IEnumerable<int> idsClientesVinculados);

        [OperationContract]
        ContaCorrenteDTO ConsultaContaCorrente(string sessionId, int idConta);

        [OperationContract]
        Boolean ExcluiContaCorrente(string sessionId, int idConta);

        /// <summary>
        /// Unlike SalvaBanco, this save returns only an IdentificadorDTO, not the saved DTO.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaContaCorrente(string sessionId, ContaCorrenteDTO contaDTO);

        [OperationContract]
        List<ContaCorrenteDTO> ListaContasCorrentes(string sessionId);

        /// <summary>
        /// The user id is passed explicitly here, separate from the session identifier.
        /// </summary>
        [OperationContract]
        List<ContaCorrenteDTO> ListaContasCorrentesPermitidas(string sessionId, Int32 idUsuario);

        [OperationContract]
        List<ContaCorrenteDTO> ListaContasCorrentesBancariasAtivas(string sessionId);

        [OperationContract]
        List<ContaCorrenteDTO> ListaContasCorrentesComContratoDeCobranca(string sessionId, int idEmpresa);

        [OperationContract]
        List<ContaCorrenteDTO> ListaContasCorrentesParaDeposito(string sessionId, int idEmpresa);

        [OperationContract]
        string ConsultaLicencaCobranca(string sessionId, int idContaCorrente);

        [OperationContract]
        EventoFinanceiro ConsultaEventoFinanceiro(string sessionId, int id);

        [OperationContract]
        IEnumerable<EventoFinanceiro> ListaEventosFinanceiros(string sessionId);

        [OperationContract]
        Boolean ExcluiEventoFinanceiro(string sessionId, EventoFinanceiro evento);

        [OperationContract]
        EventoFinanceiro SalvaEventoFinanceiro(string sessionId, EventoFinanceiro evento);

        [OperationContract]
        TransferenciaEntreContasDTO ConsultaTransferenciaEntreContas(string sessionId, int idTransferencia);

        /// <summary>
        /// A single transfer DTO yields a list of identifiers rather than one.
        /// </summary>
        [OperationContract]
        List<IdentificadorDTO> SalvaTransferenciaEntreContas(string sessionId, TransferenciaEntreContasDTO transferenciaDTO);

        [OperationContract]
        void ExcluiTransferenciaEntreContas(string sessionId, int idTransferencia);

        [OperationContract]
        void MoveMovimentacaoFinanceiraParaOutraContaCorrrente(string sessionId, IEnumerable<int> idsMovimentacoes, int idContaCorrente);

        [OperationContract]
        void ExcluiConciliacaoDeSaldo(string sessionId, int idConciliacao);

        [OperationContract]
        List<ContaAPagar> ListaContasAPagarIdentificadas(string sessionId, IEnumerable<int> idsContasAPagar);

        [OperationContract]
        ContaAPagar SalvaContaAPagar(string sessionId, ContaAPagar contaAPagar);

        /// <summary>
        /// Takes a template payable plus a list of installments and a flag, and returns a list of
        /// payables rather than a single one.
        /// </summary>
        [OperationContract]
        List<ContaAPagar> SalvaContaAPagarParcelada(string sessionId, ContaAPagar contaAPagar, List<ParcelaDTO> parcelas, bool isDesdobramento);

        [OperationContract]
        ContaAPagar ConsultaContaAPagar(string sessionId, Int32 id);

        [OperationContract]
        List<ContaAPagar> ListaContasAPagarAIntegrar(string sessionId, Int32 idFornecedor);

        [OperationContract]
        ContasAPagarParaIntegracaoDTO ListaContasAPagarComSaldoAIntegrar(string sessionId, int idEmpresa, int idFornecedor);

        /// <summary>
        /// The bulk form takes many ids and one date. The single-id form further down needs a
        /// different name because WCF does not allow overloaded operation names within one
        /// contract.
        /// </summary>
        [OperationContract]
        void AlteraDataDoFluxoDeCaixaDeContasAPagar(string sessionId, IEnumerable<int> idsContasAPagar, DateTime dataDoFluxoDeCaixa);

        [OperationContract]
        IEnumerable<ContaAPagar> ListaContasAPagarDeOrdemDeCompra(string sessionId, int idOrdem);

        /// <summary>
        /// Receives the consolidated payable together with the ids of the payables it is built
        /// from, and returns only an identifier.
        /// </summary>
        [OperationContract]
        IdentificadorDTO ConsolidaContasAPagar(string sessionId, ContaAPagar contaConsolidada, List<int> idsContasDeOrigem);

        [OperationContract]
        IEnumerable<ContaAPagar> ListaContasPagasDaMovimentacao(string sessionId, Int32 idMovimentacao);

        [OperationContract]
        void AlteraDataDeFluxoDeCaixaContaAPagar(string sessionId, int idContaAPagar, DateTime dataFluxoDeCaixa);

        [OperationContract]
        List<PrevisaoDeContaAPagarProxy> ListaPrevisoesDeFornecedor(string sessionId, int idFornecedor);

        [OperationContract]
        void SalvaCodigoDeBarrasDeContaAPagar(string sessionId, int idContaAPagar, string codigoDeBarras);

        [OperationContract]
        void AjustaProvisaoDeJurosDeContaAPagar(string sessionId, int idContaAPagar, decimal valorDoAjuste, ClassificacaoContabilDTO classificacaoDoDebito);

        /// <summary>
        /// Both maps are keyed by int with string values, so any key can appear at most once in
        /// each map.
        /// </summary>
        [OperationContract]
        void SalvaTagsDeContasAPagar(string sessionId, Dictionary<int, string> tags1, Dictionary<int, string> tags2);

        [OperationContract]
        List<PrazoDePagamentoDTO> CalculaPrazoDePagamento(string sessionId, decimal valorAPagar, List<int> idsNotasFiscais);

        [OperationContract]
        HistoricoLCDPRDTO ConsultaHistoricoLCDPRDeContaAPagar(string sessionId, int idContaAPagar);

        [OperationContract]
        void SalvaHistoricoLCDPRDeContaAPagar(string sessionId, HistoricoLCDPRDTO historicoDTO);

        [OperationContract]
        ClassesDeContasAPagarDTO CarregaFormularioDeClassesDeContasAPagar(string sessionId);

        /// <summary>
        /// Class operations use the nested ClasseDTO type of the form DTO. The form DTO for
        /// payables and the one for receivables each define their own nested type.
        /// </summary>
        [OperationContract]
        bool ExcluiClassesDeContasAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO);

        [OperationContract]
        bool UnicoNomeDeClasseDeContaAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO);

        [OperationContract]
        ClassesDeContasAPagarDTO.ClasseDTO SalvaClasseDeContaAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO);

        [OperationContract]
        ClassesDeContasAReceberDTO CarregaFormularioDeClassesDeContasAReceber(string sessionId);

        [OperationContract]
        bool ExcluiClassesDeContasAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO);

        [OperationContract]
        bool UnicoNomeDeClasseDeContaAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO);

        [OperationContract]
        ClassesDeContasAReceberDTO.ClasseDTO SalvaClasseDeContaAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO);

        [OperationContract]
        bool IsPagamentoConsolidado(string sessionId, int idMovimentacaoFinanceira);

        /// <summary>
        /// The bank return file travels inside the request as a string array, not as a path, so its
        /// size counts against the binding's message size quotas.
        /// </summary>
        [OperationContract]
        PagamentoDeTitulosDTO GeraPagamentoDeTitulosUsandoArquivoDeRetornoBancario(string sessionId, string[] arquivo);

        [OperationContract]
        void CancelaAutorizacaoDePagamentoDeServicos(string sessionId, int idAutorizacao);
    }
}
