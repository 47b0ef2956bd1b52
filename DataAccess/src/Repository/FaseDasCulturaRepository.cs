using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Growth stages of the crops. After CriaPool every stage is read once and the look-ups by id
    /// answer from memory.
    /// </summary>
    public class FaseDasCulturaRepository : RepositoryBase, IFaseDasCulturaRepository
    {
        private Dictionary<int, FaseDeCulturaBO> pool;

        private IQueryable<FaseDeCulturaBO> Query
        {
            get
            {
                return from e in Db.GetTable<FaseDeCulturaEntity>()
                       select new FaseDeCulturaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdCultura = e.IdCultura,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such stage.
        /// </summary>
        public FaseDeCulturaBO ConsultaFase(int idFaseDaCultura)
        {
            if (pool != null)
            {
                FaseDeCulturaBO encontrada;
                return pool.TryGetValue(idFaseDaCultura, out encontrada) ? encontrada : null;
            }
            return Query.FirstOrDefault(e => e.Id == idFaseDaCultura);
        }

        public void CriaPool()
        {
            pool = Query.ToDictionary(e => e.Id);
        }
    }
}
