/*
 * Declares OrdemDeCompraBO persistence with three Consulta overloads (by a uid string, by int id,
 * or by origem plus idOrigem) and a lookup from an item id. Lists, saves and deletes cover single
 * and multiple ordens.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IOrdemDeCompraRepository
    {
        /// <summary>
        /// The uid overload is told apart from the origem overload only by its arity: one string,
        /// versus a string and an int.
        /// </summary>
        OrdemDeCompraBO Consulta(string uidOrdemDeCompra);
        OrdemDeCompraBO Consulta(int idOrdem);
        OrdemDeCompraBO Consulta(string origem, int idOrigem);
        OrdemDeCompraBO ConsultaOrdemPeloIdDoItem(int idItemDeOrdemDeCompra);
        void ExcluiOrdem(int idOrdem);
        List<OrdemDeCompraBO> ListaOrdens(string origem, IEnumerable<int> idsOrigens);
        List<OrdemDeCompraBO> ListaOrdens(IEnumerable<int> ids);
        /// <summary>
        /// Takes one int id and returns every related ordem as a list.
        /// </summary>
        List<OrdemDeCompraBO> ListaOrdensRelacionadasANotaFiscalDeCompra(int id);
        /// <summary>
        /// Salva is overloaded for a collection or a single ordem.
        /// </summary>
        void Salva(IEnumerable<OrdemDeCompraBO> ordensDeCompraGerados);
        void Salva(OrdemDeCompraBO ordem);
    }
}
