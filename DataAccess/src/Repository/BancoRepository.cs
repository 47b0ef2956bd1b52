using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.entity;

namespace DataAccess.Repository
{
    /// <summary>
    /// Banks. After CriaPool every bank is read once and the look-ups by id answer from memory.
    /// </summary>
    public class BancoRepository : RepositoryBase, IBancoRepository
    {
        private Dictionary<int, BancoBO> pool;

        private IQueryable<BancoBO> Query
        {
            get
            {
                return from e in Db.GetTable<Banco>()
                       select new BancoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Codigo = e.Codigo,
                           Nome = e.Nome
                       };
            }
        }

        public void CriaPool()
        {
            pool = Query.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Null when there is no such banco.
        /// </summary>
        public BancoBO Consulta(int id)
        {
            if (pool != null)
            {
                BancoBO encontrado;
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
