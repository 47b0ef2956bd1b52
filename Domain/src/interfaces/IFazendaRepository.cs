/*
 * Declares a contract that returns a FazendaBO by integer id, plus a parameterless CriaPool with
 * no result.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface IFazendaRepository
    {
        FazendaBO ConsultaFazenda(int idFazenda);
        void CriaPool();
    }
}
