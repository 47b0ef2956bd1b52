/*
 * Reads the capitalisation rows of AtivacaoDeCustosEntity as AtivacaoDeCustosBO, and queues them
 * for saving or deletion, through the inherited Db context. None of the methods submit, so
 * inserts, updates and deletes stay pending until the caller calls SubmitChanges. Each saved BO is
 * tied to its entity by a PropertyChanged subscription.
 */
using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AtivacaoDeCustosRepository : RepositoryBase, IAtivacaoDeCustosRepository
    {
        public void ExcluiAtivacoes(IEnumerable<AtivacaoDeCustosBO> ativacoes)
        {
            // The ids are put into a list so the Contains below becomes an SQL IN. Ids with no row
            // are ignored, and an empty input queues nothing.
            var ids = ativacoes.Select(a => a.Id).ToList();
            var table = Db.GetTable<AtivacaoDeCustosEntity>();
            table.DeleteAllOnSubmit(table.Where(a => ids.Contains(a.Id)).ToList());
        }

        public List<AtivacaoDeCustosBO> ListaAtivacoes(IEnumerable<int> idsAtivacoes)
        {
            // Rows come back ordered by Id, one per matching row, so repeated or unknown ids add
            // nothing.
            var ids = idsAtivacoes.ToList();
            return (from a in Db.GetTable<AtivacaoDeCustosEntity>()
                    where ids.Contains(a.Id)
                    orderby a.Id
                    select new AtivacaoDeCustosBO
                    {
                        Id = a.Id,
                        TimeStamp = a.TimeStamp,
                        IdEmpresa = a.IdEmpresa,
                        IdAnoAgricola = a.IdAnoAgricola,
                        IdCultura = a.IdCultura
                    }).ToList();
        }

        /// <summary>
        /// Queues the capitalisation; its Id reaches the BO (and the entries that follow its Id) when
        /// the caller submits.
        /// </summary>
        public void SalvaAtivacao(AtivacaoDeCustosBO ativacao)
        {
            var table = Db.GetTable<AtivacaoDeCustosEntity>();
            AtivacaoDeCustosEntity entity;
            // Id 0 marks a new capitalisation. Any other Id must already be stored, or the
            // exception below is thrown.
            if (ativacao.Id == 0)
            {
                entity = new AtivacaoDeCustosEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(a => a.Id == ativacao.Id);
                if (entity == null) throw new Exception("Ativação não encontrada!");
            }
            entity.IdEmpresa = ativacao.IdEmpresa;
            entity.IdAnoAgricola = ativacao.IdAnoAgricola;
            entity.IdCultura = ativacao.IdCultura;
            Copia(ativacao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += ativacao.EntityChanged;
        }
    }
}
