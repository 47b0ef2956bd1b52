/*
 * Reads, saves and deletes payment authorizations with their items, each item pointing at a
 * payable, mapping AutorizacaoDePagamentoEntity and ItemDeAutorizacaoDePagamentoEntity to
 * AutorizacaoDePagamentoBO. Lista loads the headers and then all their items in one query, and
 * Consulta reuses it for a single id. Salva queues the header and reconciles the stored items
 * against the BO's. A new header is submitted at once so its generated id can be written into the
 * items; the rest waits for the caller's submit.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Payment authorizations with their items (a payable each). Saving queues the writes; the
    /// caller submits.
    /// </summary>
    public class AutorizacaoDePagamentoRepository : RepositoryBase, IAutorizacaoDePagamentoRepository
    {
        public AutorizacaoDePagamentoBO Consulta(int idAutorizacaoDePagamento)
        {
            // Returns null when no authorization has this id.
            return Lista(new[] { idAutorizacaoDePagamento }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the authorizations with their items.
        /// </summary>
        public void Exclui(IEnumerable<int> idsAutorizacoes)
        {
            var ids = idsAutorizacoes.ToList();
            var itens = Db.GetTable<ItemDeAutorizacaoDePagamentoEntity>();
            // Items are queued for deletion before their authorizations, both by the same id list.
            // Nothing is written until the caller submits.
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdAutorizacao)).ToList());
            var table = Db.GetTable<AutorizacaoDePagamentoEntity>();
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
        }

        public List<AutorizacaoDePagamentoBO> Lista(IEnumerable<int> idsAutorizacoes)
        {
            var ids = idsAutorizacoes.ToList();
            var autorizacoes = (from a in Db.GetTable<AutorizacaoDePagamentoEntity>()
                                where ids.Contains(a.Id)
                                orderby a.Id
                                select new AutorizacaoDePagamentoBO
                                {
                                    Id = a.Id,
                                    TimeStamp = a.TimeStamp,
                                    DataDeReferencia = a.DataDeReferencia,
                                    IdContaCorrente = a.IdContaCorrente,
                                    PagamentoAutorizado = a.PagamentoAutorizado
                                }).ToList();
            // When no authorizations are found, the item query is skipped.
            if (!autorizacoes.Any()) return autorizacoes;

            // One query fetches the items of all the authorizations, ordered by Id and grouped in
            // memory. An authorization without items gets an empty sequence from the lookup, not
            // an error.
            var itens = Db.GetTable<ItemDeAutorizacaoDePagamentoEntity>().Where(i => ids.Contains(i.IdAutorizacao)).OrderBy(i => i.Id).ToList().ToLookup(i => i.IdAutorizacao);
            foreach (var autorizacao in autorizacoes)
                autorizacao.AdicionaItens(itens[autorizacao.Id].Select(i => new AutorizacaoDePagamentoBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdContaAPagar = i.IdContaAPagar,
                    ValorAutorizado = i.ValorAutorizado
                }).ToList());
            return autorizacoes;
        }

        /// <summary>
        /// Queues the authorization and makes its items exactly those of the BO; a new
        /// authorization is written first, so its items receive its id.
        /// </summary>
        public void Salva(AutorizacaoDePagamentoBO autorizacao)
        {
            var table = Db.GetTable<AutorizacaoDePagamentoEntity>();
            AutorizacaoDePagamentoEntity entity;
            if (autorizacao.Id == 0)
            {
                entity = new AutorizacaoDePagamentoEntity(); adapta(autorizacao, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += autorizacao.EntityChanged;
                // Submitted at once so entity.Id holds the generated value before the items need
                // it. This also writes any other change pending on the context. The
                // PropertyChanged subscription made just before lets the BO receive the new
                // values.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == autorizacao.Id);
                if (entity == null) throw new Exception("Autorização de pagamento não encontrada!");
                adapta(autorizacao, entity);
                entity.PropertyChanged += autorizacao.EntityChanged;
            }
            var idAutorizacao = entity.Id;

            var itens = Db.GetTable<ItemDeAutorizacaoDePagamentoEntity>();
            var gravados = itens.Where(i => i.IdAutorizacao == idAutorizacao).ToList();
            var ids = autorizacao.Itens.Select(i => i.Id).ToList();
            // Example: stored items 5, 6 and 7 against BO items 5 and a new one with Id 0 queue
            // deletes of 6 and 7, an update of 5 and an insert.
            itens.DeleteAllOnSubmit(gravados.Where(i => !ids.Contains(i.Id)));
            foreach (var item in autorizacao.Itens)
            {
                item.IdAutorizacao = idAutorizacao;
                // An item with Id 0, or with an Id not stored under this authorization, is
                // inserted as a new row.
                var entityItem = item.Id == 0 ? null : gravados.FirstOrDefault(i => i.Id == item.Id);
                if (entityItem == null) { entityItem = new ItemDeAutorizacaoDePagamentoEntity(); itens.InsertOnSubmit(entityItem); }
                entityItem.IdAutorizacao = idAutorizacao;
                entityItem.IdContaAPagar = item.IdContaAPagar;
                entityItem.ValorAutorizado = item.ValorAutorizado;
                Copia(item.TimeStamp, entityItem.TimeStamp);
                entityItem.PropertyChanged += item.EntityChanged;
            }
        }

        public void Salva(IEnumerable<AutorizacaoDePagamentoBO> autorizacoes)
        {
            // Saved in order. Each new authorization among them submits its header at once, and
            // the rest stay queued.
            foreach (var autorizacao in autorizacoes) Salva(autorizacao);
        }

        private void adapta(AutorizacaoDePagamentoBO bo, AutorizacaoDePagamentoEntity entity)
        {
            entity.DataDeReferencia = bo.DataDeReferencia;
            entity.IdContaCorrente = bo.IdContaCorrente;
            entity.PagamentoAutorizado = bo.PagamentoAutorizado;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
