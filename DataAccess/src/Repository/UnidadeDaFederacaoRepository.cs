/*
 * Reads states of the federation and queues their inserts, updates and deletes on the shared Db
 * context; nothing is submitted here. Each look-up queries the database, and SalvaUnidade copies
 * the BO through adapta into either a new row or the stored one.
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
    /// States of the federation.
    /// </summary>
    public class UnidadeDaFederacaoRepository : RepositoryBase, IUnidadeDaFederacaoRepository
    {
        private IQueryable<UnidadeDaFederacaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<UnidadeDaFederacaoEntity>()
                       select new UnidadeDaFederacaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Sigla = e.Sigla,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such unidade da federação.
        /// </summary>
        public UnidadeDaFederacaoBO ConsultaUnidade(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public UnidadeDaFederacaoBO ConsultaUnidadeSemUsarCache(int id)
        {
            // Runs exactly the same query as ConsultaUnidade.
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void ExcluiUnidade(int id)
        {
            var table = Db.GetTable<UnidadeDaFederacaoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // A missing Id throws; an existing row is only queued and leaves the database at the
            // caller's submit.
            if (entity == null) throw new Exception("Registro de unidade da federação não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void SalvaUnidade(UnidadeDaFederacaoBO bo)
        {
            var table = Db.GetTable<UnidadeDaFederacaoEntity>();

            // Id 0 marks a new row to insert; any other Id must already be stored, or the method
            // throws.
            if (bo.Id == 0)
            {
                var entity = new UnidadeDaFederacaoEntity(); adapta(bo, entity);
                // The handler is attached after adapta, so the copied values raise no events to
                // the BO; only later changes, such as those at submit, reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de unidade da federação não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        /// <summary>
        /// Id is not copied, so an existing row keeps its key.
        /// </summary>
        private void adapta(UnidadeDaFederacaoBO bo, UnidadeDaFederacaoEntity entity)
        {
            entity.Sigla = bo.Sigla;
            entity.Nome = bo.Nome;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
