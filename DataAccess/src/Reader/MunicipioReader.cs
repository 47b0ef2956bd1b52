/*
 * Reads municipalities as DTOs that carry their state's name and abbreviation. One shared query
 * left-joins each municipality to its state; the list methods sort that query by name, and the
 * single lookups take its first match.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class MunicipioReader : BasicReader
    {
        public List<MunicipioDTO> ListaMunicipios()
        {
            return QueryMunicipios.OrderBy(m => m.Nome).ToList();
        }

        /// <summary>
        /// The caller's sequence is copied into a list so it is enumerated once, before the query
        /// filters on it; an empty list yields an empty result.
        /// </summary>
        public List<MunicipioDTO> ListaMunicipios(IEnumerable<int> idsMunicipios)
        {
            var ids = idsMunicipios.ToList();
            return QueryMunicipios.Where(m => ids.Contains(m.Id)).OrderBy(m => m.Nome).ToList();
        }

        /// <summary>
        /// Null when there is no such municipality; the same holds for the lookup by IBGE code.
        /// </summary>
        public MunicipioDTO ConsultaMunicipio(int idMunicipio)
        {
            return QueryMunicipios.FirstOrDefault(m => m.Id == idMunicipio);
        }

        public MunicipioDTO ConsultaMunicipioUsandoCodigoIbge(string codigoIbge)
        {
            // The code is compared as an exact string; with no ordering, which row comes back is
            // not fixed if several municipalities share a code.
            return QueryMunicipios.FirstOrDefault(m => m.CodigoIBGE == codigoIbge);
        }

        /// <summary>
        /// Municipalities with the name and abbreviation of their state.
        /// </summary>
        IQueryable<MunicipioDTO> QueryMunicipios
        {
            get
            {
                // Left join: a municipality whose IdEstado matches no state is still returned,
                // with NomeDoEstado and SiglaDoEstado left null.
                return from municipio in Db.GetTable<MunicipioEntity>()
                       join estado in Db.GetTable<UnidadeDaFederacaoEntity>() on municipio.IdEstado equals estado.Id into estados
                       from estado in estados.DefaultIfEmpty()
                       select new MunicipioDTO
                       {
                           Id = municipio.Id,
                           TimeStamp = municipio.TimeStamp,
                           Nome = municipio.Nome,
                           CodigoIBGE = municipio.CodigoIBGE,
                           CodigoTom = municipio.CodigoTom,
                           IdEstado = municipio.IdEstado,
                           NomeDoEstado = estado.Nome,
                           SiglaDoEstado = estado.Sigla
                       };
            }
        }
    }
}
