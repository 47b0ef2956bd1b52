/*
 * Reads one feed order with its farm's name and its items, each item carrying the stock item's
 * name and the quantity already assigned to batch destinations. The header query runs first, and
 * items are read only when the order exists.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads a feed order of a farm with its items and how much of each the production batches
    /// already took on.
    /// </summary>
    public class PedidoDeRacaoReader : BasicReader
    {
        public PedidoDeRacaoDTO ConsultaPedido(int idPedido)
        {
            // This is a left join, so an order without a matching farm still loads, with
            // NomeDaGranja null.
            var pedido = (from p in Db.GetTable<PedidoDeRacao>()
                          join granja in Db.GetTable<Granja>() on p.IdGranja equals granja.Id into granjas
                          from granja in granjas.DefaultIfEmpty()
                          where p.Id == idPedido
                          select new PedidoDeRacaoDTO
                          {
                              Id = p.Id,
                              TimeStamp = p.TimeStamp,
                              DataDeEmissao = p.DataDeEmissao,
                              DataDeCancelamento = p.DataDeCancelamento,
                              IdGranja = p.IdGranja,
                              Observacao = p.Observacao,
                              NomeDaGranja = granja.Nome
                          }).FirstOrDefault();
            // An unknown id returns null and skips the item query.
            if (pedido == null)
                return null;

            // Items whose stock item is absent are dropped by the inner join, and items come
            // ordered by Numero.
            pedido.Itens = (from item in Db.GetTable<ItemDePedidoDeRacao>()
                            join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals itemDeEstoque.Id
                            where item.IdPedidoDeRacao == idPedido
                            orderby item.Numero
                            select new PedidoDeRacaoDTO.ItemDTO
                            {
                                // QuantidadeProgramada sums the destination quantities of the
                                // item; e.g. destinations of 10 and 15 give 25. The cast to
                                // decimal? makes an item without destinations sum to null, which
                                // becomes 0.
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
                            }).ToList();

            return pedido;
        }
    }
}
