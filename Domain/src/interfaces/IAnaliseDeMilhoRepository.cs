/*
 * Contract for AnaliseDeMilhoBO: lookup by id, save one, and delete many by a sequence of ids.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IAnaliseDeMilhoRepository
    {
        AnaliseDeMilhoBO ConsultaAnalise(int idAnalise);
        void ExcluiAnalises(IEnumerable<int> idsAnalises);
        void SalvaAnalise(AnaliseDeMilhoBO analise);
    }
}
