/*
 * Reads and writes currencies, with an optional in-memory copy of all of them. While pool is set,
 * ConsultaMoeda never touches the database. SalvaMoeda and ExcluiMoeda clear the pool, so later
 * look-ups query again until CriaPool runs anew. ListaMoedas always queries.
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
    /// Currencies. After CriaPool every currency is read once and the look-ups by id answer from memory.
    /// </summary>
    public class MoedaRepository : RepositoryBase, IMoedaRepository
    {
        /// <summary>
        /// The pool is null until CriaPool runs, and null again after any save or delete.
        /// </summary>
        private Dictionary<int, MoedaBO> pool;

        private IQueryable<MoedaBO> Query
        {
            get
            {
                return from e in Db.GetTable<MoedaEntity>()
                       select new MoedaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           Simbolo = e.Simbolo
                       };
            }
        }

        public void CriaPool()
        {
            pool = Query.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Null when there is no such moeda.
        /// </summary>
        public MoedaBO ConsultaMoeda(int id)
        {
            // With a pool, an id absent from it gives null without a query. Example: a pool built
            // with ids 1 and 2 answers 3 with null.
            if (pool != null)
            {
                MoedaBO encontrado;
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public List<MoedaBO> ListaMoedas()
        {
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void SalvaMoeda(MoedaBO bo)
        {
            var table = Db.GetTable<MoedaEntity>();

            if (bo.Id == 0)
            {
                // A new entity is filled before being queued. In both branches, the entity's later
                // changes go to the BO's EntityChanged.
                var entity = new MoedaEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de moeda não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            // The cached currencies may now differ from the database, so the pool is dropped.
            pool = null;
        }

        public void ExcluiMoeda(int id)
        {
            var table = Db.GetTable<MoedaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de moeda não encontrado!");
            table.DeleteOnSubmit(entity);
            pool = null;
        }

        /// <summary>
        /// Insert and update share this method, so both write the same fields.
        /// </summary>
        private void adapta(MoedaBO bo, MoedaEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Simbolo = bo.Simbolo;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
