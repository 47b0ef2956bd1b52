/*
 * Reads, saves and deletes ReceitaESocial rows, and can answer look-ups from an in-memory pool.
 * The pool field stays null until CriaPool loads every row keyed by Id. From then on
 * ConsultaReceita never queries the database, and ExcluiReceitas removes the deleted ids from the
 * pool. SalvaReceita queues its writes without touching the pool.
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
    /// eSocial revenues. After CriaPool, look-ups by id are answered from the revenues read then.
    /// </summary>
    public class ReceitaESocialRepository : RepositoryBase, IReceitaESocialRepository
    {
        /// <summary>
        /// Null means there is no pool. Once set, it holds the rows as they were when CriaPool read
        /// them.
        /// </summary>
        private Dictionary<int, ReceitaESocialBO> pool;

        private IQueryable<ReceitaESocialBO> Query
        {
            get
            {
                return from r in Db.GetTable<ReceitaESocialEntity>()
                       select new ReceitaESocialBO
                       {
                           Id = r.Id,
                           TimeStamp = r.TimeStamp,
                           Codigo = r.Codigo,
                           Descricao = r.Descricao,
                           IdContaDebito = r.IdContaDebito
                       };
            }
        }

        /// <summary>
        /// Null when there is no such revenue.
        /// </summary>
        public ReceitaESocialBO ConsultaReceita(int id)
        {
            if (pool != null)
            {
                ReceitaESocialBO encontrada;
                // An id missing from the pool gives null, even if that row was inserted after
                // CriaPool.
                return pool.TryGetValue(id, out encontrada) ? encontrada : null;
            }
            return Query.FirstOrDefault(r => r.Id == id);
        }

        public void CriaPool()
        {
            // ToDictionary keys the rows by Id. Calling CriaPool again replaces the whole pool
            // with a fresh read.
            pool = Query.ToDictionary(r => r.Id);
        }

        public void ExcluiReceitas(IEnumerable<int> ids)
        {
            // Distinct keeps each id once, both for the SQL IN list and for the pool removals.
            var lista = ids.Distinct().ToList();
            var table = Db.GetTable<ReceitaESocialEntity>();
            table.DeleteAllOnSubmit(table.Where(r => lista.Contains(r.Id)).ToList());
            if (pool != null) foreach (var id in lista) pool.Remove(id);
        }

        public void SalvaReceita(ReceitaESocialBO bo)
        {
            var table = Db.GetTable<ReceitaESocialEntity>();
            ReceitaESocialEntity entity;

            if (bo.Id == 0)
            {
                entity = new ReceitaESocialEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(r => r.Id == bo.Id);
                if (entity == null) throw new Exception("Receita não encontrada!");
            }
            entity.Codigo = bo.Codigo;
            entity.Descricao = bo.Descricao;
            entity.IdContaDebito = bo.IdContaDebito;
            // The version is copied after the fields, on inserts too. Nothing is copied if either
            // array is null.
            Copia(bo.TimeStamp, entity.TimeStamp);
            entity.PropertyChanged += bo.EntityChanged;
        }
    }
}
