/*
 * Maps packing house rows into DTOs through one deferred query, which the name-ordered list and
 * the lookup by id both refine before running it.
 */
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using MySql.Data.MySqlClient;

namespace DataAccess.Reader
{
    public class PackingHouseReader : BasicReader
    {
        /// <summary>
        /// Exposed as IQueryable, so callers can add their own filters, such as by company or
        /// active flag, before the query runs.
        /// </summary>
        public IQueryable<PackingHouseDTO> QueryPackingHouses
        {
            get
            {
                var query = from packing in Db.GetTable<PackingHouseEntity>()
                    select new PackingHouseDTO
                    {
                        Id = packing.Id,
                        Nome = packing.Nome,
                        IdEmpresa = packing.IdEmpresa,
                        IdUnidadeDeNegocio = packing.IdUnidadeDeNegocio,
                        Ativa = packing.Ativa,
                        InscricaoEstadual = packing.InscricaoEstadual,
                        IdInscricaoEstadual = packing.IdInscricaoEstadual,
                        IdLocalDeArmazenagem = packing.IdLocalDeArmazenagem,
                        Sigla = packing.Sigla,
                        TimeStamp = packing.TimeStamp
                    };
                return query;
            }
        }

        public List<PackingHouseDTO> ListaPackingHouses()
        {
            // Sorted by Nome alone, so houses with equal names have no defined order relative to
            // each other.
            var query   = this.QueryPackingHouses.OrderBy(packing => packing.Nome);
            var dtos    = query.ToList();
            return dtos;
        }

        public PackingHouseDTO ConsultaPacking(int idPacking)
        {
            var query    = this.QueryPackingHouses.Where(packing => packing.Id == idPacking);
            // The result is null when no packing house has the given id.
            var hidratar = query.FirstOrDefault();
            return hidratar; 
        }
    }
}
