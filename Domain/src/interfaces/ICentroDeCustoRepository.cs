/*
 * Declares the storage contract for CentroDeCustoBO, addressable either by its own id or by an
 * origem string with an idOrigem; CriaPool has a parameterless and an id-set overload.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ICentroDeCustoRepository
    {
        CentroDeCustoBO Consulta(string origem, int idOrigem);
        CentroDeCustoBO Consulta(int idCentroDeCusto);
        void CriaPool();
        void CriaPool(IEnumerable<int> idsCentrosDeCustos);
        void Exclui(string origem, int idOrigem);
        void Exclui(int idCentroDeCustos);
        List<CentroDeCustoBO> Lista(IEnumerable<int> idsCentroDeCusto);
        void Salva(CentroDeCustoBO centroDeCusto);
    }
}
