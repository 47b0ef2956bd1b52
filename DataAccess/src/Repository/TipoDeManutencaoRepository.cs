/*
 * Reads, saves and deletes fleet maintenance types. Consulta projects rows into BOs. Salva and
 * Exclui only queue inserts, updates and deletes on the shared context, so nothing reaches the
 * database until the caller submits. Salva picks insert or update by whether the BO's Id is 0, and
 * both paths copy the fields through adapta.
 */
using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Maintenance types of the fleet.
    /// </summary>
    public class TipoDeManutencaoRepository : RepositoryBase, ITipoDeManutencaoRepository
    {
        private IQueryable<TipoDeManutencaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<TipoDeManutencaoEntity>()
                       select new TipoDeManutencaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Descricao = e.Descricao,
                           IsAtivo = e.IsAtivo,
                           Observacoes = e.Observacoes
                       };
            }
        }

        /// <summary>
        /// Null when there is no such tipo de manutenção.
        /// </summary>
        public TipoDeManutencaoBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void Exclui(int id)
        {
            var table = Db.GetTable<TipoDeManutencaoEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            // A missing id is an error here rather than a no-op.
            if (entity == null) throw new Exception("Registro de tipo de manutenção não encontrado!");
            table.DeleteOnSubmit(entity);
        }

        public void Salva(TipoDeManutencaoBO bo)
        {
            var table = Db.GetTable<TipoDeManutencaoEntity>();

            if (bo.Id == 0)
            {
                var entity = new TipoDeManutencaoEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                // Loading the tracked entity lets the changes made by adapta be detected as an
                // update at submit time.
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // An Id that no longer exists fails instead of turning into an insert.
                if (entity == null) throw new Exception("Registro de tipo de manutenção não encontrado!");
                adapta(bo, entity);
                // Subscribed on both paths, so the BO hears the changes the entity raises later.
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        private void adapta(TipoDeManutencaoBO bo, TipoDeManutencaoEntity entity)
        {
            entity.Descricao = bo.Descricao;
            entity.IsAtivo = bo.IsAtivo;
            entity.Observacoes = bo.Observacoes;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
