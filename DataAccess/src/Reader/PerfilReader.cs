/*
 * Reads profiles as DTOs through one shared projection, either all of them by name or a single one
 * by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class PerfilReader : BasicReader
    {
        public List<PerfilDTO> ListaPerfis()
        {
            return QueryPerfis.OrderBy(p => p.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such profile.
        /// </summary>
        public PerfilDTO ConsultaPerfil(int idPerfil)
        {
            return QueryPerfis.FirstOrDefault(p => p.Id == idPerfil);
        }

        /// <summary>
        /// This holds only the projection. Callers add the ordering or the id filter before it
        /// runs, so each call is a single query selecting three columns.
        /// </summary>
        IQueryable<PerfilDTO> QueryPerfis
        {
            get
            {
                return from perfil in Db.GetTable<PerfilEntity>()
                       select new PerfilDTO
                       {
                           Id = perfil.Id,
                           TimeStamp = perfil.TimeStamp,
                           Nome = perfil.Nome
                       };
            }
        }
    }
}
