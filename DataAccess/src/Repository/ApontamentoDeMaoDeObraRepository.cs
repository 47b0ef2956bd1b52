/*
 * Reads and saves labour records of service orders together with their per-worker items.
 * ConsultaApontamento loads a record and then its items in a second query. SalvaApontamento writes
 * the record, then reconciles the stored items with the BO's list by inserting, updating or
 * deleting them. Deletions and item writes are only queued on Db; only saving a new record
 * submits.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Labour records of the service orders (a day's goal and pay) with the production of each
    /// worker. Saving queues the writes; the caller submits.
    /// </summary>
    public class ApontamentoDeMaoDeObraRepository : RepositoryBase, IApontamentoDeMaoDeObraRepository
    {
        /// <summary>
        /// The record with its workers; null when there is none with this id.
        /// </summary>
        public ApontamentoDeMaoDeObraBO ConsultaApontamento(int idApontamento)
        {
            var apontamento = Db.GetTable<ApontamentoDeMaoDeObraEntity>().Where(a => a.Id == idApontamento)
                .Select(a => new ApontamentoDeMaoDeObraBO
                {
                    Id = a.Id,
                    TimeStamp = a.TimeStamp,
                    IdOrdemDeServico = a.IdOrdemDeServico,
                    DataDeReferencia = a.DataDeReferencia,
                    Meta = a.Meta,
                    RemuneracaoPorUnidade = a.RemuneracaoPorUnidade,
                    RemuneracaoPorUnidadeAcimaDaMeta = a.RemuneracaoPorUnidadeAcimaDaMeta
                }).FirstOrDefault();
            // When the record is missing, no items are queried.
            if (apontamento == null) return null;

            // The items are attached in Id order.
            apontamento.AdicionaItens(Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>().Where(i => i.IdApontamento == idApontamento).OrderBy(i => i.Id)
                .Select(i => new ApontamentoDeMaoDeObraBO.Item
                {
                    Id = i.Id,
                    TimeStamp = i.TimeStamp,
                    IdApontamento = i.IdApontamento,
                    IdFuncionario = i.IdFuncionario,
                    HorasTrabalhadas = i.HorasTrabalhadas,
                    Producao = i.Producao,
                    Remuneracao = i.Remuneracao
                }).ToList());
            return apontamento;
        }

        /// <summary>
        /// Queues the deletion of the records with their workers.
        /// </summary>
        public void ExcluiApontamentos(IEnumerable<int> idsDosApontamentos)
        {
            // The ids are listed once so that the same list serves both queries. Items are queued
            // together with their records, so none is left without its record.
            var ids = idsDosApontamentos.ToList();
            var itens = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>();
            itens.DeleteAllOnSubmit(itens.Where(i => ids.Contains(i.IdApontamento)).ToList());
            var apontamentos = Db.GetTable<ApontamentoDeMaoDeObraEntity>();
            apontamentos.DeleteAllOnSubmit(apontamentos.Where(a => ids.Contains(a.Id)).ToList());
        }

        /// <summary>
        /// Queues the record and makes its workers exactly those of the BO; a new record is
        /// written first, so its workers receive its id.
        /// </summary>
        public void SalvaApontamento(ApontamentoDeMaoDeObraBO apontamento)
        {
            var table = Db.GetTable<ApontamentoDeMaoDeObraEntity>();
            ApontamentoDeMaoDeObraEntity entity;
            if (apontamento.Id == 0)
            {
                entity = new ApontamentoDeMaoDeObraEntity(); adapta(apontamento, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += apontamento.EntityChanged;
                // Submitting here makes the database assign the new record's Id, which the items
                // below need. It also writes any other change already queued on Db.
                Db.SubmitChanges();
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == apontamento.Id);
                if (entity == null) throw new Exception("Apontamento de mão de obra não encontrado!");
                adapta(apontamento, entity);
                entity.PropertyChanged += apontamento.EntityChanged;
            }
            // For a new record this is the Id just assigned by the submit; for an existing record
            // it is the stored Id.
            var idApontamento = entity.Id;

            var itens = Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>();
            // The stored items are loaded once and used both to find deletions and to match
            // updates.
            var gravados = itens.Where(i => i.IdApontamento == idApontamento).ToList();
            var ids = apontamento.Itens.Select(i => i.Id).ToList();
            // Stored items whose Id is not in the BO are deleted. For example, with stored items
            // 5, 6 and 7 and BO items 6 and a new one with Id 0, items 5 and 7 are deleted, 6 is
            // updated and one row is inserted.
            itens.DeleteAllOnSubmit(gravados.Where(i => !ids.Contains(i.Id)));
            foreach (var item in apontamento.Itens)
            {
                // An item with Id 0, or with an Id not among this record's stored items, becomes a
                // new row.
                var entityItem = item.Id == 0 ? null : gravados.FirstOrDefault(i => i.Id == item.Id);
                if (entityItem == null) { entityItem = new ItemDeApontamentoDeMaoDeObraEntity(); itens.InsertOnSubmit(entityItem); }
                entityItem.IdApontamento = idApontamento;
                entityItem.IdFuncionario = item.IdFuncionario;
                entityItem.HorasTrabalhadas = item.HorasTrabalhadas;
                entityItem.Producao = item.Producao;
                entityItem.Remuneracao = item.Remuneracao;
                Copia(item.TimeStamp, entityItem.TimeStamp);
                entityItem.PropertyChanged += item.EntityChanged;
            }
        }

        /// <summary>
        /// Copies the header columns only; the items are handled in SalvaApontamento.
        /// </summary>
        private void adapta(ApontamentoDeMaoDeObraBO bo, ApontamentoDeMaoDeObraEntity entity)
        {
            entity.IdOrdemDeServico = bo.IdOrdemDeServico;
            entity.DataDeReferencia = bo.DataDeReferencia;
            entity.Meta = bo.Meta;
            entity.RemuneracaoPorUnidade = bo.RemuneracaoPorUnidade;
            entity.RemuneracaoPorUnidadeAcimaDaMeta = bo.RemuneracaoPorUnidadeAcimaDaMeta;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
