/*
 * Reads crop varieties either from the database or from an in-memory pool, and queues inserts,
 * updates and deletes on the shared Db context. CriaPool loads every variety once into the pool,
 * and ConsultaVariedade answers from it while it exists. SalvaVariedade and ExcluiVariedade drop
 * the pool, so later look-ups query the database until CriaPool runs again.
 */
using DataAccess.Entity;
using Domain.PlanejamentoAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Crop varieties. After CriaPool every variety is read once and the look-ups by id answer from memory.
    /// </summary>
    public class VariedadeRepository : RepositoryBase, IVariedadeRepository
    {
        /// <summary>
        /// Null means no pool: look-ups query the database.
        /// </summary>
        private Dictionary<int, VariedadeBO> pool;

        private IQueryable<VariedadeBO> Query
        {
            get
            {
                return from e in Db.GetTable<VariedadeEntity>()
                       select new VariedadeBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           IdCultura = e.IdCultura,
                           Ativo = e.Ativo,
                           Ciclo = e.Ciclo,
                           Cor = e.Cor
                       };
            }
        }

        /// <summary>
        /// Null when there is no such variedade.
        /// </summary>
        public VariedadeBO ConsultaVariedade(int id)
        {
            if (pool != null)
            {
                VariedadeBO encontrado;
                // An id missing from the pool yields null without asking the database; the BO
                // returned is the pooled instance itself, so a caller's edits show in later
                // look-ups.
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void CriaPool()
        {
            // Loads every variety, active or not, keyed by Id.
            pool = Query.ToDictionary(e => e.Id);
        }

        public void ExcluiVariedade(int id)
        {
            var table = Db.GetTable<VariedadeEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de variedade não encontrado!");
            table.DeleteOnSubmit(entity);
            // Drops the pool at queue time: until the caller submits, later look-ups read the
            // database, which still holds the row.
            pool = null;
        }

        public void SalvaVariedade(VariedadeBO bo)
        {
            var table = Db.GetTable<VariedadeEntity>();

            // Id 0 queues a new row; any other Id must be stored, or the method throws.
            if (bo.Id == 0)
            {
                var entity = new VariedadeEntity(); adapta(bo, entity);
                // Subscribed after adapta, so the copied values raise no events to the BO; only
                // later changes reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de variedade não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            // The pool is dropped on both branches, so a pooled copy never outlives a save.
            pool = null;
        }

        /// <summary>
        /// Copies every field but Id, so an existing row keeps its key.
        /// </summary>
        private void adapta(VariedadeBO bo, VariedadeEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.IdCultura = bo.IdCultura;
            entity.Ativo = bo.Ativo;
            entity.Ciclo = bo.Ciclo;
            entity.Cor = bo.Cor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
