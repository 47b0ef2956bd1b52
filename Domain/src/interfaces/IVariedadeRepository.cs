/*
 * Declares access to VariedadeBO: lookup and delete by int id, save, and a parameterless CriaPool.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface IVariedadeRepository
    {
        VariedadeBO ConsultaVariedade(int idVariedade);
        void CriaPool();
        void ExcluiVariedade(int idVariedade);
        void SalvaVariedade(VariedadeBO variedade);
    }
}
