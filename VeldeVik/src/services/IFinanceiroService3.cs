/*
 * Declares a WCF service contract for financial operations. The interface holds no logic, so all
 * behaviour lives in the class that implements it. Every operation takes a session identifier
 * string as its first parameter. Other parameters and results cross the wire as serialized DTO,
 * proxy or entity types from the referenced namespaces. WCF takes operation names from method
 * names and the contract name from the interface name. Renaming a method or changing a parameter
 * type therefore changes the published contract, and existing clients break until their proxies
 * are regenerated.
 */
using System.Collections.Generic;
using Domain.entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// No Name or Namespace is set here, so WCF publishes the contract under the interface name in
    /// its default namespace, and clients bound to it depend on that name staying unchanged.
    /// </summary>
    [ServiceContract]
    public interface IFinanceiroService3
    {
        /// <summary>
        /// Operations use WCF's default request-reply pattern. Even the void members below make the
        /// client wait for a reply, and faults raised by the service reach the caller. This one
        /// narrows its result by a company name string and a DateTime range.
        /// </summary>
        [OperationContract]
        List<PagamentoAFornecedorDTO> MontaRelatorioDePagamentosAFornecedores(string sessionId, string nomeEmpresa, DateTime dataInicial, DateTime dataFinal);

        /// <summary>
        /// Takes only the session, so the filter it returns is built from server-side data. The
        /// same FiltroFluxoDeCaixaDTO type is what SalvaFiltroDoFluxoDeCaixa and
        /// MontaFluxoDeCaixaLayout2 accept.
        /// </summary>
        [OperationContract]
        FiltroFluxoDeCaixaDTO MontaFiltroFluxoDeCaixa(string sessionId);

        /// <summary>
        /// The projected variant uses its own filter type, FiltroDoFluxoDeCaixaProjetadoDTO, which
        /// is also what SalvaFiltroDoFluxoDeCaixaProjetado takes. A FiltroFluxoDeCaixaDTO cannot be
        /// passed to these operations.
        /// </summary>
        [OperationContract]
        FluxoDeCaixaDTO MontaFluxoDeCaixaProjetado(string sessionId, FiltroDoFluxoDeCaixaProjetadoDTO filtro);

        /// <summary>
        /// Returns a domain entity type rather than a DTO, so the entity's serializable members are
        /// part of the wire contract; the projected listing below returns proxy objects instead.
        /// </summary>
        [OperationContract]
        List<FiltroDeFluxoDeCaixaEntity> ListaFiltrosDeFluxoDeCaixa(string sessionId);

        [OperationContract]
        List<FiltroDeFluxoDeCaixaProxy> ListaFiltrosDoFluxoDeCaixaProjetado(string sessionId);

        /// <summary>
        /// The lookup key is a name string, while ExcluiFiltroDeFluxoDeCaixa takes an integer id.
        /// </summary>
        [OperationContract]
        FiltroDeFluxoDeCaixaEntity ConsultaFiltroDeFluxoDeCaixa(string sessionId, string nome);

        [OperationContract]
        void SalvaFiltroDoFluxoDeCaixa(string sessionId, FiltroFluxoDeCaixaDTO filtro);

        [OperationContract]
        void SalvaFiltroDoFluxoDeCaixaProjetado(string sessionId, FiltroDoFluxoDeCaixaProjetadoDTO filtro);

        [OperationContract]
        void ExcluiFiltroDeFluxoDeCaixa(string sessionId, int idFiltro);

        [OperationContract]
        FluxoDeCaixaLayout2DTO MontaFluxoDeCaixaLayout2(string sessionId, FiltroFluxoDeCaixaDTO filtro);

        [OperationContract]
        FluxoDeCaixaRealizadoDTO ConsultaFluxoDeCaixaRealizado(string sessionId, FiltroDoFluxoDeCaixaRealizadoDTO filtro);

        /// <summary>
        /// The receivables listings below take filter DTOs, but this one is narrowed only by two
        /// positional booleans. Swapping them at a call site still compiles yet sends a different
        /// request.
        /// </summary>
        [OperationContract]
        ContasAPagarPorFornecedorDTO ListaContasAPagarPorFornecedor(string sessionId, bool previsao, bool titulo);

        [OperationContract]
        ContasAReceberPorClienteDTO ListaContasAReceberPorCliente(string sessionId, FiltroDeContasAReceberPorClienteDTO filtro);

        [OperationContract]
        ContasAReceberPorDepartamentoDTO ListaContasAReceberPorDepartamento(string sessionId, FiltroDeContasAReceberPorDepartamentoDTO filtro);

        [OperationContract]
        decimal ConsultaSaldoDeAdiantamentosDeCliente(string sessionId, int idEmpresa, int idCliente);

        /// <summary>
        /// Sends a whole list of bank entries with one account id and gets a list back, so many
        /// entries are handled in one round trip instead of one call each.
        /// </summary>
        [OperationContract]
        List<MovimentacaoFinanceiraDTO> ListaMovimentacoesFinanceirasCorrespondentes(string sessionId, int idContaCorrente, List<LancamentoBancarioDTO> lancamentosBancarios);

        /// <summary>
        /// Status and bank document number travel as free strings, so the contract itself does not
        /// restrict which status values are sent.
        /// </summary>
        [OperationContract]
        void AlteraSituacaoDeMovimentacaoFinanceira(string sessionId, int idMovimentacao, string situacao, string numeroDoDocumentoBancario);

        /// <summary>
        /// Save operations returning IdentificadorDTO hand back only an identifier.
        /// SalvaFolhaDePagamento and SalvaFaixaDePrazoDePagamento return the full DTO, and others
        /// such as SalvaFixacaoDeCambio return nothing.
        /// </summary>
        [OperationContract]
        IdentificadorDTO SalvaMovimentacaoFinanceira(string sessionId, MovimentacaoFinanceiraDTO movimentacaoDTO);

        [OperationContract]
        MovimentacaoFinanceiraDTO ConsultaMovimentacaoFinanceira(string sessionId, int idMovimentacao);

        [OperationContract]
        void VinculaConciliacaoFinanceira(string sessionId, int idMovimentacao, int idConciliacao);

        /// <summary>
        /// Both this operation and the update below take the same
        /// ImplantacaoDeSaldoEmContaCorrenteDTO, so only the choice of operation, not the payload
        /// type, tells them apart.
        /// </summary>
        [OperationContract]
        void ImplantaSaldoEmContaCorrente(string sessionId, ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo);

        [OperationContract]
        void AtualizaImplantacaoDeSaldoEmContaCorrente(string sessionId, ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo);

        [OperationContract]
        FolhaDePagamentoDTO ConsultaFolhaDePagamento(string sessionId, int id);

        [OperationContract]
        FolhaDePagamentoDTO SalvaFolhaDePagamento(string sessionId, FolhaDePagamentoDTO folhaDTO);

        /// <summary>
        /// Batch operations take IEnumerable parameters. A lazily evaluated client-side sequence is
        /// enumerated while the request message is serialized.
        /// </summary>
        [OperationContract]
        void IncluiFolhasDePagamento(string sessionId, IEnumerable<FolhaDePagamentoDTO> folhasDTO);

        [OperationContract]
        void ExcluiFolhasDePagamento(string sessionId, IEnumerable<int> idsFolhas);

        [OperationContract]
        List<ParametroDeFolhaDePagamentoDTO> ListaParametrosDeFolhaDePagamento(string sessionId);

        [OperationContract]
        ParametroDeFolhaDePagamentoDTO ConsultaParametroDeFolhaDePagamento(string sessionId, int id);

        [OperationContract]
        IdentificadorDTO SalvaParametroDeFolhaDePagamento(string sessionId, ParametroDeFolhaDePagamentoDTO parametroDTO);

        [OperationContract]
        void ExcluiParametroDeFolhaDePagamento(string sessionId, int id);

        [OperationContract]
        void RegistraEnvioDeBoletosBancarios(string sessionId, List<int> idsContasAReceber);

        [OperationContract]
        List<MoedaDTO> ListaMoedas(string sessionId);

        /// <summary>
        /// Values are requested for one currency id within one month, given as separate ano and mes
        /// integers (for example mes 4 for the fourth month). ConsultaValorDeMoeda instead targets
        /// an exact DateTime.
        /// </summary>
        [OperationContract]
        List<ValorDeMoedaDTO> ListaValoresDeMoeda(string sessionId, int idMoeda, int ano, int mes);

        [OperationContract]
        ValorDeMoedaDTO ConsultaValorDeMoeda(string sessionId, int idMoeda, DateTime data);

        [OperationContract]
        IdentificadorDTO SalvaMoeda(string sessionId, MoedaDTO moedaDTO);

        [OperationContract]
        void ExcluiMoeda(string sessionId, int id);

        [OperationContract]
        IdentificadorDTO SalvaValorDeMoeda(string sessionId, ValorDeMoedaDTO valorDeMoedaDTO);

        [OperationContract]
        void ExcluiValorDeMoeda(string sessionId, int id);

        /// <summary>
        /// Documents are identified by a tipoDeDocumento string plus integer ids. The same
        /// string-plus-ids shape recurs in ListaDocumentosEmMoedaEstrangeira and
        /// CancelaFixacaoDeCambio.
        /// </summary>
        [OperationContract]
        DocumentoEmMoedaEstrangeiraDTO ConsultaDocumentoEmMoedaEstrangeiraPorTipo(string sessionId, string tipoDeDocumento, int idDocumento);

        [OperationContract]
        List<DocumentoEmMoedaEstrangeiraDTO> ListaDocumentosEmMoedaEstrangeira(string sessionId, string tipoDeDocumento, List<int> idsDocumentos);

        [OperationContract]
        void SalvaFixacaoDeCambio(string sessionId, FixacaoDeCambioDTO fixacao);

        [OperationContract]
        void CancelaFixacaoDeCambio(string sessionId, string tipoDeDocumento, List<int> idsDocumentos);

        /// <summary>
        /// Receipts are looked up by an origem string and its idOrigem, not by their own id, while
        /// ExcluiRecibo takes the receipt's own id.
        /// </summary>
        [OperationContract]
        ReciboDTO ConsultaRecibo(string sessionId, string origem, int idOrigem);

        [OperationContract]
        IdentificadorDTO SalvaRecibo(string sessionId, ReciboDTO recibo);

        [OperationContract]
        void ExcluiRecibo(string sessionId, int idRecibo);

        /// <summary>
        /// The three Gera operations share one shape: a source record id and an
        /// idModeloDeDocumento, each returning a ReciboDTO.
        /// </summary>
        [OperationContract]
        ReciboDTO GeraReciboDeMovimentacaoFinanceira(string sessionId, int idMovimentacaoFinanceira, int idModeloDeDocumento);

        [OperationContract]
        ReciboDTO GeraReciboDeContaAPagar(string sessionId, int idContaAPagar, int idModeloDeDocumento);

        [OperationContract]
        ReciboDTO GeraReciboDeContaAReceber(string sessionId, int idContaAReceber, int idModeloDeDocumento);

        [OperationContract]
        List<FaixaDePrazoDePagamentoDTO> ListaFaixasDePrazosDePagamento(string sessionId);

        [OperationContract]
        FaixaDePrazoDePagamentoDTO ConsultaFaixaDePrazoDePagamento(string sessionId, int idFaixa);

        [OperationContract]
        FaixaDePrazoDePagamentoDTO SalvaFaixaDePrazoDePagamento(string sessionId, FaixaDePrazoDePagamentoDTO faixaDTO);

        [OperationContract]
        void ExcluiFaixaDePrazoDePagamento(string sessionId, int idFaixa);

        [OperationContract]
        List<ContaAPagarComOrigensDTO> ListaContasAPagarComOrigens(string sessionId);

        [OperationContract]
        ContasAReceberPorOrigemDTO ListaContasAReceberPorOrigem(string sessionId, FiltroDeContasAReceberPorOrigemDTO filtro);

        [OperationContract]
        SubstituicaoDeBaixasDTO ConsultaSubstituicaoDeBaixas(string sessionId, int idFornecedor);

        /// <summary>
        /// Sequences of the nested SubstituicaoDeBaixasDTO.Baixa type to exclude and to include
        /// arrive together, so both sides of the change reach the service in one message.
        /// </summary>
        [OperationContract]
        void SalvaSubstituicaoDeBaixas(string sessionId, IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAExcluir, IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAIncluir);

        [OperationContract]
        List<CategoriaDeClienteFornecedorDTO> ListaCategoriasDeClientesFornecedores(string sessionId);

        [OperationContract]
        CategoriaDeClienteFornecedorDTO ConsultaCategoriaDeClienteFornecedor(string sessionId, int idCategoria);

        [OperationContract]
        IdentificadorDTO SalvaCategoriaDeClienteFornecedor(string sessionId, CategoriaDeClienteFornecedorDTO categoria);

        [OperationContract]
        void ExcluiCategoriaDeClienteFornecedor(string sessionId, int idCategoria);

        [OperationContract]
        ArvoreDeAutorizacoesDePagamentoDTO CarregaArvoreDeAutorizacoesDePagamento(string sessionId);

        [OperationContract]
        AutorizacaoDePagamentoDTO ConsultaAutorizacaoDePagamento(string sessionId, int idAutorizacao);

        [OperationContract]
        IdentificadorDTO SalvaAutorizacaoDePagamento(string sessionId, AutorizacaoDePagamentoDTO autorizacaoDTO);

        /// <summary>
        /// Exclusion, authorization and de-authorization each take a List of ids, so one call acts
        /// on many payment authorizations.
        /// </summary>
        [OperationContract]
        void ExcluiAutorizacoesDePagamento(string sessionId, List<int> idsAutorizacoes);

        [OperationContract]
        void AutorizaPagamentos(string sessionId, List<int> idsAutorizacoes);

        [OperationContract]
        void DesautorizaPagamentos(string sessionId, List<int> idsAutorizacoes);

        [OperationContract]
        ProjecaoDeSaldoEmContaCorrenteDTO ConsultaProjecaoDeSaldoEmContaCorrente(string sessionId, DateTime dataDeReferencia, int idContaCorrente);

        [OperationContract]
        ContratosDeMutuoContainerDTO ListaContratosDeMutuo(string sessionId);

        [OperationContract]
        IdentificadorDTO SalvaContratoDeMutuo(string sessionId, ContratoDeMutuoDTO contrato);

        [OperationContract]
        void ExcluiContratoDeMutuo(string sessionId, int idContrato);

        [OperationContract]
        ContasAPagarVinculadasAContasAReceberDTO EmiteRelatorioDeContasAPagarVinculadasAContasAReceber(string sessionId, FiltroDeContasAPagarVinculadasAContasAReceberDTO filtro);

        [OperationContract]
        List<ContratoDeFinanciamentoProxy> ListaContratosDeFinanciamentoDaEmpresaEFornecedor(string sessionId, int idEmpresa, int idFornecedor);

        /// <summary>
        /// Builds the contract from a proxy object and links the payables in the same call.
        /// VinculaContasAPagarAContratoDeFinanciamento below links them to an existing contract by
        /// id instead.
        /// </summary>
        [OperationContract]
        void CriaContratoDeFinanciamentoEVinculaContasAPagar(string sessionId, ContratoDeFinanciamentoProxy contratoProxy, List<int> idsContasAPagar);

        [OperationContract]
        void VinculaContasAPagarAContratoDeFinanciamento(string sessionId, List<int> idsContasAPagar, int idContrato);

        [OperationContract]
        void DesvinculaContasAPagarDeContratoDeFinanciamento(string sessionId, List<int> idsContasAPagar, int idContrato);

        /// <summary>
        /// Cheque number bounds are plain ints, while the issue-date bounds are nullable DateTime
        /// values, so null may be sent for either date.
        /// </summary>
        [OperationContract]
        ChequesDTO ListaCheques(string sessionId, int idContaCorrente, int numeroInicial, int numeroFinal, DateTime? dataDeEmissaoInicial, DateTime? dataDeEmissaoFinal);

        [OperationContract]
        void CriaSequenciaDeCheques(string sessionId, SequenciaDeChequesDTO sequenciaDTO);

        [OperationContract]
        IntervaloDeInteirosDTO ConsultaNumerosDosChequesNaoEmitidos(string sessionId, int idContaCorrente);

        [OperationContract]
        void EmiteCheques(string sessionId, EmissaoDeChequesDTO emissaoDeCheques);

        [OperationContract]
        IdentificadorDTO AlteraSituacaoDeCheque(string sessionId, AlteracaoDeSituacaoDeChequeDTO alteracaoDeSituacao);

        [OperationContract]
        List<ChequeAEmitirDTO> ListaChequesAEmitir(string sessionId, int idContaCorrente);

        [OperationContract]
        ChequeAEmitirDTO ConsultaChequeAEmitir(string sessionId, int idChequeAEmitir);

        [OperationContract]
        IdentificadorDTO SalvaChequeAEmitir(string sessionId, ChequeAEmitirDTO chequeAEmitirDTO);

        [OperationContract]
        void CriaChequesAEmitir(string sessionId, IEnumerable<ChequeAEmitirDTO> chequesAEmitirDTO);

        [OperationContract]
        void ExcluiChequesAEmitir(string sessionId, IEnumerable<int> idsChequesAEmitir);

        /// <summary>
        /// The preferences travel as their own DTO alongside the filter DTO rather than inside it.
        /// </summary>
        [OperationContract]
        GeracaoDeCaixaDTO ConsultaGeracaoDeCaixa(string sessionId, FiltroDaGeracaoDeCaixaDTO filtro, PreferenciasDaGeracaoDeCaixaDTO preferencias);
    }
}
