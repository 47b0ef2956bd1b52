/*
 * Declares access to PedidoDeRacaoBO: two int-keyed lookups, one of them taking an item id, and a
 * save.
 */
using Domain.Racoes;

namespace Domain.interfaces
{
    public interface IPedidoDeRacaoRepository
    {
        PedidoDeRacaoBO ConsultaPedido(int idPedido);
        PedidoDeRacaoBO ConsultaPedidoUsandoItem(int idItemDePedido);
        void SalvaPedido(PedidoDeRacaoBO pedido);
    }
}
