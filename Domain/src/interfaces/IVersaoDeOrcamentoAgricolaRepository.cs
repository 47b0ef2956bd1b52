/*
 * Read-only: fetches one VersaoDeOrcamentoAgricolaBO by int id.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface IVersaoDeOrcamentoAgricolaRepository
    {
        VersaoDeOrcamentoAgricolaBO ConsultaVersao(int idVersaoDeOrcamento);
    }
}
