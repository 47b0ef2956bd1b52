/*
 * Queues writes and deletes of checking-account balance reconciliations on the Db context from
 * RepositoryBase for the caller to submit. Each reconciliation records an account, a user, a date
 * and a balance.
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
    /// Balance reconciliations of checking accounts. Writes are queued for the caller's
    /// SubmitChanges.
    /// </summary>
    public class ConciliacaoDeSaldoRepository : RepositoryBase, IConciliacaoDeSaldoRepository
    {
        public void ExcluiConciliacao(int idConciliacao)
        {
            var table = Db.GetTable<ConciliacaoDeSaldoEntity>();
            // Deleting by filter means an unknown id queues nothing and raises no error.
            table.DeleteAllOnSubmit(table.Where(c => c.Id == idConciliacao).ToList());
        }

        public void SalvaConciliacao(ConciliacaoDeSaldoBO conciliacao)
        {
            var table = Db.GetTable<ConciliacaoDeSaldoEntity>();
            ConciliacaoDeSaldoEntity entity;
            // Id 0 inserts a new reconciliation. Any other Id must exist, or an Exception is
            // thrown before any field is touched.
            if (conciliacao.Id == 0)
            {
                entity = new ConciliacaoDeSaldoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == conciliacao.Id);
                if (entity == null) throw new Exception("Conciliação não encontrada!");
            }
            entity.IdContaCorrente = conciliacao.IdContaCorrente;
            entity.IdUsuario = conciliacao.IdUsuario;
            entity.Data = conciliacao.Data;
            entity.Saldo = conciliacao.Saldo;
            Copia(conciliacao.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += conciliacao.EntityChanged;
        }
    }
}
