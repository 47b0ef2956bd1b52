/*
 * Reads fields on a data context that the caller passes, not the working unit's, so the caller
 * decides which context tracks the returned entities and when changes are submitted.
 */
using Domain.entity;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.DAO
{
    public class LavouraDAO : GenericDAO<Lavoura>
    {
        /// <summary>
        /// Null when no field has this id.
        /// </summary>
        public Lavoura Consulta(DataContext db, int idLavoura)
        {
            return db.GetTable<Lavoura>().FirstOrDefault(l => l.Id == idLavoura);
        }

        public List<Lavoura> Lista(DataContext db)
        {
            return db.GetTable<Lavoura>().ToList();
        }
    }
}
