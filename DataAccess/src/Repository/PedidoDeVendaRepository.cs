/*
 * Reads, deletes and saves sales orders together with their item rows, and only queues each write
 * on Db for a later SubmitChanges. Reads fetch the requested orders and all of their items in two
 * queries, then join them in memory by order Id. Saving inserts or updates the order row and then
 * reconciles the stored item rows against the BO's item list. It also wires change events in both
 * directions, so values set later on the BO or on the rows still reach the other side.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Sales orders and their items. Saving queues the writes for the caller's SubmitChanges: a
    /// new order's Id reaches its items through PedidoChanged, and from them the rows still
    /// waiting to be inserted.
    /// </summary>
    public class PedidoDeVendaRepository : RepositoryBase, IPedidoDeVendaRepository
    {
        /// <summary>
        /// Null when there is no such order.
        /// </summary>
        public PedidoDeVendaBO ConsultaPedido(int idPedido)
        {
            // Goes through ListaPedidos with a one-element list, so a single order loads exactly
            // as in the batch read. An Id that matches nothing yields an empty list, and
            // FirstOrDefault turns that into null.
            return ListaPedidos(new List<int> { idPedido }).FirstOrDefault();
        }

        public void ExcluiPedidos(IEnumerable<int> idsPedidos)
        {
            // Repeated Ids are dropped first. The orders and every item row whose IdPedido is
            // among them are queued for deletion, and nothing is removed until the caller submits.
            // An empty list queues nothing.
            var ids = idsPedidos.Distinct().ToList();
            var itens = Db.GetTable<ItemDePedidoDeVendaEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdPedido)).ToList());
            var pedidos = Db.GetTable<PedidoDeVendaEntity>();
            pedidos.DeleteAllOnSubmit(pedidos.Where(p => ids.Contains(p.Id)).ToList());
        }

        /// <summary>
        /// The orders with their items.
        /// </summary>
        public List<PedidoDeVendaBO> ListaPedidos(IEnumerable<int> idsPedidos)
        {
            var ids = idsPedidos.Distinct().ToList();
            // With no Ids the method returns at once, without querying.
            if (!ids.Any()) return new List<PedidoDeVendaBO>();

            var pedidos = (from p in Db.GetTable<PedidoDeVendaEntity>()
                           where ids.Contains(p.Id)
                           orderby p.Id
                           select new PedidoDeVendaBO
                           {
                               Id = p.Id,
                               TimeStamp = p.TimeStamp,
                               IdEmpresa = p.IdEmpresa,
                               IdCliente = p.IdCliente,
                               DataDeEmissao = p.DataDeEmissao,
                               NumeroDoPedido = p.NumeroDoPedido
                           }).ToList();

            // The items of all requested orders come back in one query, sorted by their own Id,
            // and are grouped by IdPedido. ToLookup keeps that order within each group.
            var itens = (from i in Db.GetTable<ItemDePedidoDeVendaEntity>()
                         where ids.Contains(i.IdPedido)
                         orderby i.Id
                         select new PedidoDeVendaBO.Item
                         {
                             Id = i.Id,
                             TimeStamp = i.TimeStamp,
                             IdPedido = i.IdPedido,
                             IdItemDeEstoque = i.IdItemDeEstoque,
                             IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                             IdLavoura = i.IdLavoura,
                             IdLote = i.IdLote,
                             PrecoUnitario = i.PrecoUnitario,
                             Quantidade = i.Quantidade,
                             Valor = i.Valor,
                             ValorDaBaixaDeEstoque = i.ValorDaBaixaDeEstoque
                         }).ToList().ToLookup(i => i.IdPedido);

            // A lookup returns an empty sequence for a missing key, so an order with no items gets
            // nothing added instead of failing. Requested Ids with no stored order just have no
            // entry in the result.
            foreach (var pedido in pedidos)
                pedido.AdicionaItens(itens[pedido.Id]);

            return pedidos;
        }

        /// <summary>
        /// Writes the order and makes its stored items exactly the BO's items: new items are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaPedido(PedidoDeVendaBO pedido)
        {
            var table = Db.GetTable<PedidoDeVendaEntity>();
            PedidoDeVendaEntity entity;

            // Id 0 marks an order not yet stored, and its new row is queued for insertion. Any
            // other Id must match a stored row, or the save raises instead of inserting.
            if (pedido.Id == 0)
            {
                entity = new PedidoDeVendaEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(p => p.Id == pedido.Id);
                if (entity == null) throw new Exception("Pedido não encontrado!");
            }
            entity.IdEmpresa = pedido.IdEmpresa;
            entity.IdCliente = pedido.IdCliente;
            entity.DataDeEmissao = pedido.DataDeEmissao;
            entity.NumeroDoPedido = pedido.NumeroDoPedido;
            Copia(pedido.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += pedido.EntityChanged;

            var itens = Db.GetTable<ItemDePedidoDeVendaEntity>();
            // A new order has no stored items, so the query is skipped. Otherwise the stored items
            // are keyed by Id, and each one matched below is removed. For example, stored 5, 6 and
            // 7 against BO items 5, 7 and a new one leave only 6 to delete.
            var gravados = pedido.Id == 0 ? new Dictionary<int, ItemDePedidoDeVendaEntity>() : itens.Where(i => i.IdPedido == pedido.Id).ToDictionary(i => i.Id);

            foreach (var item in pedido.Itens)
            {
                // For a new order this is still 0, and the row gets the real value later through
                // the IdPedido handler below.
                item.IdPedido = pedido.Id;
                ItemDePedidoDeVendaEntity linha;
                if (item.Id == 0)
                {
                    linha = new ItemDePedidoDeVendaEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // A non-zero item Id must belong to this order's stored rows. A matched Id is
                    // removed from the dictionary, so the same Id listed twice fails on its second
                    // occurrence.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} do pedido não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                linha.IdPedido = item.IdPedido;
                linha.IdItemDeEstoque = item.IdItemDeEstoque;
                linha.IdLocalDeArmazenagem = item.IdLocalDeArmazenagem;
                linha.IdLavoura = item.IdLavoura;
                linha.IdLote = item.IdLote;
                linha.PrecoUnitario = item.PrecoUnitario;
                linha.Quantidade = item.Quantidade;
                linha.Valor = item.Valor;
                linha.ValorDaBaixaDeEstoque = item.ValorDaBaixaDeEstoque;
                Copia(item.TimeStamp, linha.TimeStamp);

                // Per-iteration copies, so each handler keeps its own row and item.
                var registro = linha;
                var itemDoPedido = item;
                // Whenever the item's IdPedido changes after this call, the new value is copied
                // into its row, so a row still waiting to be inserted is updated before submit.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDoPedido.IdPedido)) registro.IdPedido = itemDoPedido.IdPedido; };
                linha.PropertyChanged += item.EntityChanged;
                // The stock issue's value, set when the stock is lowered after the save, reaches the row at the next SubmitChanges.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDoPedido.ValorDaBaixaDeEstoque)) registro.ValorDaBaixaDeEstoque = itemDoPedido.ValorDaBaixaDeEstoque; };
            }

            // The stored rows left unmatched are the ones no longer in the BO, and they are queued
            // for deletion.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
