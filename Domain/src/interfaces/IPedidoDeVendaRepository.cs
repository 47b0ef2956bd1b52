/*
 * Declares access to PedidoDeVendaBO in single and batch forms: one lookup and one save per
 * object, while delete and list take a sequence of int ids.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IPedidoDeVendaRepository
    {
        PedidoDeVendaBO ConsultaPedido(int idPedido);
        void ExcluiPedidos(IEnumerable<int> idsPedidos);
        List<PedidoDeVendaBO> ListaPedidos(IEnumerable<int> idsPedidos);
        void SalvaPedido(PedidoDeVendaBO pedido);
    }
}
