/*
 * Declares a write-only contract for OrcamentoBO: save one orcamento, or delete one by id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IOrcamentoRepository
    {
        void ExcluiOrcamento(int idOrcamento);
        void SalvaOrcamento(OrcamentoBO orcamento);
    }
}
