/*
 * Keeps farming operations in the OperacaoAgricolaEntity table, read into OperacaoAgricolaBO
 * objects through the shared Query. An optional pool, filled by CriaPool, lets Consulta answer
 * without the database. SalvaOperacao and ExcluiOperacao drop the pool, so later look-ups go back
 * to the database until CriaPool runs again. Saving and deleting only queue changes in Db; the
 * caller submits.
 */
using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Farming operations. After CriaPool every operation is read once and the look-ups by id answer from memory.
    /// </summary>
    public class OperacaoAgricolaRepository : RepositoryBase, IOperacaoAgricolaRepository
    {
        /// <summary>
        /// Null until CriaPool runs, and null again after any save or delete. While set, it holds
        /// the same BO instances that Consulta hands out, so a caller that changes one changes what
        /// later look-ups return.
        /// </summary>
        private Dictionary<int, OperacaoAgricolaBO> pool;

        private IQueryable<OperacaoAgricolaBO> Query
        {
            get
            {
                return from e in Db.GetTable<OperacaoAgricolaEntity>()
                       select new OperacaoAgricolaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome,
                           CodigoNuntec = e.CodigoNuntec
                       };
            }
        }

        /// <summary>
        /// Null when there is no such operação agrícola.
        /// </summary>
        public OperacaoAgricolaBO Consulta(int id)
        {
            if (pool != null)
            {
                OperacaoAgricolaBO encontrado;
                // While the pool is set, an id missing from it gives null without asking the
                // database, even for a row added since CriaPool.
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }

        public void CriaPool()
        {
            // Reads every operation in one query; ToDictionary throws if two rows share an Id.
            pool = Query.ToDictionary(e => e.Id);
        }

        public void ExcluiOperacao(int id)
        {
            var table = Db.GetTable<OperacaoAgricolaEntity>();
            var entity = table.FirstOrDefault(e => e.Id == id);
            if (entity == null) throw new Exception("Registro de operação agrícola não encontrado!");
            table.DeleteOnSubmit(entity);
            pool = null;
        }

        public List<OperacaoAgricolaBO> Lista()
        {
            // Always reads the database, ordered by name, even when the pool is set.
            return Query.OrderBy(e => e.Nome).ToList();
        }

        public void SalvaOperacao(OperacaoAgricolaBO bo)
        {
            var table = Db.GetTable<OperacaoAgricolaEntity>();

            if (bo.Id == 0)
            {
                var entity = new OperacaoAgricolaEntity(); adapta(bo, entity);
                // The BO's EntityChanged is attached after adapta has set the fields, so those
                // assignments are not reported back to the BO. Only the entity's later changes
                // reach it.
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                if (entity == null) throw new Exception("Registro de operação agrícola não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
            pool = null;
        }

        private void adapta(OperacaoAgricolaBO bo, OperacaoAgricolaEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.CodigoNuntec = bo.CodigoNuntec;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
