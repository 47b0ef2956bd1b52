using DataAccess.Context;
using DataAccess.Entity;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class RomaneioDAO : GenericDAO<Romaneio>
    {
        /// <summary>
        /// Null when there is no such weighing ticket.
        /// </summary>
        public Romaneio Consulta(int idRomaneio)
        {
            return WorkingUnit.GetDb().GetTable<Romaneio>().FirstOrDefault(r => r.Id == idRomaneio);
        }

        /// <summary>
        /// The names of the storage locations that tickets were sent to, in alphabetical order.
        /// </summary>
        public List<string> ListaLocaisDeDestino()
        {
            var db = WorkingUnit.GetDb();
            var idsLocais = db.GetTable<Romaneio>().Where(r => r.IdLocalDestino != null).Select(r => r.IdLocalDestino.Value);
            return db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsLocais.Contains(l.Id)).Select(l => l.Nome).Distinct().OrderBy(n => n).ToList();
        }
    }
}
