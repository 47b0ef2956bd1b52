/*
 * Reads business units by id and queues their inserts, updates and deletes on the shared Db
 * context; nothing is submitted here. SalvaUnidade fills a new or stored row through adapta and
 * links the row's change events to the BO. The parent is held only as IdUnidadeMae; no parent row
 * is loaded or checked.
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
    /// Business units, each possibly under a parent unit.
    /// </summary>
    public class UnidadeDeNegocioRepository : RepositoryBase, IUnidadeDeNegocioRepository
    {
        private IQueryable<UnidadeDeNegocioBO> Query
        {
            get
            {
                return from e in Db.GetTable<UnidadeDeNegocioEntity>()
                       select new UnidadeDeNegocioBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           IdUnidadeMae = e.IdUnidadeMae
                       };
            }
        }

        /// <summary>
        /// Null when there is no such unidade de negócio.
        /// </summary>
        public UnidadeDeNegocioBO ConsultaUnidade(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public UnidadeDeNegocioBO ConsultaUnidadeSemUsarCache(int id)
        {
            // Runs exactly the same query as ConsultaUnidade.
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void SalvaUnidade(UnidadeDeNegocioBO bo)
        {
            var table = Db.GetTable<UnidadeDeNegocioEntity>();

            // Id 0 queues a new row; any other Id must be stored, or the method throws.
            if (bo.Id == 0)
            {
                var entity = new UnidadeDeNegocioEntity(); adapta(bo, entity);
                // Subscribed after adapta, so the copied values raise no events to the BO; only
                // later changes, such as at submit, reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de unidade de negócio não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        public void ExcluiUnidade(int id)
        {
            var table = Db.GetTable<UnidadeDeNegocioEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // A missing Id throws; an existing row is only queued, and child units that name it as
            // parent are not touched here.
            if (entity == null) throw new Exception("Registro de unidade de negócio não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        private void adapta(UnidadeDeNegocioBO bo, UnidadeDeNegocioEntity entity)
        {
            entity.Nome = bo.Nome;
            // The parent id is copied as given, null included, without checking that such a unit
            // exists.
            entity.IdUnidadeMae = bo.IdUnidadeMae;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
