/*
 * Reads one packing house row by Id and returns it as a PackingHouseBO.
 */
using DataAccess.Entity;
using Domain.interfaces;
using Domain.Packing;
using System.Linq;

namespace DataAccess.Repository
{
    public class PackingHouseRepository : RepositoryBase, IPackingHouseRepository
    {
        /// <summary>
        /// Null when there is no such packing house.
        /// </summary>
        public PackingHouseBO ConsultaPackingHouse(int idPackingHouse)
        {
            // The filter and projection run as one database query; at most the first match is
            // read, and an unknown Id gives null.
            return Db.GetTable<PackingHouseEntity>()
                .Where(p => p.Id == idPackingHouse)
                .Select(p => new PackingHouseBO
                {
                    Id = p.Id,
                    TimeStamp = p.TimeStamp,
                    Nome = p.Nome,
                    Sigla = p.Sigla,
                    IdEmpresa = p.IdEmpresa,
                    IdUnidadeDeNegocio = p.IdUnidadeDeNegocio,
                    Ativa = p.Ativa,
                    InscricaoEstadual = p.InscricaoEstadual,
                    IdInscricaoEstadual = p.IdInscricaoEstadual,
                    IdLocalDeArmazenagem = p.IdLocalDeArmazenagem
                })
                .FirstOrDefault();
        }
    }
}
