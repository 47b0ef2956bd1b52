/*
 * Reads and saves budget allocations, each tied to an origin name and an origin id, with items
 * that split the value over budget accounts. Lista fetches the allocations of several origin ids
 * in one query and all their items in a second, grouping the items by allocation; Consulta is its
 * single-id case. Salva writes the header, then makes the stored items match the BO's list. Both
 * delete overloads end in exclui, which queues items and headers together. Only saving a new
 * allocation submits; everything else is only queued.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Budget allocations of documents, one per origin, with their items by budget account.
    /// Saving queues the writes; the caller submits.
    /// </summary>
    public class ApropriacaoDoBudgetRepository : RepositoryBase, IApropriacaoDoBudgetRepository
    {
        public ApropriacaoDoBudgetBO Consulta(string origem, int idOrigem)
        {
            // Returns the origin's allocation with the lowest Id, or null when the origin has
            // none.
            return Lista(origem, new[] { idOrigem }).FirstOrDefault();
        }

        public void Exclui(ApropriacaoDoBudgetBO apropriacao)
        {
            // An allocation that was never saved has nothing to delete.
            if (apropriacao.Id == 0) return;
            exclui(new List<int> { apropriacao.Id });
        }

        public void Exclui(string origem, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            // Finds the allocation ids of the origins, then deletes them through exclui. Origins
            // without an allocation are skipped.
            exclui(Db.GetTable<ApropriacaoDoBudgetEntity>().Where(a => a.Origem == origem && ids.Contains(a.IdOrigem)).Select(a => a.Id).ToList());
        }

        public List<ApropriacaoDoBudgetBO> Lista(string origem, IEnumerable<int> idsOrigens)
        {
            var idsDasOrigens = idsOrigens.ToList();
            var apropriacoes = (from a in Db.GetTable<ApropriacaoDoBudgetEntity>()
                                where a.Origem == origem && idsDasOrigens.Contains(a.IdOrigem)
                                orderby a.Id
                                select new ApropriacaoDoBudgetBO
                                {
                                    Id = a.Id,
                                    TimeStamp = a.TimeStamp,
                                    Origem = a.Origem,
                                    IdOrigem = a.IdOrigem,
                                    Descricao = a.Descricao,
                                    Valor = a.Valor
                                }).ToList();
            // With no allocations, the item query is skipped.
            if (!apropriacoes.Any()) return apropriacoes;

            var ids = apropriacoes.Select(a => a.Id).ToList();
            // One query loads the items of all the allocations. The lookup returns an empty
            // sequence for an allocation without items, so each allocation gets a list, possibly
            // an empty one.
            var itens = Db.GetTable<ItemDeApropriacaoDoBudgetEntity>().Where(i => ids.Contains(i.IdApropriacao)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdApropriacao);
            foreach (var apropriacao in apropriacoes)
                apropriacao.IncluiItens(itens[apropriacao.Id].Select(i => new ApropriacaoDoBudgetBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdApropriacao = i.IdApropriacao,
                    IdConta = i.IdConta,
                    Percentagem = i.Percentagem,
                    Valor = i.Valor
                }).ToList());
            return apropriacoes;
        }

        /// <summary>
        /// Queues the allocation and makes its items exactly those of the BO; a new allocation is
        /// written first, so its items receive its id.
        /// </summary>
        public void Salva(ApropriacaoDoBudgetBO apropriacao)
        {
            var table = Db.GetTable<ApropriacaoDoBudgetEntity>();
            ApropriacaoDoBudgetEntity entity;
            if (apropriacao.Id == 0)
            {
                entity = new ApropriacaoDoBudgetEntity(); adapta(apropriacao, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += apropriacao.EntityChanged;
                // Submitting makes the database assign the new allocation's Id, which the items
                // need. It also writes any other change already queued on Db.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == apropriacao.Id);
                if (entity == null) throw new Exception("Apropriação do budget não encontrada!");
                adapta(apropriacao, entity);
                entity.PropertyChanged += apropriacao.EntityChanged;
            }
            var idApropriacao = entity.Id;

            var itens = Db.GetTable<ItemDeApropriacaoDoBudgetEntity>();
            var gravados = itens.Where(i => i.IdApropriacao == idApropriacao).ToList();
            var ids = apropriacao.Itens.Select(i => i.Id).ToList();
            // Stored items whose Id the BO no longer holds are deleted. The rest are updated, and
            // items with Id 0, or with an Id not stored under this allocation, are inserted.
            itens.DeleteAllOnSubmit(gravados.Where(i => !ids.Contains(i.Id)));
            foreach (var item in apropriacao.Itens)
            {
                // The BO item also receives the allocation's Id, so the items of a new allocation
                // know it after the save.
                item.IdApropriacao = idApropriacao;
                var entityItem = item.Id == 0 ? null : gravados.FirstOrDefault(i => i.Id == item.Id);
                if (entityItem == null) { entityItem = new ItemDeApropriacaoDoBudgetEntity(); itens.InsertOnSubmit(entityItem); }
                entityItem.IdApropriacao = idApropriacao;
                entityItem.IdConta = item.IdConta;
                entityItem.Percentagem = item.Percentagem;
                entityItem.Valor = item.Valor;
                Copia(item.TimeStamp, entityItem.TimeStamp);
                entityItem.PropertyChanged += item.EntityChanged;
            }
        }

        private void exclui(List<int> ids)
        {
            // An empty list returns early, so no query runs.
            if (!ids.Any()) return;
            var itens = Db.GetTable<ItemDeApropriacaoDoBudgetEntity>();
            // Items are queued together with their allocations, so no item is left pointing to a
            // removed allocation.
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdApropriacao)).ToList());
            var table = Db.GetTable<ApropriacaoDoBudgetEntity>();
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
        }

        private void adapta(ApropriacaoDoBudgetBO bo, ApropriacaoDoBudgetEntity entity)
        {
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.Descricao = bo.Descricao;
            entity.Valor = bo.Valor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
