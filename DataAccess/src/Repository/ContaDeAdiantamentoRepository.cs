/*
 * Reads, writes and deletes supplier advance accounts, and computes an account's balance from its
 * Adiantamento rows. Reads go through one shared projection into business objects. Salva and
 * Exclui look the entity up by Id and throw when it is missing; otherwise they only queue the
 * insert, update or delete.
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
    /// Supplier advance accounts; their movements are the Adiantamento rows (DEBITO adds to the
    /// balance, CREDITO settles it). Saving queues the writes; the caller submits.
    /// </summary>
    public class ContaDeAdiantamentoRepository : RepositoryBase, IContaDeAdiantamentoRepository
    {
        private IQueryable<ContaDeAdiantamentoBO> Query
        {
            get
            {
                return from conta in Db.GetTable<ContaDeAdiantamentoEntity>()
                       select new ContaDeAdiantamentoBO
                       {
                           Id = conta.Id,
                           TimeStamp = conta.TimeStamp,
                           IdTitular = conta.IdTitular,
                           Nome = conta.Nome,
                           IdEmpresa = conta.IdEmpresa,
                           IdContaContabil = conta.IdContaContabil,
                           Ativa = conta.Ativa
                       };
            }
        }

        public ContaDeAdiantamentoBO Consulta(int idContaDeAdiantamento)
        {
            return Query.FirstOrDefault(c => c.Id == idContaDeAdiantamento);
        }

        /// <summary>
        /// The supplier's account in the company; an active one first when there are several.
        /// </summary>
        public ContaDeAdiantamentoBO Consulta(int idEmpresaDestino, int idFornecedorDestino)
        {
            // Active accounts come first because true sorts after false and the sort is
            // descending; ties go to the lowest Id. Example: Id 5 inactive and Ids 9 and 12 active
            // gives 9; no match gives null.
            return Query.Where(c => c.IdEmpresa == idEmpresaDestino && c.IdTitular == idFornecedorDestino)
                .OrderByDescending(c => c.Ativa).ThenBy(c => c.Id).FirstOrDefault();
        }

        /// <summary>
        /// The balance at the end of the day: debits less credits up to it.
        /// </summary>
        public decimal ConsultaSaldo(int idContaDeAdiantamento, DateTime data)
        {
            // Moving to the next midnight makes the whole day count. For day D at 15:30, fim is
            // D+1 at 00:00, and every row dated on D passes the strict less-than below.
            var fim = data.Date.AddDays(1);
            return Db.GetTable<Domain.entity.Adiantamento>().Where(a => a.IdContaDeAdiantamento == idContaDeAdiantamento && a.Data < fim)
                .Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m;
        }

        public void Exclui(int idConta)
        {
            var table = Db.GetTable<ContaDeAdiantamentoEntity>();
            var entity = table.FirstOrDefault(c => c.Id == idConta);
            if (entity == null) throw new Exception("Conta de adiantamento não encontrada!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(ContaDeAdiantamentoBO adiantamentoBO)
        {
            var table = Db.GetTable<ContaDeAdiantamentoEntity>();
            ContaDeAdiantamentoEntity entity;
            // Id 0 marks a new account; any other Id must already be stored.
            if (adiantamentoBO.Id == 0)
            {
                entity = new ContaDeAdiantamentoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(c => c.Id == adiantamentoBO.Id);
                if (entity == null) throw new Exception("Conta de adiantamento não encontrada!");
            }
            entity.IdTitular = adiantamentoBO.IdTitular;
            entity.Nome = adiantamentoBO.Nome;
            entity.IdEmpresa = adiantamentoBO.IdEmpresa;
            entity.IdContaContabil = adiantamentoBO.IdContaContabil;
            entity.Ativa = adiantamentoBO.Ativa;
            Copia(adiantamentoBO.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += adiantamentoBO.EntityChanged;
        }
    }
}
