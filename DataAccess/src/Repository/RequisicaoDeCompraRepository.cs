/*
 * Maps purchase requisitions and their items, kept in two tables, to and from
 * RequisicaoDeCompraBO. Every read (by Uid, by Id, by a list of Ids or by item Ids) filters the
 * requisition table and hands the query to Monta, which loads the items in one more query and
 * builds the BOs. SalvaRequisicao writes the header, then reconciles the stored items with the
 * BO's Itens: new items are inserted, matching ones updated and the rest deleted. After a save,
 * the BO and each item are subscribed to their entities' PropertyChanged.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Purchase requisitions with their items. Saving and deleting queue the writes for the
    /// caller's SubmitChanges.
    /// </summary>
    public class RequisicaoDeCompraRepository : RepositoryBase, IRequisicaoDeCompraRepository
    {
        /// <summary>
        /// The requisition with this Uid, or null (also when the text is not a Guid).
        /// </summary>
        public RequisicaoDeCompraBO ConsultaRequisicao(string uidRequisicao)
        {
            Guid uid;
            // For example, "abc" fails to parse and gives null without running a query. A
            // well-formed Guid that matches no row also gives null.
            if (!Guid.TryParse(uidRequisicao, out uid)) return null;
            // Monta returns a list ordered by Id, and FirstOrDefault takes its only element, or
            // null when the list is empty.
            return Monta(Db.GetTable<RequisicaoDeCompraEntity>().Where(r => r.Uid == uid)).FirstOrDefault();
        }

        public RequisicaoDeCompraBO ConsultaRequisicao(int idRequisicao)
        {
            return Monta(Db.GetTable<RequisicaoDeCompraEntity>().Where(r => r.Id == idRequisicao)).FirstOrDefault();
        }

        public void ExcluiRequisicao(int idRequisicao)
        {
            var itens = Db.GetTable<ItemDeRequisicaoDeCompraEntity>();
            // The items are queued before the requisition itself is looked up and queued, so both
            // go out in the same submit.
            itens.DeleteAllOnSubmit(itens.Where(i => i.IdRequisicaoDeCompra == idRequisicao).ToList());
            var requisicoes = Db.GetTable<RequisicaoDeCompraEntity>();
            var requisicao = requisicoes.FirstOrDefault(r => r.Id == idRequisicao);
            if (requisicao == null) throw new Exception("Requisição de compra não encontrada!");
            requisicoes.DeleteOnSubmit(requisicao);
        }

        public List<RequisicaoDeCompraBO> ListaRequisicoes(IEnumerable<int> ids)
        {
            // The ids are materialized for the SQL IN list. Ids without a requisition are skipped,
            // and a duplicated id still gives its requisition once.
            var lista = ids.ToList();
            return Monta(Db.GetTable<RequisicaoDeCompraEntity>().Where(r => lista.Contains(r.Id)));
        }

        /// <summary>
        /// The requisitions that hold one of the items.
        /// </summary>
        public List<RequisicaoDeCompraBO> ListaRequisicoesContendo(IEnumerable<int> idsDeItensDeRequisicao)
        {
            var lista = idsDeItensDeRequisicao.ToList();
            // Several items of the same requisition repeat its id here, and Contains still returns
            // that requisition once. For example, items 7 and 8 of requisition 2 give ids 2, 2 and
            // a single requisition.
            var idsRequisicoes = Db.GetTable<ItemDeRequisicaoDeCompraEntity>().Where(i => lista.Contains(i.Id)).Select(i => i.IdRequisicaoDeCompra).ToList();
            return Monta(Db.GetTable<RequisicaoDeCompraEntity>().Where(r => idsRequisicoes.Contains(r.Id)));
        }

        /// <summary>
        /// Inserts or updates the requisition and its items; items no longer in it are deleted. A
        /// new requisition gets a Uid.
        /// </summary>
        public void SalvaRequisicao(RequisicaoDeCompraBO requisicao)
        {
            var requisicoes = Db.GetTable<RequisicaoDeCompraEntity>();
            RequisicaoDeCompraEntity entity;
            // Id 0 inserts a new requisition. Any other Id must be stored or the call throws.
            if (requisicao.Id == 0)
            {
                entity = new RequisicaoDeCompraEntity();
                requisicoes.InsertOnSubmit(entity);
                // A Uid already set on the BO is kept. Only an empty one gets a new Guid, and it
                // is written to the BO so the caller sees it.
                if (requisicao.Uid == Guid.Empty) requisicao.Uid = Guid.NewGuid();
            }
            else
            {
                entity = requisicoes.FirstOrDefault(r => r.Id == requisicao.Id);
                if (entity == null) throw new Exception("Requisição de compra não encontrada!");
            }
            // The Uid is assigned on both paths, so an update writes whatever Uid the BO carries.
            entity.Uid = requisicao.Uid;
            entity.Data = requisicao.Data;
            entity.IdEmpresa = requisicao.IdEmpresa;
            entity.IdUsuario = requisicao.IdUsuario;
            entity.IdCentroDeCusto = requisicao.IdCentroDeCusto;
            entity.NomeDoSolicitante = requisicao.NomeDoSolicitante;
            entity.Titulo = requisicao.Titulo;
            entity.SituacaoDaRequisicao = requisicao.SituacaoDaRequisicao;
            entity.IsCompraEncerradaManualmente = requisicao.IsCompraEncerradaManualmente;
            entity.IsAlteracaoPermitidaAposAprovacao = requisicao.IsAlteracaoPermitidaAposAprovacao;
            entity.ComentariosDoAvaliador = requisicao.ComentariosDoAvaliador;
            // The version is copied on inserts too. Nothing is copied if either array is null.
            Copia(requisicao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += requisicao.EntityChanged;

            var itens = Db.GetTable<ItemDeRequisicaoDeCompraEntity>();
            // A new requisition has no stored items. Otherwise the dictionary holds them by Id,
            // and each BO item found is removed, so the leftovers are the rows to delete.
            var gravados = requisicao.Id == 0 ? new Dictionary<int, ItemDeRequisicaoDeCompraEntity>() : itens.Where(i => i.IdRequisicaoDeCompra == requisicao.Id).ToDictionary(i => i.Id);
            foreach (var item in requisicao.Itens)
            {
                ItemDeRequisicaoDeCompraEntity linha;
                // For example, stored items 3 and 4, with BO items 4 and one new item, give an
                // update of 4, one insert and the delete of 3.
                if (item.Id == 0)
                {
                    linha = new ItemDeRequisicaoDeCompraEntity();
                    itens.InsertOnSubmit(linha);
                }
                else
                {
                    // An Id not stored under this requisition, or one repeated in the BO, throws.
                    // Whatever was queued before stays queued.
                    if (!gravados.TryGetValue(item.Id, out linha)) throw new Exception(string.Format("Item {0} da requisição não encontrado!", item.Id));
                    gravados.Remove(item.Id);
                }
                linha.IdRequisicaoDeCompra = item.IdRequisicaoDeCompra;
                linha.IdItemDeEstoque = item.IdItemDeEstoque;
                linha.NomeDoItem = item.NomeDoItem;
                linha.IdUnidadeDeMedida = item.IdUnidadeDeMedida;
                linha.Quantidade = item.Quantidade;
                linha.Prioridade = item.Prioridade;
                linha.Referencia = item.Referencia;
                linha.ReferenciaAlternativa = item.ReferenciaAlternativa;
                linha.Observacoes = item.Observacoes;
                linha.Aplicacao = item.Aplicacao;
                linha.Destino = item.Destino;
                linha.IdItemDeImobilizado = item.IdItemDeImobilizado;
                linha.IdCentroDeCusto = item.IdCentroDeCusto;
                linha.IdContaDebito = item.IdContaDebito;
                Copia(item.TimeStamp, linha.TimeStamp);

                // These per-iteration copies make each handler write to its own row.
                var registro = linha;
                var itemDaRequisicao = item;
                // Only IdRequisicaoDeCompra is forwarded from the item to its row, so a later
                // change to the item's requisition Id also reaches the queued row before the
                // submit.
                item.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(itemDaRequisicao.IdRequisicaoDeCompra)) registro.IdRequisicaoDeCompra = itemDaRequisicao.IdRequisicaoDeCompra; };
                linha.PropertyChanged += item.EntityChanged;
            }
            // When there are no leftovers, the call is skipped. Otherwise every stored item
            // missing from the BO is queued for deletion.
            if (gravados.Any()) itens.DeleteAllOnSubmit(gravados.Values);
        }

        public void SalvaRequisicoes(IEnumerable<RequisicaoDeCompraBO> requisicoes)
        {
            // Each requisition is saved in turn. An exception stops the loop, with the earlier
            // requisitions already queued.
            foreach (var requisicao in requisicoes) SalvaRequisicao(requisicao);
        }

        private List<RequisicaoDeCompraBO> Monta(IQueryable<RequisicaoDeCompraEntity> query)
        {
            // The requisitions are read first so that their Ids can drive the single items query.
            var requisicoes = query.OrderBy(r => r.Id).ToList();
            var ids = requisicoes.Select(r => r.Id).ToList();
            // One query loads the items of all the requisitions, ordered by Id and grouped by
            // requisition in memory.
            var itens = Db.GetTable<ItemDeRequisicaoDeCompraEntity>().Where(i => ids.Contains(i.IdRequisicaoDeCompra)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdRequisicaoDeCompra);
            return requisicoes.Select(r =>
            {
                var requisicao = new RequisicaoDeCompraBO
                {
                    Id = r.Id,
                    TimeStamp = r.TimeStamp,
                    Uid = r.Uid,
                    Data = r.Data,
                    IdEmpresa = r.IdEmpresa,
                    IdUsuario = r.IdUsuario,
                    IdCentroDeCusto = r.IdCentroDeCusto,
                    NomeDoSolicitante = r.NomeDoSolicitante,
                    Titulo = r.Titulo,
                    SituacaoDaRequisicao = r.SituacaoDaRequisicao,
                    IsCompraEncerradaManualmente = r.IsCompraEncerradaManualmente,
                    IsAlteracaoPermitidaAposAprovacao = r.IsAlteracaoPermitidaAposAprovacao,
                    ComentariosDoAvaliador = r.ComentariosDoAvaliador
                };
                // The lookup returns an empty sequence for a requisition without items, so
                // AdicionaItens always receives a list, possibly an empty one.
                requisicao.AdicionaItens(itens[r.Id].Select(i => new RequisicaoDeCompraBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdItemDeEstoque = i.IdItemDeEstoque,
                    NomeDoItem = i.NomeDoItem,
                    IdUnidadeDeMedida = i.IdUnidadeDeMedida,
                    Quantidade = i.Quantidade,
                    Prioridade = i.Prioridade,
                    Referencia = i.Referencia,
                    ReferenciaAlternativa = i.ReferenciaAlternativa,
                    Observacoes = i.Observacoes,
                    Aplicacao = i.Aplicacao,
                    Destino = i.Destino,
                    IdItemDeImobilizado = i.IdItemDeImobilizado,
                    IdCentroDeCusto = i.IdCentroDeCusto,
                    IdContaDebito = i.IdContaDebito
                }).ToList());
                return requisicao;
            }).ToList();
        }
    }
}
