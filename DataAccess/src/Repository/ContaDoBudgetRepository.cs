/*
 * Reads, saves and deletes budget accounts with their parent, grade, order and nature.
 * ConsultaConta filters and projects in one query and returns null when the Id is absent. The
 * delete methods queue deletion of whatever rows match. SalvaConta inserts for Id 0 and otherwise
 * updates the stored row, throwing when it is missing.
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
    /// Budget accounts (a tree by IdContaMae). Saving queues the writes; the caller submits.
    /// </summary>
    public class ContaDoBudgetRepository : RepositoryBase, IContaDoBudgetRepository
    {
        public ContaDoBudgetBO ConsultaConta(int idConta)
        {
            return (from conta in Db.GetTable<ContaDoBudgetEntity>()
                    where conta.Id == idConta
                    select new ContaDoBudgetBO
                    {
                        Id = conta.Id,
                        TimeStamp = conta.TimeStamp,
                        Nome = conta.Nome,
                        IdContaMae = conta.IdContaMae,
                        Grau = conta.Grau,
                        Ordem = conta.Ordem,
                        Natureza = conta.Natureza
                    }).FirstOrDefault();
        }

        public void ExcluiConta(int idConta)
        {
            // Goes through the list version, so a missing Id is ignored without error.
            ExcluiContas(new[] { idConta });
        }

        public void ExcluiContas(IEnumerable<int> ids)
        {
            // The Ids are read once into a list that the query's Contains uses. Repeated Ids match
            // the same row only once, and Ids with no row are skipped without error, so an empty
            // input deletes nothing.
            var idsContas = ids.ToList();
            var table = Db.GetTable<ContaDoBudgetEntity>();
            table.DeleteAllOnSubmit(table.Where(c => idsContas.Contains(c.Id)).ToList());
        }

        public void SalvaConta(ContaDoBudgetBO conta)
        {
            var table = Db.GetTable<ContaDoBudgetEntity>();
            ContaDoBudgetEntity entity;
            if (conta.Id == 0)
            {
                entity = new ContaDoBudgetEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == conta.Id);
                if (entity == null) throw new Exception("Conta do budget não encontrada!");
            }
            entity.Nome = conta.Nome;
            entity.IdContaMae = conta.IdContaMae;
            entity.Grau = conta.Grau;
            entity.Ordem = conta.Ordem;
            entity.Natureza = conta.Natureza;
            Copia(conta.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += conta.EntityChanged;
        }
    }
}
