/*
 * Looks up one ISS service by Id through a projection of its table into ServicoISSBO. Consulta
 * filters the shared Query property, so the lookup and the projection run as a single database
 * query.
 */
using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Services of the municipal service tax (ISS) list.
    /// </summary>
    public class ServicoISSRepository : RepositoryBase, IServicoISSRepository
    {
        /// <summary>
        /// The projection copies Id straight from the column, so filters on the BO's Id, as in
        /// Consulta, still run in the database rather than in memory.
        /// </summary>
        private IQueryable<ServicoISSBO> Query
        {
            get
            {
                return from e in Db.GetTable<ServicoISSEntity>()
                       select new ServicoISSBO
                       {
                           Id = e.Id,
                           TimeStamp = e.TimeStamp,
                           Codigo = e.Codigo,
                           Descricao = e.Descricao,
                           CodigoCnae = e.CodigoCnae,
                           CodigoMunicipal = e.CodigoMunicipal,
                           CodigoNacional = e.CodigoNacional
                       };
            }
        }

        /// <summary>
        /// Null when there is no such serviço do ISS.
        /// </summary>
        public ServicoISSBO Consulta(int id)
        {
            return Query.FirstOrDefault(e => e.Id == id);
        }
    }
}
