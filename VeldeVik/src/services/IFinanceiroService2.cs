/*
 * Declares a second WCF service contract covering receivables, receipt of titles and its
 * cancellation, collection occurrences, a combined payables and receivables report, payables by
 * due date, a customer and supplier ledger, advance accounts, and advances to suppliers. As in the
 * first contract, every operation begins with a session identifier string. Several receivable
 * lookups identify records by a string origin paired with an integer origin id. Reports and
 * listings are driven by filter or period DTOs that the caller builds or first fetches.
 */
using DataTransfer.DTO;
using Domain.dto;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VeldeVik.services
{
    /// <summary>
    /// As a separate contract, its operation names only have to be unique within this interface; a
    /// class that implements both interfaces still needs distinct C# method signatures.
    /// </summary>
    [ServiceContract]
    public interface IFinanceiroService2
    {
        /// <summary>
        /// The string origin and the integer idOrigem together identify the source record, the same
        /// pair used by ListaContasAReceberDaOrigem.
        /// </summary>
        [OperationContract]
        ContasAReceberDeOrigemIdentificadaDTO ConsultaContasAReceberDeOrigemIdentificada(string sessionId, string origem, int idOrigem);

        [OperationContract]
        List<ContaAReceber> ListaContasAReceberIdentificadas(string sessionId, IEnumerable<int> idsContasAReceber);

        [OperationContract]
        List<ContaAReceber> ListaContasAReceberEmAberto(string sessionId, int idEmpresa);

        [OperationContract]
        List<ContaAReceber> ListaContasAReceberDeFaturas(string sessionId, List<int> idsFaturas);

        [OperationContract]
        List<ContaAReceber> ListaContasAReceberDaOrigem(string sessionId, string origem, int idOrigem);

        [OperationContract]
        ContaAReceber SalvaContaAReceber(string sessionId, ContaAReceber contaAReceber);

        [OperationContract]
        List<ContaAReceber> SalvaContaAReceberParcelada(string sessionId, ContaAReceber contaAReceber, List<ParcelaDTO> parcelas, bool isDesdobramento);

        /// <summary>
        /// The frequency is given as a string, while the number of recurrences and the starting
        /// installment are integers.
        /// </summary>
        [OperationContract]
        List<ContaAReceber> SalvaContaAReceberRecorrente(string sessionId, ContaAReceber contaAReceber, string frequencia, int recorrencia, int parcelaInicial);

        [OperationContract]
        void ExcluiContaAReceber(string sessionId, int idContaAReceber);

        [OperationContract]
        ContaAReceber ConsultaContaAReceber(string sessionId, int id);

        [OperationContract]
        IEnumerable<ContaAReceber> ListaContasRecebidasDaMovimentacao(string sessionId, int idMovimentacao);

        /// <summary>
        /// Takes the form DTO and returns a form DTO, so the caller gets the form back from the
        /// server after saving.
        /// </summary>
        [OperationContract]
        RecebimentoDeTitulosDTO SalvaRecebimentoDeTitulo(string sessionId, RecebimentoDeTitulosDTO formulario);

        /// <summary>
        /// Cancellation receives the receipt entity and returns a list of receivables.
        /// </summary>
        [OperationContract]
        List<ContaAReceber> CancelaRecebimentoDeTitulo(string sessionId, RecebimentoDeTitulo recebimento);

        [OperationContract]
        bool IsRecebimentoConsolidado(string sessionId, int idMovimentacaoFinanceira);

        /// <summary>
        /// Both the payment id and the receivable id are required, naming a single pair rather than
        /// every receivable tied to the payment.
        /// </summary>
        [OperationContract]
        void CancelaBaixaDeContasAReceberPorContaDeAdiantamento(string sessionId, int idPagamento, int idContaAReceber);

        [OperationContract]
        void AlteraDataDeFluxoDeCaixaContaAReceber(string sessionId, int idContaAReceber, DateTime dataFluxoDeCaixa);

        [OperationContract]
        void AlteraDataDoFluxoDeCaixaDeContasAReceber(string sessionId, IEnumerable<int> idsContasAReceber, DateTime dataDoFluxoDeCaixa);

        /// <summary>
        /// Both dates are nullable, so either end of the range may be omitted in the request.
        /// </summary>
        [OperationContract]
        List<OcorrenciaDeCobrancaDTO> ListaOcorrenciasDeCobranca(string sessionId, DateTime? dataInicial, DateTime? dataFinal);

        [OperationContract]
        bool ExisteNomeDeArquivoDeRetornoDeCobranca(string sessionId, int idContaCorrente, string nome);

        [OperationContract]
        RelatorioDeContasAPagareReceberDTO MontaRelatorioDeContasAPagarEReceber(string sessionId, List<int> idsEmpresas);

        /// <summary>
        /// Gives the default filter, which can then be adjusted and passed to
        /// ConsultaContasAPagarPorVencimento.
        /// </summary>
        [OperationContract]
        FiltroDeContasAPagarPorVencimentoDTO ConsultaFiltroDefaultContasAPagarPorVencimento(string sessionId);

        [OperationContract]
        ContasAPagarPorVencimentoDTO ConsultaContasAPagarPorVencimento(string sessionId, FiltroDeContasAPagarPorVencimentoDTO filtro);

        [OperationContract]
        RazaoDeClienteFornecedorDTO ConsultaRazaoClienteFornecedor(string sessionId, FiltroDoRazaoDeClienteFornecedorDTO filtro);

        [OperationContract]
        List<ContaDeAdiantamentoDTO> ListaContasDeAdiantamento(string sessionId);

        [OperationContract]
        ContaDeAdiantamentoDTO ConsultaContaDeAdiantamento(string sessionId, int id);

        [OperationContract]
        ContaDeAdiantamentoDTO ConsultaContaDeAdiantamentoPorEmpresaETitular(string sessionId, int idEmpresa, int idTitular);

        [OperationContract]
        IdentificadorDTO SalvaContaDeAdiantamento(string sessionId, ContaDeAdiantamentoDTO contaDTO);

        [OperationContract]
        void ExcluiContaDeAdiantamento(string sessionId, int idConta);

        [OperationContract]
        AdiantamentosAFornecedoresDTO ListaAdiantamentosAFornecedores(string sessionId, FiltroDeAdiantamentosAFornecedoresDTO filtro);

        [OperationContract]
        AdiantamentoAFornecedorDTO ConsultaAdiantamentoAFornecedor(string sessionId, int idAdiantamento);

        [OperationContract]
        AdiantamentosAFornecedorDTO ConsultaAdiantamentosAFornecedor(string sessionId, int idContaDeAdiantamento, BasicPeriodoDTO periodo);

        /// <summary>
        /// Returns only a decimal balance of the advance account as of the given date, not the
        /// movements behind it.
        /// </summary>
        [OperationContract]
        decimal ConsultaSaldoDeAdiantamentosAFornecedor(string sessionId, int idContaDeAdiantamento, DateTime data);

        [OperationContract]
        IdentificadorDTO SalvaAdiantamentoAFornecedor(string sessionId, AdiantamentoAFornecedorDTO adiantamentoDTO);

        [OperationContract]
        void ExcluiAdiantamentoAFornecedor(string sessionId, int idAdiantamento);

        [OperationContract]
        IdentificadorDTO BaixaAdiantamentoAFornecedor(string sessionId, BaixaDeAdiantamentoAFornecedorDTO baixa);

        /// <summary>
        /// Identifies the destination by company id and supplier id, together with a date and a
        /// decimal amount, and returns nothing.
        /// </summary>
        [OperationContract]
        void TransfereAdiantamentoAFornecedor(string sessionId, int idContaDeAdiantamento, int idEmpresaDestino, int idFornecedorDestino, DateTime data, decimal valor);
    }
}
