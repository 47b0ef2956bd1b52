using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class GranjaDAO : GenericDAO<Granja>
    {
        /// <summary>
        /// Farms by situation: active ones ("Ativa"), inactive ones ("Inativa"), both or none,
        /// in alphabetical order.
        /// </summary>
        public static List<Granja> SelectAll(bool ativas, bool inativas)
        {
            return WorkingUnit.GetDb().GetTable<Granja>()
                .Where(g => (ativas && g.Situacao == Granja.Ativa) || (inativas && g.Situacao == Granja.Inativa))
                .OrderBy(g => g.Nome)
                .ToList();
        }
    }
}
