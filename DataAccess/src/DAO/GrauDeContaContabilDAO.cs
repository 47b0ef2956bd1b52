using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class GrauDeContaContabilDAO : GenericDAO<GrauDeContaContabil>
    {
        /// <summary>
        /// The levels of the chart of accounts, from the first.
        /// </summary>
        public List<GrauDeContaContabil> GetGrausDeContasContabeis()
        {
            return WorkingUnit.GetDb().GetTable<GrauDeContaContabil>().OrderBy(g => g.Grau).ToList();
        }
    }
}
