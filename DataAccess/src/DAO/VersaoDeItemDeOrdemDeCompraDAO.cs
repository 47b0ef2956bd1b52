using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class VersaoDeItemDeOrdemDeCompraDAO : GenericDAO<VersaoDeItemDeOrdemDeCompra>
    {
        /// <summary>
        /// The recorded versions of the order's items, oldest first.
        /// </summary>
        public static List<VersaoDeItemDeOrdemDeCompra> Lista(int idOrdem)
        {
            return WorkingUnit.GetDb().GetTable<VersaoDeItemDeOrdemDeCompra>().Where(v => v.IdOrdem == idOrdem).OrderBy(v => v.DataEHora).ThenBy(v => v.Id).ToList();
        }
    }
}
