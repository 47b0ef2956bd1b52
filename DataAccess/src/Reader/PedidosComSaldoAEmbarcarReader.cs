/*
 * Lists the uncancelled feed orders that still have something to ship, each carrying only its open
 * items. A single query joins every item to its order, farm and stock item and computes how much
 * shipped loading orders carried of it. The open-balance filter and the grouping into the DTO then
 * run in memory over that list. Rows come ordered by emission date, order id and item number, so
 * each order's items are added in Numero order.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.dto;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Feed orders not cancelled that still have items with quantity to ship: the adjusted
    /// quantity of an item less what shipped loading orders already carried of it.
    /// </summary>
    public class PedidosComSaldoAEmbarcarReader : BasicReader
    {
        public PedidosComSaldoAEmbarcarDTO ListaPedidos()
        {
            // These are inner joins, so an item whose order, farm or stock item row is missing is
            // left out.
            var itens = (from item in Db.GetTable<ItemDePedidoDeRacao>()
                         join pedido in Db.GetTable<PedidoDeRacao>() on item.IdPedidoDeRacao equals pedido.Id
                         join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals itemDeEstoque.Id
                         where pedido.DataDeCancelamento == null
                         orderby pedido.DataDeEmissao, pedido.Id, item.Numero
                         select new
                         {
                             // Embarcada counts only loading orders that have a shipping date. The
                             // cast to decimal? makes an item never loaded sum to null, which ??
                             // turns into 0.
                             item,
                             pedido,
                             NomeDaGranja = granja.Nome,
                             NomeDoItem = itemDeEstoque.Nome,
                             Embarcada = (from carregado in Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>()
                                          join ordem in Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>() on carregado.IdOrdem equals ordem.Id
                                          where carregado.IdItemDePedido == item.Id && ordem.DataDeEmbarque != null
                                          select (decimal?)carregado.Quantidade).Sum() ?? 0
                         }).ToList();

            var dto = new PedidosComSaldoAEmbarcarDTO { Pedidos = new List<PedidoDeRacao>() };
            // The balance test runs after ToList. With an adjusted quantity of 10 and 4 and 3
            // shipped, Embarcada is 7 and the item stays; with 10 shipped it is dropped. An order
            // with no open item never reaches the DTO.
            foreach (var i in itens.Where(i => i.item.QuantidadeAjustada > i.Embarcada))
            {
                var pedido = dto.FindOrCreate(i.pedido.Id, i.pedido.IdGranja, i.NomeDaGranja);
                // This is set on each open item, always from the same order row, so repeating it
                // for every item of an order changes nothing.
                pedido.DataDeEmissao = i.pedido.DataDeEmissao;
                pedido.Observacao = i.pedido.Observacao;
                // A copy, so the rows the data context tracks stay as read.
                pedido.Itens.Add(new ItemDePedidoDeRacao
                {
                    Id = i.item.Id,
                    IdPedidoDeRacao = i.item.IdPedidoDeRacao,
                    IdItemDeEstoque = i.item.IdItemDeEstoque,
                    Numero = i.item.Numero,
                    Quantidade = i.item.Quantidade,
                    QuantidadePorBatelada = i.item.QuantidadePorBatelada,
                    QuantidadeAjustada = i.item.QuantidadeAjustada,
                    IdGranja = i.pedido.IdGranja,
                    NomeDaGranja = i.NomeDaGranja,
                    NomeDoItemDeEstoque = i.NomeDoItem,
                    QuantidadeEmbarcada = i.Embarcada
                });
            }
            return dto;
        }
    }
}
