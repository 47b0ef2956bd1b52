/*
 * Reads, saves and deletes feed loading orders together with their items. ListaOrdens loads orders
 * and items in two queries and joins them in memory; ConsultaOrdem is ListaOrdens for a single id.
 * SalvaOrdem maps the order and then salvaItens syncs the item rows; both only queue work in Db,
 * and the caller submits.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Feed loading orders and their items. Saving queues the writes for the caller's
    /// SubmitChanges: a new order's Id reaches its items through the change events (the items
    /// follow the order through OrdemChanged).
    /// </summary>
    public class OrdemDeCarregamentoDeRacaoRepository : RepositoryBase, IOrdemDeCarregamentoDeRacaoRepository
    {
        /// <summary>
        /// Null when there is no such order.
        /// </summary>
        public OrdemDeCarregamentoDeRacaoBO ConsultaOrdem(int idOrigem)
        {
            // For an unknown id, ListaOrdens returns an empty list, so the result is null.
            return ListaOrdens(new List<int> { idOrigem }).FirstOrDefault();
        }

        public void ExcluiOrdem(int idOrdem)
        {
            var table = Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>();
            var entity = table.FirstOrDefault(o => o.Id == idOrdem);
            // An unknown id throws before anything is queued.
            if (entity == null) throw new Exception("Ordem de carregamento não encontrada!");
            var itens = Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>();
            // The order's items are queued for deletion in the same call as the order.
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdOrdem == idOrdem).ToList());
            table.DeleteOnSubmit(entity);
        }

        /// <summary>
        /// The orders with their items.
        /// </summary>
        public List<OrdemDeCarregamentoDeRacaoBO> ListaOrdens(IEnumerable<int> idsOrdens)
        {
            var ids = idsOrdens.Distinct().ToList();
            // Empty input returns at once, without querying.
            if (!ids.Any()) return new List<OrdemDeCarregamentoDeRacaoBO>();

            // Ids with no stored order are simply absent, so the result can be shorter than the
            // input. Orders come back in Id order.
            var ordens = (from o in Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>()
                          where ids.Contains(o.Id)
                          orderby o.Id
                          select new OrdemDeCarregamentoDeRacaoBO
                          {
                              Id = o.Id,
                              TimeStamp = o.TimeStamp,
                              IdGranja = o.IdGranja,
                              DataDeEmissao = o.DataDeEmissao,
                              IdUsuarioDeEmissao = o.IdUsuarioDeEmissao,
                              DataDeEmbarque = o.DataDeEmbarque,
                              IdUsuarioDeEmbarque = o.IdUsuarioDeEmbarque,
                              DataDeEntrega = o.DataDeEntrega,
                              IdUsuarioDeEntrega = o.IdUsuarioDeEntrega,
                              NomeDoMotorista = o.NomeDoMotorista,
                              PlacaDoVeiculo = o.PlacaDoVeiculo,
                              IdPesagem = o.IdPesagem
                          }).ToList();

            // The items are materialised before ToLookup, so the grouping happens in memory;
            // within each order they keep ascending Id.
            var itens = (from i in Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>()
                         where ids.Contains(i.IdOrdem)
                         orderby i.Id
                         select new OrdemDeCarregamentoDeRacaoBO.Item
                         {
                             Id = i.Id,
                             TimeStamp = i.TimeStamp,
                             IdOrdem = i.IdOrdem,
                             IdItemDePedido = i.IdItemDePedido,
                             Quantidade = i.Quantidade,
                             IdBatelada = i.IdBatelada,
                             NumeroDaCaixa = i.NumeroDaCaixa,
                             NumeroDoLacre = i.NumeroDoLacre,
                             IdItemDeEstoque = i.IdItemDeEstoque
                         }).ToList().ToLookup(i => i.IdOrdem);

            // Indexing a lookup with a key it lacks gives an empty sequence, so an order without
            // items still gets AdicionaItens, with nothing to add.
            foreach (var ordem in ordens)
                ordem.AdicionaItens(itens[ordem.Id]);

            return ordens;
        }

        /// <summary>
        /// Writes the order and makes its stored items exactly the BO's items: new items are added,
        /// known ones updated and the others deleted.
        /// </summary>
        public void SalvaOrdem(OrdemDeCarregamentoDeRacaoBO ordemBO)
        {
            var table = Db.GetTable<OrdemDeCarregamentoDeRacaoEntity>();
            OrdemDeCarregamentoDeRacaoEntity entity;

            // Id 0 queues a new order; any other Id must be stored, or an exception is thrown.
            if (ordemBO.Id == 0)
            {
                entity = new OrdemDeCarregamentoDeRacaoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(o => o.Id == ordemBO.Id);
                if (entity == null) throw new Exception("Ordem de carregamento não encontrada!");
            }
            entity.IdGranja = ordemBO.IdGranja;
            entity.DataDeEmissao = ordemBO.DataDeEmissao;
            entity.IdUsuarioDeEmissao = ordemBO.IdUsuarioDeEmissao;
            entity.DataDeEmbarque = ordemBO.DataDeEmbarque;
            entity.IdUsuarioDeEmbarque = ordemBO.IdUsuarioDeEmbarque;
            entity.DataDeEntrega = ordemBO.DataDeEntrega;
            entity.IdUsuarioDeEntrega = ordemBO.IdUsuarioDeEntrega;
            entity.NomeDoMotorista = ordemBO.NomeDoMotorista;
            entity.PlacaDoVeiculo = ordemBO.PlacaDoVeiculo;
            entity.IdPesagem = ordemBO.IdPesagem;
            Copia(ordemBO.TimeStamp, entity.TimeStamp);
            // Attached after the fields are set, so only the entity's later changes reach the BO.
            entity.PropertyChanged += ordemBO.EntityChanged;

            // The items are synced in the same call; nothing is submitted here.
            salvaItens(ordemBO);
        }

        private void salvaItens(OrdemDeCarregamentoDeRacaoBO ordem)
        {
            var table = Db.GetTable<ItemDeOrdemDeCarregamentoDeRacaoEntity>();
            // A new order has no stored items, so the database is not queried. Otherwise the
            // order's stored items are keyed by Id for matching.
            var gravados = ordem.Id == 0 ? new Dictionary<int, ItemDeOrdemDeCarregamentoDeRacaoEntity>() : table.Where(i => i.IdOrdem == ordem.Id).ToDictionary(i => i.Id);

            foreach (var item in ordem.Itens)
            {
                ItemDeOrdemDeCarregamentoDeRacaoEntity entity;
                if (item.Id == 0)
                {
                    entity = new ItemDeOrdemDeCarregamentoDeRacaoEntity();
                    table.InsertOnSubmit(entity);
                }
                else
                {
                    // An item whose Id is not among this order's stored items throws. So does an
                    // Id listed twice, because the first match removed it from gravados. For a new
                    // order, any nonzero item Id throws.
                    if (!gravados.TryGetValue(item.Id, out entity)) throw new Exception(string.Format("Item {0} da ordem de carregamento não encontrado!", item.Id));
                    // Removing each match leaves in gravados only the stored items the BO no
                    // longer lists.
                    gravados.Remove(item.Id);
                }

                // For a new order this writes 0; the handler below updates the row when the item's
                // IdOrdem changes.
                entity.IdOrdem = ordem.Id;
                entity.IdItemDePedido = item.IdItemDePedido;
                entity.Quantidade = item.Quantidade;
                entity.IdBatelada = item.IdBatelada;
                entity.NumeroDaCaixa = item.NumeroDaCaixa;
                entity.NumeroDoLacre = item.NumeroDoLacre;
                entity.IdItemDeEstoque = item.IdItemDeEstoque;
                Copia(item.TimeStamp, entity.TimeStamp);

                // The item follows the order's Id (OrdemChanged); the row still waiting follows the item.
                var linha = entity;
                var itemDaOrdem = item;
                // Only a change named IdOrdem is copied to the row; other item properties are
                // ignored by this handler.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDaOrdem.IdOrdem)) linha.IdOrdem = itemDaOrdem.IdOrdem; };
                entity.PropertyChanged += item.EntityChanged;
            }

            // Stored items left unmatched are queued for deletion. An order stored with items 4, 5
            // and 6, saved from a BO listing 4, 6 and one new item, loses item 5 and gains one
            // row.
            if (gravados.Any()) table.DeleteAllOnSubmit(gravados.Values);
        }
    }
}
