/*
 * Declares a contract for IntegracaoDeNotaFiscalDeFornecedorBO records, reached by their own id,
 * by a nota id, or by one or many conta a pagar ids. Saves and deletes come in single and bulk
 * forms.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IIntegracaoDeNotaFiscalDeFornecedorRepository
    {
        IntegracaoDeNotaFiscalDeFornecedorBO ConsultaIntegracao(int id);
        void ExcluiIntegracao(int id);
        void ExcluiIntegracoes(IEnumerable<int> ids);
        /// <summary>
        /// Bulk counterpart of ListaIntegracoesDaContaAPagar that takes many conta ids in one call.
        /// </summary>
        List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDasContasAPagar(IEnumerable<int> idsContasAPagars);
        List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDaContaAPagar(int idContaOrigem);
        List<IntegracaoDeNotaFiscalDeFornecedorBO> ListaIntegracoesDaNota(int id);
        void SalvaIntegracao(IntegracaoDeNotaFiscalDeFornecedorBO integracao);
        void SalvaIntegracoes(IEnumerable<IntegracaoDeNotaFiscalDeFornecedorBO> integracoesParaIncluir);
    }
}
