/*
 * Loads a feed order with its items and saves an order together with its item list. Reads project
 * the order row into a BO, then its items in Numero order. ConsultaPedidoUsandoItem finds the
 * order through one of its items and reuses ConsultaPedido. Saving copies the order's fields,
 * deletes stored items the BO no longer lists, and inserts or overwrites the rest, all queued on
 * the data context.
 */
using Domain.entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Feed orders of the farms with their items. Saving queues the writes for the caller's
    /// SubmitChanges: a new order's Id reaches its items when the order is inserted, and the
    /// stored items the order no longer has are deleted.
    /// </summary>
    public class PedidoDeRacaoRepository : RepositoryBase, IPedidoDeRacaoRepository
    {
        /// <summary>
        /// Null when there is no such order.
        /// </summary>
        public PedidoDeRacaoBO ConsultaPedido(int idPedido)
        {
            var pedido = Db.GetTable<PedidoDeRacao>().Where(p => p.Id == idPedido).Select(p => new PedidoDeRacaoBO
            {
                Id = p.Id,
                TimeStamp = p.TimeStamp,
                DataDeEmissao = p.DataDeEmissao,
                DataDeCancelamento = p.DataDeCancelamento,
                IdGranja = p.IdGranja,
                Observacao = p.Observacao
            }).FirstOrDefault();
            if (pedido == null) return null;

            // Items come in Numero order and are handed to the BO through AdicionaItens.
            pedido.AdicionaItens(Db.GetTable<ItemDePedidoDeRacao>().Where(i => i.IdPedidoDeRacao == idPedido).OrderBy(i => i.Numero).Select(i => new PedidoDeRacaoBO.Item
            {
                Id = i.Id,
                TimeStamp = i.TimeStamp,
                IdItemDeEstoque = i.IdItemDeEstoque,
                Numero = i.Numero,
                Quantidade = i.Quantidade,
                QuantidadePorBatelada = i.QuantidadePorBatelada,
                QuantidadeAjustada = i.QuantidadeAjustada
            }).ToList());
            return pedido;
        }

        /// <summary>
        /// The order the item belongs to; null when there is no such item.
        /// </summary>
        public PedidoDeRacaoBO ConsultaPedidoUsandoItem(int idItemDePedido)
        {
            // The cast to int? makes a missing item give null instead of 0, which would otherwise
            // look like an order Id.
            var idPedido = Db.GetTable<ItemDePedidoDeRacao>().Where(i => i.Id == idItemDePedido).Select(i => (int?)i.IdPedidoDeRacao).FirstOrDefault();
            return idPedido.HasValue ? ConsultaPedido(idPedido.Value) : null;
        }

        public void SalvaPedido(PedidoDeRacaoBO pedido)
        {
            var pedidos = Db.GetTable<PedidoDeRacao>();
            PedidoDeRacao entity;
            if (pedido.Id == 0)
            {
                entity = new PedidoDeRacao();
                pedidos.InsertOnSubmit(entity);
            }
            else
            {
                entity = pedidos.FirstOrDefault(p => p.Id == pedido.Id);
                if (entity == null) throw new Exception("Pedido de ração não encontrado!");
                Copia(pedido.TimeStamp, entity.TimeStamp);
            }
            entity.DataDeEmissao = pedido.DataDeEmissao;
            entity.DataDeCancelamento = pedido.DataDeCancelamento;
            entity.IdGranja = pedido.IdGranja;
            entity.Observacao = pedido.Observacao;
            entity.PropertyChanged += pedido.EntityChanged;

            var itens = Db.GetTable<ItemDePedidoDeRacao>();
            // Ids of the items the BO keeps; new items, with Id 0, are left out.
            var idsMantidos = pedido.Itens.Where(i => i.Id != 0).Select(i => i.Id).ToList();
            // Only a stored order can have items to drop. Example: with stored items 5, 6 and 7
            // and a BO holding 5, 7 and one new item, item 6 is deleted, 5 and 7 are overwritten
            // and one item is inserted.
            if (pedido.Id != 0)
                itens.DeleteAllOnSubmit(itens.Where(i => i.IdPedidoDeRacao == pedido.Id && !idsMantidos.Contains(i.Id)).ToList());

            foreach (var item in pedido.Itens)
            {
                ItemDePedidoDeRacao itemEntity;
                if (item.Id == 0)
                {
                    itemEntity = new ItemDePedidoDeRacao();
                    itens.InsertOnSubmit(itemEntity);
                }
                else
                {
                    // Each kept item is looked up on its own and must exist, or the save throws.
                    itemEntity = itens.FirstOrDefault(i => i.Id == item.Id);
                    if (itemEntity == null) throw new Exception("Item do pedido de ração não encontrado!");
                    Copia(item.TimeStamp, itemEntity.TimeStamp);
                }
                // For a new order, entity.Id is still 0 here; the handler below fills in the real
                // Id.
                itemEntity.IdPedidoDeRacao = entity.Id;
                itemEntity.IdItemDeEstoque = item.IdItemDeEstoque;
                itemEntity.Numero = item.Numero;
                itemEntity.Quantidade = item.Quantidade;
                itemEntity.QuantidadePorBatelada = item.QuantidadePorBatelada;
                itemEntity.QuantidadeAjustada = item.QuantidadeAjustada;
                itemEntity.PropertyChanged += item.EntityChanged;
                // Gives the handler its own reference to this item entity. The handler runs after
                // this loop, when the context submits and sets the order's Id: if the database
                // gives the order Id 88, each item's IdPedidoDeRacao becomes 88.
                var alvo = itemEntity;
                entity.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") alvo.IdPedidoDeRacao = entity.Id; };
            }
        }
    }
}
