/*
 * Reads obligations by Id or in name order, lists the distinct types already used, and saves one
 * obligation. Salva queues the insert (Id 0) or the update through the inherited Grava and submits
 * at once, so a failure throws to the caller.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ObrigacaoDAO : GenericDAO<Obrigacao>
    {
        public Obrigacao Consulta(int idObrigacao)
        {
            return WorkingUnit.GetDb().GetTable<Obrigacao>().FirstOrDefault(o => o.Id == idObrigacao);
        }

        public List<Obrigacao> Lista()
        {
            return WorkingUnit.GetDb().GetTable<Obrigacao>().OrderBy(o => o.Nome).ToList();
        }

        /// <summary>
        /// The distinct types already used, in alphabetical order.
        /// </summary>
        public List<string> ListaTipos()
        {
            // Null and empty types are dropped before Distinct, so the list holds only filled
            // types, each once.
            return WorkingUnit.GetDb().GetTable<Obrigacao>().Where(o => o.Tipo != null && o.Tipo != "").Select(o => o.Tipo).Distinct().OrderBy(t => t).ToList();
        }

        public Obrigacao Salva(Obrigacao obrigacao)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, obrigacao);
            db.SubmitChanges();
            return obrigacao;
        }
    }
}
