/*
 * Declares Consulta, Exclui and Salva operations for BeneficiamentoBO, keyed by integer id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IBeneficiamentoRepository
    {
        BeneficiamentoBO ConsultaBeneficiamento(int id);
        void ExcluiBeneficiamento(int id);
        void SalvaBeneficiamento(BeneficiamentoBO bo);
    }
}
