using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class DescontoEmFaturaPadraoDAO : GenericDAO<DescontoEmFaturaPadrao>
    {
        public List<DescontoEmFaturaPadrao> Lista(int idFaturaPadrao)
        {
            return WorkingUnit.GetDb().GetTable<DescontoEmFaturaPadrao>().Where(d => d.IdFaturaPadrao == idFaturaPadrao).OrderBy(d => d.Id).ToList();
        }

        /// <summary>
        /// The standard invoice's discounts become exactly the given ones: each is tied to the
        /// invoice, and stored discounts absent from the list are deleted.
        /// </summary>
        public void Salva(IEnumerable<DescontoEmFaturaPadrao> descontos, int idFaturaPadrao)
        {
            var db = WorkingUnit.GetDb();
            var lista = descontos.ToList();
            var mantidos = lista.Where(d => d.Id != 0).Select(d => d.Id).ToList();
            var removidos = db.GetTable<DescontoEmFaturaPadrao>().Where(d => d.IdFaturaPadrao == idFaturaPadrao && !mantidos.Contains(d.Id)).ToList();
            db.GetTable<DescontoEmFaturaPadrao>().DeleteAllOnSubmit(removidos);

            foreach (var desconto in lista)
            {
                desconto.IdFaturaPadrao = idFaturaPadrao;
                Grava(db, desconto);
            }
            db.SubmitChanges();
        }
    }
}
