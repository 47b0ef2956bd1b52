/*
 * Reads, saves and deletes feed orders (PedidoDeRacao) and their items. The public static methods
 * each create a new instance and call its private counterpart. Saving replaces all of an order's
 * stored items and returns the order read back from storage.
 */
using System.ComponentModel;
using System.Linq;
using Domain.entity;
using DataAccess.DAO;

namespace BusinessObjects.manager
{
    public class PedidoDeRacaoManager
    {
        public static BindingList<ItemDePedidoDeRacao> ListaItens(int idPedidoDeRacao)
        {
            return new PedidoDeRacaoManager().listaItens(idPedidoDeRacao);
        }

        public static PedidoDeRacao Consulta(int idPedidoDeRacao)
        {
            return new PedidoDeRacaoManager().consulta(idPedidoDeRacao);
        }

        public static PedidoDeRacao Salva(PedidoDeRacao pedidoDeRacao)
        {
            return new PedidoDeRacaoManager().salva(pedidoDeRacao);
        }

        public static void Exclui(PedidoDeRacao pedidoDeRacao)
        {
            new PedidoDeRacaoManager().exclui(pedidoDeRacao);
        }

        private BindingList<ItemDePedidoDeRacao> listaItens(int idPedidoDeRacao)
        {
            return ItemDePedidoDeRacaoDAO.ListaItensDoPedido(idPedidoDeRacao);
        }

        private PedidoDeRacao consulta(int idPedidoDeRacao)
        {
            var pedido = PedidoDeRacaoDAO.Get(idPedidoDeRacao);
            // Items are loaded separately and attached to the order returned by
            // PedidoDeRacaoDAO.Get.
            pedido.Itens = ItemDePedidoDeRacaoDAO.ListaItensDoPedido(idPedidoDeRacao);
            return pedido;
        }

        private PedidoDeRacao salva(PedidoDeRacao pedidoDeRacao)
        {
            // The header is saved first so a new order has an Id for its items.
            pedidoDeRacao = PedidoDeRacaoDAO.Save(pedidoDeRacao);

            // Remove itens antigos
            var old = ItemDePedidoDeRacaoDAO.ListaItensDoPedido(pedidoDeRacao.Id);
            // Every stored item is deleted, so items left out of pedidoDeRacao.Itens are gone
            // after the save.
            DAO<ItemDePedidoDeRacao>.Delete(old.ToList());

            // Renova itens
            foreach (var item in pedidoDeRacao.Itens)
            {
                // Id 0 makes each item save as a new row under this order.
                item.Id = 0;
                item.IdPedidoDeRacao = pedidoDeRacao.Id;
            }
            
            // Considera somente conteudo não summary
            DAO<ItemDePedidoDeRacao>.Save(pedidoDeRacao.Itens.Where(c => c.IsSummary == false).ToList());

            // The order is read back so the caller receives the stored items, without the summary
            // rows.
            var pedido = consulta(pedidoDeRacao.Id);
            
            
            return pedido;
        }

        private void exclui(PedidoDeRacao pedidoDeRacao)
        {
            // Only the order itself is passed to Delete; no item is deleted here.
            DAO<PedidoDeRacao>.Delete(pedidoDeRacao);
        }
    }
}
