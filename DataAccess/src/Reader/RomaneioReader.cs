using System.Collections.Generic;
using System.Linq;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Grain shipment tickets read for reposting.
    /// </summary>
    public class RomaneioReader : BasicReader
    {
        /// <summary>
        /// The tickets of the given ids, with their origin type, purpose, item and origin location.
        /// </summary>
        public List<Romaneio> ListaRomaneiosIdentificados(IEnumerable<int> idsRomaneios)
        {
            var ids = idsRomaneios.ToList();
            return Db.GetTable<Romaneio>().Where(r => ids.Contains(r.Id)).ToList();
        }
    }
}
