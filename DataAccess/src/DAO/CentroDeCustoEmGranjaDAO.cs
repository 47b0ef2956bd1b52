/*
 * Lists the cost-centre links whose IdGranja matches. The list is wrapped in a BindingList, whose
 * change notifications suit data-bound controls.
 */
using DataAccess.Context;
using Domain.entity;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.DAO
{
    public class CentroDeCustoEmGranjaDAO : GenericDAO<CentroDeCustoEmGranja>
    {
        public BindingList<CentroDeCustoEmGranja> Lista(int idGranja)
        {
            return new BindingList<CentroDeCustoEmGranja>(WorkingUnit.GetDb().GetTable<CentroDeCustoEmGranja>().Where(c => c.IdGranja == idGranja).ToList());
        }
    }
}
