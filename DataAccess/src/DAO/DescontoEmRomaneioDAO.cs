/*
 * Reads, deletes and saves a romaneio's discounts in the current unit of work's data context. Each
 * writing method stages all its changes and sends them in one SubmitChanges call.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class DescontoEmRomaneioDAO : GenericDAO<DescontoEmRomaneio>
    {
        public List<DescontoEmRomaneio> Lista(int idRomaneio)
        {
            return WorkingUnit.GetDb().GetTable<DescontoEmRomaneio>().Where(d => d.IdRomaneio == idRomaneio).OrderBy(d => d.Id).ToList();
        }

        public void ExcluiDescontosDoRomaneio(int idRomaneio)
        {
            var db = WorkingUnit.GetDb();
            var descontos = db.GetTable<DescontoEmRomaneio>();
            // The matching rows are loaded first because DeleteAllOnSubmit marks entities the
            // context holds. When none match, nothing is deleted.
            descontos.DeleteAllOnSubmit(descontos.Where(d => d.IdRomaneio == idRomaneio).ToList());
            db.SubmitChanges();
        }

        /// <summary>
        /// Inserts the new discounts (Id 0), writes the changes of the others, and submits.
        /// </summary>
        public void SalvaDescontos(IEnumerable<DescontoEmRomaneio> descontos)
        {
            var db = WorkingUnit.GetDb();
            foreach (var desconto in descontos) Grava(db, desconto);
            db.SubmitChanges();
        }
    }
}
