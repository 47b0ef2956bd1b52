/*
 * Reads farm-budget versions by projecting rows of the version table into
 * VersaoDeOrcamentoAgricolaBO objects with Id, TimeStamp, agricultural year and season; nothing
 * here writes.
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
    /// Versions of the farm budget.
    /// </summary>
    public class VersaoDeOrcamentoAgricolaRepository : RepositoryBase, IVersaoDeOrcamentoAgricolaRepository
    {
        private IQueryable<VersaoDeOrcamentoAgricolaBO> Query
        {
            get
            {
                return from e in Db.GetTable<VersaoDeOrcamentoAgricolaEntity>()
                       select new VersaoDeOrcamentoAgricolaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdAnoAgricola = e.IdAnoAgricola,
                           Safra = e.Safra
                       };
            }
        }

        /// <summary>
        /// Null when there is no such versão de orçamento agrícola.
        /// </summary>
        public VersaoDeOrcamentoAgricolaBO ConsultaVersao(int id)
        {
            // The Id filter is applied in the database through the composed Query, so at most one
            // row is read; an Id of 0 or one with no row gives null.
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
