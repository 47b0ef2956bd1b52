/*
 * Reads the feed orders issued in a date range, cancelled ones included, as one row each. Each row
 * carries totals over the order's items and over the batch destinations of those items. All sums
 * are part of the one query built here, which runs at the single ToList at the end.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The feed orders issued within a period, each with its ordered and adjusted quantities, what
    /// the production batches took on (programmed) and what of that was produced.
    /// </summary>
    public class PedidosDeRacaoReader : BasicReader
    {
        public PedidosDeRacaoDTO ListaPedidos(DateTime dataInicial, DateTime dataFinal)
        {
            // The range covers whole days. For 1 to 31 March the window runs from 1 March 00:00 up
            // to, but not including, 1 April 00:00, so times on the last day are kept.
            var inicio = dataInicial.Date;
            var fimExclusivo = dataFinal.Date.AddDays(1);

            // The farm is a left join, so an order without a farm row is still listed, with no
            // farm name.
            var pedidos = from pedido in Db.GetTable<PedidoDeRacao>()
                          join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id into granjas
                          from granja in granjas.DefaultIfEmpty()
                          where pedido.DataDeEmissao >= inicio && pedido.DataDeEmissao < fimExclusivo
                          let itens = Db.GetTable<ItemDePedidoDeRacao>().Where(i => i.IdPedidoDeRacao == pedido.Id)
                          let destinos = from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                                         join item in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals item.Id
                                         join batelada in Db.GetTable<BateladaDeRacaoEntity>() on destino.IdBatelada equals batelada.Id
                                         where item.IdPedidoDeRacao == pedido.Id
                                         select new { destino.Quantidade, batelada.DataEHoraDaProducao }
                          orderby pedido.DataDeEmissao, pedido.Id
                          select new PedidosDeRacaoDTO.Pedido
                          {
                              // Each sum is cast to a nullable type, so an order with no items or
                              // no destinations yields null, which becomes 0. Programmed sums
                              // every destination quantity, while produced sums only those whose
                              // batch has a production time. Destinations of 5 and 3, with only
                              // the batch of 5 produced, give 8 and 5.
                              IdPedidoDeRacao = pedido.Id,
                              IdGranja = pedido.IdGranja,
                              NomeDaGranja = granja.Nome,
                              DataDeEmissao = pedido.DataDeEmissao,
                              DataDeCancelamento = pedido.DataDeCancelamento,
                              QuantidadePedida = itens.Sum(i => (int?)i.Quantidade) ?? 0,
                              QuantidadeAjustada = itens.Sum(i => (decimal?)i.QuantidadeAjustada) ?? 0m,
                              QuantidadeProgramada = destinos.Sum(d => (decimal?)d.Quantidade) ?? 0m,
                              QuantidadeProduzida = destinos.Where(d => d.DataEHoraDaProducao != null).Sum(d => (decimal?)d.Quantidade) ?? 0m
                          };

            return new PedidosDeRacaoDTO { Pedidos = pedidos.ToList() };
        }
    }
}
