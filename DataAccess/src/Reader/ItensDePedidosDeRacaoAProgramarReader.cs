/*
 * Finds feed-order items still to be produced and returns them grouped under their orders. A first
 * query loads the items of non-cancelled orders with the quantity already taken by production
 * batches, then keeps in memory those with something left. A second query loads only the orders
 * those items belong to, with the farm name. The items are then attached to each order in memory.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The feed order items still to be put into production: items of orders not cancelled whose
    /// adjusted quantity is more than the production batches already took on, grouped by order.
    /// </summary>
    public class ItensDePedidosDeRacaoAProgramarReader : BasicReader
    {
        /// <summary>
        /// The orders, oldest first, each with only its items left to program, in item order.
        /// </summary>
        public List<PedidoDeRacaoDTO> Lista()
        {
            // The joins to the order and the stock item are inner joins, so an item without either
            // is left out. QuantidadeProgramada is the sum of its batch destinations, or 0 when
            // there are none. SaldoAProduzir is a DTO property, so the first ToList loads the rows
            // before the Where filters them in memory.
            var itens = (from item in Db.GetTable<ItemDePedidoDeRacao>()
                         join pedido in Db.GetTable<PedidoDeRacao>() on item.IdPedidoDeRacao equals pedido.Id
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals itemDeEstoque.Id
                         where pedido.DataDeCancelamento == null
                         select new PedidoDeRacaoDTO.ItemDTO
                         {
                             Id = item.Id,
                             IdPedidoDeRacao = item.IdPedidoDeRacao,
                             IdItemDeEstoque = item.IdItemDeEstoque,
                             Numero = item.Numero,
                             Quantidade = item.Quantidade,
                             QuantidadePorBatelada = item.QuantidadePorBatelada,
                             QuantidadeAjustada = item.QuantidadeAjustada,
                             NomeDoItemDeEstoque = itemDeEstoque.Nome,
                             QuantidadeProgramada = Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                                 .Where(d => d.IdItemDePedido == item.Id).Sum(d => (decimal?)d.Quantidade) ?? 0m
                         }).ToList()
                        .Where(item => item.SaldoAProduzir > 0)
                        .ToList();

            // Orders with no remaining item are never loaded. An empty id list matches no order,
            // so the result is then an empty list.
            var idsPedidos = itens.Select(i => i.IdPedidoDeRacao).Distinct().ToList();
            // The farm is a left join, so an order whose farm is missing keeps a null
            // NomeDaGranja. The sort puts the oldest emission date first, with ties broken by id.
            var pedidos = (from p in Db.GetTable<PedidoDeRacao>()
                           join granja in Db.GetTable<Granja>() on p.IdGranja equals granja.Id into granjas
                           from granja in granjas.DefaultIfEmpty()
                           where idsPedidos.Contains(p.Id)
                           orderby p.DataDeEmissao, p.Id
                           select new PedidoDeRacaoDTO
                           {
                               Id = p.Id,
                               TimeStamp = p.TimeStamp,
                               DataDeEmissao = p.DataDeEmissao,
                               DataDeCancelamento = p.DataDeCancelamento,
                               IdGranja = p.IdGranja,
                               Observacao = p.Observacao,
                               NomeDaGranja = granja.Nome
                           }).ToList();

            // Each order gets only its own remaining items, sorted by Numero.
            foreach (var pedido in pedidos)
                pedido.Itens = itens.Where(i => i.IdPedidoDeRacao == pedido.Id).OrderBy(i => i.Numero).ToList();
            return pedidos;
        }
    }
}
