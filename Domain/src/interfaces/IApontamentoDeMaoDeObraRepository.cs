/*
 * Contract for ApontamentoDeMaoDeObraBO: lookup by id, save one entry, and delete many at once by
 * a sequence of ids.
 */
using System.Collections.Generic;
using Domain.ControleAgricola;

namespace Domain.interfaces
{
    public interface IApontamentoDeMaoDeObraRepository
    {
        ApontamentoDeMaoDeObraBO ConsultaApontamento(int idApontamento);
        void ExcluiApontamentos(IEnumerable<int> idsDosApontamentos);
        void SalvaApontamento(ApontamentoDeMaoDeObraBO apontamento);
    }
}
