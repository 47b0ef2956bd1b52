/*
 * Reads, saves and deletes drivers, each linked to a supplier through IdFornecedor. Reads use a
 * shared projection into CondutorBO, and writes only queue work on the Db context from
 * RepositoryBase, which the caller must submit.
 */
using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Drivers.
    /// </summary>
    public class CondutorRepository : RepositoryBase, ICondutorRepository
    {
        /// <summary>
        /// This projection and adapta both list the driver's fields, so a new column must be added
        /// to both.
        /// </summary>
        private IQueryable<CondutorBO> Query
        {
            get
            {
                return from e in Db.GetTable<CondutorEntity>()
                       select new CondutorBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdFornecedor = e.IdFornecedor,
                           IsAtivo = e.IsAtivo,
                           Cpf = e.Cpf,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such condutor.
        /// </summary>
        public CondutorBO ConsultaCondutor(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaCondutor(CondutorBO bo)
        {
            var table = Db.GetTable<CondutorEntity>();

            // Id 0 inserts a row already filled by adapta. Any other Id must exist, or an
            // Exception is thrown and nothing is queued. In both branches the BO's handler is
            // attached after the copy.
            if (bo.Id == 0)
            {
                var entity = new CondutorEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de condutor não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiCondutores(IEnumerable<int> ids)
        {
            // Ids with no row are skipped, and an empty list deletes nothing.
            var lista = ids.ToList();
            var table = Db.GetTable<CondutorEntity>();
            table.DeleteAllOnSubmit(table.Where(e => lista.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Copies the editable fields from BO to row, never Id, so the insert and update branches
        /// write the same columns.
        /// </summary>
        private void adapta(CondutorBO bo, CondutorEntity entity)
        {
            entity.IdFornecedor = bo.IdFornecedor;
            entity.IsAtivo = bo.IsAtivo;
            entity.Cpf = bo.Cpf;
            entity.Nome = bo.Nome;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
