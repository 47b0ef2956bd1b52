/*
 * Reads crop varieties through one shared projection. It can list all varieties or one crop's
 * varieties by name, or look one up by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class VariedadeReader : BasicReader
    {
        public List<VariedadeDTO> ListaVariedades()
        {
            // Inactive varieties are included; the Ativo flag is carried in the DTO, not filtered
            // on.
            return QueryVariedades.OrderBy(v => v.Nome).ToList();
        }

        /// <summary>
        /// The varieties of one crop.
        /// </summary>
        public List<VariedadeDTO> ListaVariedades(int idCultura)
        {
            return QueryVariedades.Where(v => v.IdCultura == idCultura).OrderBy(v => v.Nome).ToList();
        }

        /// <summary>
        /// The variety of this id, or null.
        /// </summary>
        public VariedadeDTO ConsultaVariedade(int idVariedade)
        {
            return QueryVariedades.FirstOrDefault(v => v.Id == idVariedade);
        }

        /// <summary>
        /// A deferred query that maps each variety row to its DTO. Each caller adds its own filter
        /// and ordering before the database is queried.
        /// </summary>
        IQueryable<VariedadeDTO> QueryVariedades
        {
            get
            {
                return from variedade in Db.GetTable<VariedadeEntity>()
                       select new VariedadeDTO
                       {
                           Id = variedade.Id,
                           TimeStamp = variedade.TimeStamp,
                           Nome = variedade.Nome,
                           IdCultura = variedade.IdCultura,
                           Ativo = variedade.Ativo,
                           Ciclo = variedade.Ciclo,
                           Cor = variedade.Cor
                       };
            }
        }
    }
}
