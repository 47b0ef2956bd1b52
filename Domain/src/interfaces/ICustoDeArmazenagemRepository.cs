/*
 * Declares batch storage for CustoDeArmazenagemBO, listed by id set or by one local de armazenagem
 * and item de estoque pair.
 */
using System.Collections.Generic;
using Domain.Graos;

namespace Domain.interfaces
{
    public interface ICustoDeArmazenagemRepository
    {
        void ExcluiCustos(IEnumerable<int> idsCustos);
        List<CustoDeArmazenagemBO> ListaCustos(IEnumerable<int> idsCustos);
        List<CustoDeArmazenagemBO> ListaCustos(int idLocalDeArmazenagem, int idItemDeEstoque);
        void SalvaCustos(IEnumerable<CustoDeArmazenagemBO> custos);
    }
}
