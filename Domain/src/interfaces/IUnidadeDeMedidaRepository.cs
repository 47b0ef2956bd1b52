/*
 * Declares access to UnidadeDeMedidaBO: lookup by int id or by a unit string,
 * ConsultaUnidadeSemUsarCache by id, delete by id, a parameterless list of units, and save.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IUnidadeDeMedidaRepository
    {
        UnidadeDeMedidaBO ConsultaUnidade(int idUnidadeDeMedida);
        UnidadeDeMedidaBO ConsultaUnidade(string unidadeDeMedida);
        UnidadeDeMedidaBO ConsultaUnidadeSemUsarCache(int id);
        void ExcluiUnidade(int id);
        List<UnidadeDeMedidaBO> ListaUnidades();
        void SalvaUnidade(UnidadeDeMedidaBO bo);
    }
}
