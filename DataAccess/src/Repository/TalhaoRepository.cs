/*
 * Reads plots (talhões) as TalhaoBO projections of the Talhao table, either straight from the
 * database or from an in-memory dictionary that CriaPool fills. Once CriaPool has run,
 * ConsultaTalhao answers only from that snapshot, so plots added or changed afterwards are not
 * seen until CriaPool runs again.
 */
using DataAccess.Entity;
using Domain.PlanejamentoAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.entity;

namespace DataAccess.Repository
{
    /// <summary>
    /// Plots. After CriaPool every plot is read once and the look-ups by id answer from memory.
    /// </summary>
    public class TalhaoRepository : RepositoryBase, ITalhaoRepository
    {
        /// <summary>
        /// Null until CriaPool runs; keyed by plot Id.
        /// </summary>
        private Dictionary<int, TalhaoBO> pool;

        private IQueryable<TalhaoBO> Query
        {
            get
            {
                return from e in Db.GetTable<Talhao>()
                       select new TalhaoBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdAnoAgricola = e.IdAnoAgricola,
                           IdFazenda = e.IdFazenda,
                           Codigo = e.Codigo,
                           Nome = e.Nome,
                           AreaUtil = e.AreaUtil,
                           TeorDeArgila = e.TeorDeArgila
                       };
            }
        }

        public void CriaPool()
        {
            // Each call reads the whole table again and replaces the snapshot; ToDictionary throws
            // if two rows share an Id.
            pool = Query.ToDictionary(e => e.Id);
        }

        /// <summary>
        /// Null when there is no such talhão.
        /// </summary>
        public TalhaoBO ConsultaTalhao(int id)
        {
            if (pool != null)
            {
                TalhaoBO encontrado;
                return pool.TryGetValue(id, out encontrado) ? encontrado : null;
            }
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
