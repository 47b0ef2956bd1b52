/*
 * Looks up a company's taxes, by Id or ordered by name, and saves one with an immediate submit. A
 * refused write throws to the caller instead of being reported through HasErrors, as the inherited
 * Save does.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ImpostoDAO : GenericDAO<Imposto>
    {
        public Imposto Consulta(int idImposto)
        {
            return WorkingUnit.GetDb().GetTable<Imposto>().FirstOrDefault(i => i.Id == idImposto);
        }

        public List<Imposto> Lista(int idEmpresa)
        {
            return WorkingUnit.GetDb().GetTable<Imposto>().Where(i => i.IdEmpresa == idEmpresa).OrderBy(i => i.Nome).ToList();
        }

        public Imposto Salva(Imposto imposto)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, imposto);
            db.SubmitChanges();
            return imposto;
        }
    }
}
