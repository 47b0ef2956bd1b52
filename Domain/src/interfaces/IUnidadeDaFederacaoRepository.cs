/*
 * Declares access to UnidadeDaFederacaoBO through two lookups by int id, ConsultaUnidade and
 * ConsultaUnidadeSemUsarCache, plus delete by id and save.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IUnidadeDaFederacaoRepository
    {
        UnidadeDaFederacaoBO ConsultaUnidade(int idEstado);
        UnidadeDaFederacaoBO ConsultaUnidadeSemUsarCache(int id);
        void ExcluiUnidade(int id);
        void SalvaUnidade(UnidadeDaFederacaoBO bo);
    }
}
