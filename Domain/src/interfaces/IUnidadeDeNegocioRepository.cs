/*
 * Declares access to UnidadeDeNegocioBO: ConsultaUnidade and ConsultaUnidadeSemUsarCache by int
 * id, delete by id, and save of one unit.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IUnidadeDeNegocioRepository
    {
        UnidadeDeNegocioBO ConsultaUnidade(int idUnidadeDeNegocio);
        UnidadeDeNegocioBO ConsultaUnidadeSemUsarCache(int idUnidade);
        void ExcluiUnidade(int idUnidade);
        void SalvaUnidade(UnidadeDeNegocioBO unidadeBO);
    }
}
