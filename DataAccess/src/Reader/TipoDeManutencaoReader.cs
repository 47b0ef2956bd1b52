/*
 * Reads maintenance kinds through one shared projection, QueryTipos. Lista adds a sort to it and
 * Consulta adds a filter, so each call runs one composed database query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the kinds of fleet maintenance.
    /// </summary>
    public class TipoDeManutencaoReader : BasicReader
    {
        /// <summary>
        /// Each read returns a new query that has not run yet, so a change to this projection
        /// reaches both Lista and Consulta.
        /// </summary>
        private IQueryable<TipoDeManutencaoDTO> QueryTipos
        {
            get
            {
                return from tipo in Db.GetTable<TipoDeManutencaoEntity>()
                       select new TipoDeManutencaoDTO
                       {
                           Id = tipo.Id,
                           TimeStamp = tipo.TimeStamp,
                           Descricao = tipo.Descricao,
                           IsAtivo = tipo.IsAtivo,
                           Observacoes = tipo.Observacoes
                       };
            }
        }

        public List<TipoDeManutencaoDTO> Lista()
        {
            // Inactive kinds are included, because IsAtivo is not filtered.
            return QueryTipos.OrderBy(t => t.Descricao).ToList();
        }

        public TipoDeManutencaoDTO Consulta(int idTipo)
        {
            // Null when no kind has the Id. The filter runs in the database.
            return QueryTipos.FirstOrDefault(t => t.Id == idTipo);
        }
    }
}
