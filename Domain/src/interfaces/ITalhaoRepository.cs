/*
 * Declares access to TalhaoBO: lookup by int id and a parameterless CriaPool.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface ITalhaoRepository
    {
        TalhaoBO ConsultaTalhao(int idTalhao);
        void CriaPool();
    }
}
