/*
 * Reads a single cash flow statement account by Id. It projects the table's rows into business
 * objects through one shared query and has no write methods.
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
    /// Accounts of the cash flow statement.
    /// </summary>
    public class ContaDaDemonstracaoDeFluxoDeCaixaRepository : RepositoryBase, IContaDaDemonstracaoDeFluxoDeCaixaRepository
    {
        private IQueryable<ContaDaDemonstracaoDeFluxoDeCaixaBO> Query
        {
            get
            {
                // The query is deferred: nothing runs until a caller filters and enumerates it, so
                // the Id filter in ConsultaConta runs in the database together with this
                // projection.
                return from e in Db.GetTable<ContaDaDemonstracaoDeFluxoDeCaixaEntity>()
                       select new ContaDaDemonstracaoDeFluxoDeCaixaBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           IdGrupo = e.IdGrupo,
                           Nome = e.Nome
                       };
            }
        }

        /// <summary>
        /// Null when there is no such conta da DFC.
        /// </summary>
        public ContaDaDemonstracaoDeFluxoDeCaixaBO ConsultaConta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
