/*
 * Returns the item versions of one purchase order, by its id, through a static DAO call.
 */
using DataAccess.DAO;
using Domain.entity;
using System.Collections.Generic;

namespace BusinessObjects.manager
{
    public class VersaoDeItemDeOrdemDeCompraManager
    {
        public List<VersaoDeItemDeOrdemDeCompra> Lista(int idOrdem)
        {
            return VersaoDeItemDeOrdemDeCompraDAO.Lista(idOrdem);
        }
    }
}
