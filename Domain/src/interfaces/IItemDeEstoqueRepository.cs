/*
 * Declares ItemDeEstoqueBO persistence: a parameterless Lista, save, delete, and two id lookups
 * with the same signature, Consulta and ConsultaSemUsarCache.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IItemDeEstoqueRepository
    {
        ItemDeEstoqueBO Consulta(int idItemDeEstoque);
        ItemDeEstoqueBO ConsultaSemUsarCache(int id);
        void Exclui(int id);
        List<ItemDeEstoqueBO> Lista();
        void Salva(ItemDeEstoqueBO itemDeEstoque);
    }
}
