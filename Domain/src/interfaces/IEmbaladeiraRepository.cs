/*
 * Declares the storage contract for EmbaladeiraBO, with Lista and Exclui working on an id set and
 * Consulta on one id.
 */
using System.Collections.Generic;
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IEmbaladeiraRepository
    {
        EmbaladeiraBO ConsultaEmbaladeira(int idEmbaladeira);
        void ExcluiEmbaladeiras(IEnumerable<int> listaIds);
        List<EmbaladeiraBO> ListaEmbaladeiras(IEnumerable<int> listaIds);
        void SalvaEmbaladeira(EmbaladeiraBO embaladeiraBO);
    }
}
