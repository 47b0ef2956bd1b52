/*
 * Lists every country as a PaisDTO with its ISO and RFB codes and timestamp.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class PaisReader : BasicReader
    {
        public List<PaisDTO> ListaPaises()
        {
            // No filter or ordering is applied, so rows come back in whatever order the database
            // returns them.
            return QueryPaises.ToList();
        }

        IQueryable<PaisDTO> QueryPaises
        {
            get
            {
                var result =
                    from pais in Db.GetTable<PaisEntity>()
                    select new PaisDTO
                    {
                        Id = pais.Id,
                        Nome = pais.Nome,
                        CodigoISO = pais.CodigoISO,
                        CodigoRFB = pais.CodigoRFB,
                        TimeStamp = pais.TimeStamp
                    };
                return result;
            }
        }
    }
}
