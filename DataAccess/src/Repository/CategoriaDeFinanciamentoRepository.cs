/*
 * Reads, saves and deletes financing categories, read through a projection of the table into
 * CategoriaDeFinanciamentoBO. Saving and deleting only queue changes on Db, to be written when the
 * caller submits. Both save paths copy the BO into the row through adapta and attach the BO's
 * EntityChanged handler to the row's PropertyChanged.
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
    /// Financing categories.
    /// </summary>
    public class CategoriaDeFinanciamentoRepository : RepositoryBase, ICategoriaDeFinanciamentoRepository
    {
        private IQueryable<CategoriaDeFinanciamentoBO> Query
        {
            get
            {
                return from e in Db.GetTable<CategoriaDeFinanciamentoEntity>()
                       select new CategoriaDeFinanciamentoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such categoria de financiamento.
        /// </summary>
        public CategoriaDeFinanciamentoBO ConsultaCategoria(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// A missing Id throws. An existing row is only queued for deletion.
        /// </summary>
        public void ExcluiCategoria(int id)
        {
            var table = Db.GetTable<CategoriaDeFinanciamentoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de categoria de financiamento não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaCategoria(CategoriaDeFinanciamentoBO bo)
        {
            var table = Db.GetTable<CategoriaDeFinanciamentoEntity>();

            // Id 0 queues a new row. Any other Id must already exist, or the save throws before
            // any row is changed.
            if (bo.Id == 0)
            {
                var entity = new CategoriaDeFinanciamentoEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de categoria de financiamento não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Both save paths use this method, so inserts and updates write the same columns: the
        /// name, plus the TimeStamps handed to Copia.
        /// </summary>
        private void adapta(CategoriaDeFinanciamentoBO bo, CategoriaDeFinanciamentoEntity entity)
        {
            entity.Nome = bo.Nome;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
