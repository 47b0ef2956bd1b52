/*
 * Declares the storage contract for ContaAPagarBO. Accounts are addressed by their own ids, by an
 * origem string with idOrigem, by fornecedor plus document and parcel numbers, or through
 * financing contracts and folha de pagamento. CarregaPool takes either ids or a unidade de negócio
 * with a BasicPeriodoDTO, and a separate call loads provisões contábeis grouped in an ILookup
 * keyed by int. Contract links are set and cleared in batch, and Salva accepts a single object, a
 * sequence or a HistoricoLCDPRDTO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaAPagarRepository
    {
        void CarregaPool(IEnumerable<int> idsContasAPagar);
        void CarregaPool(int idUnidadeDeNegocio, BasicPeriodoDTO periodo);
        /// <summary>
        /// Receives provisões already grouped by an int key, so callers build the ILookup before
        /// calling.
        /// </summary>
        void CarregaPoolDeProvisoesContabeis(ILookup<int, ProvisaoContabilDeContaAPagarDTO> provisoes);
        ContaAPagarBO Consulta(string origem, int idOrigem);
        ContaAPagarBO Consulta(int idOrigem);
        void DesvinculaContratoDeFinanciamento(IEnumerable<int> idsContasAPagar);
        void ExcluiContaAPagar(int idContaAPagar);
        /// <summary>
        /// Unlike the id overload, this one takes the loaded object together with an
        /// excluiLancamentoContabil flag.
        /// </summary>
        void ExcluiContaAPagar(ContaAPagarBO contaAPagar, bool excluiLancamentoContabil);
        void ExcluiContasAPagar(IEnumerable<int> idsContasAPagar);
        void ExcluiContasAPagar(string origem, IEnumerable<int> idsOrigens);
        void ExcluiIntegracoesDeContasAPagarComNotasFiscaisDeFornecedores(IEnumerable<int> ids);
        void ExcluiProvisoesDeImpostosRetidos(NotaFiscalDeCompraDTO nota);
        List<ContaAPagarBO> Lista(IEnumerable<int> idsDasPrevisoes);
        List<ContaAPagarBO> ListaContasAPagar(int idFornecedor, string numeroDocumento, string numeroParcela);
        List<ContaAPagarBO> ListaContasAPagarComCambioEmAberto(int idMoeda);
        /// <summary>
        /// idUnidadeDeNegocio is optional and defaults to null.
        /// </summary>
        List<ContaAPagarBO> ListaContasAPagarDaFolhaDePagamento(int idEmpresa, IEnumerable<int> idsFornecedores, DateTime aPartirDe, int? idUnidadeDeNegocio = null);
        List<ContaAPagarBO> ListaContasAPagarDeContratoDeFinanciamento(int idContrato);
        List<ContaAPagarBO> ListaContasAPagarDeContratosDeFinanciamento(IEnumerable<int> ids);
        List<ContaAPagarBO> ListaContasAPagarDeFolhaDePagamento(int idFolha);
        List<ContaAPagarBO> ListaContasAPagarPorOrigem(IEnumerable<string> origens, int idOrigem);
        /// <summary>
        /// Takes a unidade de negócio, one origem string and a start and end idOrigem.
        /// </summary>
        List<ContaAPagarBO> ListaContasAPagarPorOrigem(int idUnidadeDeNegocio, string origem, int idOrigemInicial, int idOrigemFinal);
        List<ProvisaoContabilDeContaAPagarDTO> ListaProvisoesContabeis(IEnumerable<int> ids);
        List<ProvisaoContabilDeContaAPagarDTO> ListaProvisoesContabeis(int id);
        void Salva(IEnumerable<ContaAPagarBO> previsoes);
        void Salva(ContaAPagarBO contaAPagar);
        void Salva(HistoricoLCDPRDTO historicoDTO);
        void SalvaNovaContaAPagar(ContaAPagarBO contaAPagar, bool flag);
        void VinculaContratoDeFinanciamento(IEnumerable<int> idsContasAPagar, int idContrato);
    }
}
