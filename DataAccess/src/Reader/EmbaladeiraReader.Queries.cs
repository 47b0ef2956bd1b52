/*
 * Defines the base query for packing machines (embaladeiras) that other members of this partial
 * class can filter, sort and run. Nothing is read until the query is enumerated.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class EmbaladeiraReader
    {
        /// <summary>
        /// Packing machines with the name of their packing house.
        /// </summary>
        private IQueryable<EmbaladeiraDTO> QueryEmbaladeiras
        {
            get
            {
                // Left join, so a machine whose IdPackingHouse matches no packing house still
                // appears. When the query runs in the database, its NomeDaPackingHouse comes out
                // null.
                return from embaladeira in Db.GetTable<EmbaladeiraEntity>()
                       join packing in Db.GetTable<PackingHouseEntity>() on embaladeira.IdPackingHouse equals packing.Id into packings
                       from packing in packings.DefaultIfEmpty()
                       select new EmbaladeiraDTO
                       {
                           Id = embaladeira.Id,
                           TimeStamp = embaladeira.TimeStamp,
                           Nome = embaladeira.Nome,
                           IsAtivo = embaladeira.IsAtivo,
                           IdPackingHouse = embaladeira.IdPackingHouse,
                           IdFuncionario = embaladeira.IdFuncionario,
                           NomeDaPackingHouse = packing.Nome
                       };
            }
        }
    }
}
