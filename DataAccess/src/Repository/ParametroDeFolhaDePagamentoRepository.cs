/*
 * Reads, inserts, updates and deletes payroll parameters, each tying an accounting account to a
 * supplier and a grouping-by-CEI flag. Reads go through one projection into BOs. Writes are queued
 * on the data context and reach the database when it submits. Saving an existing parameter and
 * deleting one throw when no row has the given Id.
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
    /// Payroll parameters, one per accounting account.
    /// </summary>
    public class ParametroDeFolhaDePagamentoRepository : RepositoryBase, IParametroDeFolhaDePagamentoRepository
    {
        private IQueryable<ParametroDeFolhaDePagamentoBO> Query
        {
            get
            {
                // The projection stays an IQueryable, so the filters callers add run in the
                // database and only the matching row is read.
                return from e in Db.GetTable<ParametroDeFolhaDePagamentoEntity>()
                       select new ParametroDeFolhaDePagamentoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdContaContabil = e.IdContaContabil,
                           IdFornecedor = e.IdFornecedor,
                           IsAgruparPorCEI = e.IsAgruparPorCEI
                       };
            }
        }

        /// <summary>
        /// Null when there is no such parâmetro de folha de pagamento.
        /// </summary>
        public ParametroDeFolhaDePagamentoBO ConsultaParametro(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// The parameter of the account; null when the account has none.
        /// </summary>
        public ParametroDeFolhaDePagamentoBO ConsultaParametroDeContaContabil(int idContaContabil)
        {
            return Query.FirstOrDefault(e => e.IdContaContabil == idContaContabil);
        }

        public void ExcluiParametro(int id)
        {
            var table = Db.GetTable<ParametroDeFolhaDePagamentoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de parâmetro de folha de pagamento não encontrado!");
            // The delete waits for the context to submit.
            table.DeleteOnSubmit(entity);
        }

        public void SalvaParametro(ParametroDeFolhaDePagamentoBO bo)
        {
            var table = Db.GetTable<ParametroDeFolhaDePagamentoEntity>();

            // Id 0 inserts a new row; any other Id must match a stored row. Both branches copy the
            // same fields through adapta and hook the BO to the entity's change events, so values
            // the row gets on submit, such as a new Id, reach the BO.
            if (bo.Id == 0)
            {
                var entity = new ParametroDeFolhaDePagamentoEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de parâmetro de folha de pagamento não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Copies every stored field except the Id from the BO, so a field left unset on the BO
        /// overwrites the stored value.
        /// </summary>
        private void adapta(ParametroDeFolhaDePagamentoBO bo, ParametroDeFolhaDePagamentoEntity entity)
        {
            entity.IdContaContabil = bo.IdContaContabil;
            entity.IdFornecedor = bo.IdFornecedor;
            entity.IsAgruparPorCEI = bo.IsAgruparPorCEI;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
