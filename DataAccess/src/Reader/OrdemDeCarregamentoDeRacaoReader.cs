/*
 * Loads feed loading orders into DTOs in two database queries followed by in-memory assembly. The
 * public methods only build a filter on the order table and pass it to lista. The first query in
 * lista reads the order headers, newest first. The second query reads every item of those orders.
 * Each order then receives its items, the total loaded quantity and the total ordered quantity.
 * Both public methods therefore return orders that already have items and totals filled in.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads feed loading orders with their farm, the users who issued, shipped and delivered
    /// them, their weighing and their items (order item, feed and batch).
    /// </summary>
    public class OrdemDeCarregamentoDeRacaoReader : BasicReader
    {
        /// <summary>
        /// The orders with the given Ids, newest first.
        /// </summary>
        public List<OrdemDeCarregamentoDeRacaoDTO> ListaOrdens(IEnumerable<int> idsOrdens)
        {
            // The Ids are copied into a list so that Contains can be translated into the query's
            // filter. An empty list matches no order, so the result is empty.
            var ids = idsOrdens.ToList();
            return lista(Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>().Where(o => ids.Contains(o.Id)));
        }

        /// <summary>
        /// The order with the given Id, or null.
        /// </summary>
        public OrdemDeCarregamentoDeRacaoDTO ConsultaOrdem(int idOrdem)
        {
            // The single order goes through the same lista path, so it gets its items and totals
            // as well. FirstOrDefault returns null when no order has that Id.
            return lista(Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>().Where(o => o.Id == idOrdem)).FirstOrDefault();
        }

        /// <summary>
        /// Builds the header DTOs, loads the items of those headers in one query, and then assigns
        /// items to orders in memory. The number of database queries stays at two regardless of how
        /// many orders match.
        /// </summary>
        private List<OrdemDeCarregamentoDeRacaoDTO> lista(IQueryable<OrdemDeCarregamentoDeRacaoEntity> ordens)
        {
            // Every join is a left join (DefaultIfEmpty), so an order still appears when it has no
            // farm, user or weighing row. Orders that share an emission date are ordered by
            // descending Id, which keeps the order stable.
            var ordensDTO = (from ordem in ordens
                             join granja in Db.GetTable<Granja>() on ordem.IdGranja equals granja.Id into granjas
                             from granja in granjas.DefaultIfEmpty()
                             join emissor in Db.GetTable<UsuarioEntity>() on ordem.IdUsuarioDeEmissao equals emissor.Id into emissores
                             from emissor in emissores.DefaultIfEmpty()
                             join embarcador in Db.GetTable<UsuarioEntity>() on ordem.IdUsuarioDeEmbarque equals embarcador.Id into embarcadores
                             from embarcador in embarcadores.DefaultIfEmpty()
                             join entregador in Db.GetTable<UsuarioEntity>() on ordem.IdUsuarioDeEntrega equals entregador.Id into entregadores
                             from entregador in entregadores.DefaultIfEmpty()
                             join pesagem in Db.GetTable<PesagemEntity>() on ordem.IdPesagem equals pesagem.Id into pesagens
                             from pesagem in pesagens.DefaultIfEmpty()
                             orderby ordem.DataDeEmissao descending, ordem.Id descending
                             select new OrdemDeCarregamentoDeRacaoDTO
                             {
                                 Id = ordem.Id,
                                 TimeStamp = ordem.TimeStamp,
                                 IdGranja = ordem.IdGranja,
                                 NomeDaGranja = granja.Nome,
                                 DataDeEmissao = ordem.DataDeEmissao,
                                 IdUsuarioDeEmissao = ordem.IdUsuarioDeEmissao,
                                 NomeDoUsuarioDeEmissao = emissor.Nome,
                                 DataDeEmbarque = ordem.DataDeEmbarque,
                                 IdUsuarioDeEmbarque = ordem.IdUsuarioDeEmbarque,
                                 NomeDoUsuarioDeEmbarque = embarcador.Nome,
                                 DataDeEntrega = ordem.DataDeEntrega,
                                 IdUsuarioDeEntrega = ordem.IdUsuarioDeEntrega,
                                 NomeDoUsuarioDeEntrega = entregador.Nome,
                                 NomeDoMotorista = ordem.NomeDoMotorista,
                                 PlacaDoVeiculo = ordem.PlacaDoVeiculo,
                                 IdPesagem = ordem.IdPesagem,
                                 QuantidadeExpedida = pesagem.PesoLiquido
                             }).ToList();

            // The Ids come from the headers already loaded, so the item query fetches the items of
            // exactly those orders.
            var ids = ordensDTO.Select(o => o.Id).ToList();
            // The order item, stock item and batch are left-joined, so an item with no match in
            // one of them is kept. Sorting by item Id means each order's items stay in that order
            // after the in-memory filter below.
            var itens = (from item in Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>()
                         join itemDePedido in Db.GetTable<ItemDePedidoDeRacao>() on item.IdItemDePedido equals itemDePedido.Id into itensDePedidos
                         from itemDePedido in itensDePedidos.DefaultIfEmpty()
                         join racao in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals racao.Id into racoes
                         from racao in racoes.DefaultIfEmpty()
                         join batelada in Db.GetTable<BateladaDeRacaoEntity>() on item.IdBatelada equals batelada.Id into bateladas
                         from batelada in bateladas.DefaultIfEmpty()
                         where ids.Contains(item.IdOrdem)
                         orderby item.Id
                         select new
                         {
                             // Casting to decimal? lets a missing order item read as null instead
                             // of failing. IdPedido relies on the same cast and falls back to 0.
                             QuantidadePedida = (decimal?)itemDePedido.Quantidade,
                             Item = new OrdemDeCarregamentoDeRacaoDTO.Item
                             {
                                 Id = item.Id,
                                 IdOrdem = item.IdOrdem,
                                 IdItemDePedido = item.IdItemDePedido,
                                 IdPedido = (int?)itemDePedido.IdPedidoDeRacao ?? 0,
                                 IdItemDeEstoque = item.IdItemDeEstoque,
                                 NomeDoItem = racao.Nome,
                                 Quantidade = item.Quantidade,
                                 IdBatelada = item.IdBatelada,
                                 NumeroDaBatelada = batelada.NumeroDaBatelada,
                                 DataDeProducao = batelada.DataDeProducao,
                                 NumeroDaCaixa = item.NumeroDaCaixa,
                                 NumeroDoLacre = item.NumeroDoLacre
                             }
                         }).ToList();

            // The item list is filtered once per order, so the cost grows with the number of
            // orders times the number of items.
            foreach (var ordem in ordensDTO)
            {
                var daOrdem = itens.Where(i => i.Item.IdOrdem == ordem.Id).ToList();
                ordem.Itens = daOrdem.Select(i => i.Item).ToList();
                ordem.QuantidadeTotal = daOrdem.Sum(i => i.Item.Quantidade);
                // Items are grouped by order item and only the first ordered quantity of each
                // group is taken, so an order item split across loads counts once. For example,
                // two loads of order item 7, each showing 100 ordered, give 100 and not 200. Rows
                // without a matching order item add 0.
                ordem.QuantidadePedida = daOrdem.GroupBy(i => i.Item.IdItemDePedido).Sum(g => g.First().QuantidadePedida ?? 0);
            }
            return ordensDTO;
        }
    }
}
