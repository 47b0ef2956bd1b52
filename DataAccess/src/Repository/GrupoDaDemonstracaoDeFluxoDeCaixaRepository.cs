/*
 * Looks up a single cash flow statement group by id, projecting only Id, TimeStamp and Nome into
 * the BO.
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
    /// Groups of the cash flow statement.
    /// </summary>
    public class GrupoDaDemonstracaoDeFluxoDeCaixaRepository : RepositoryBase, IGrupoDaDemonstracaoDeFluxoDeCaixaRepository
    {
        /// <summary>
        /// The projection is composed into the caller's query, so the Id filter in ConsultaGrupo
        /// runs in the database and reads at most one row.
        /// </summary>
        private IQueryable<GrupoDaDemonstracaoDeFluxoDeCaixaBO> Query
        {
            get
            {
                return from e in Db.GetTable<GrupoDaDemonstracaoDeFluxoDeCaixaEntity>()
                       select new GrupoDaDemonstracaoDeFluxoDeCaixaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such grupo da DFC.
        /// </summary>
        public GrupoDaDemonstracaoDeFluxoDeCaixaBO ConsultaGrupo(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
