/*
 * Reads municipal tax regimes from the working unit's context, one by Id or all ordered by
 * description. Nothing here writes.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class RegimeTributacaoMunicipalDAO : GenericDAO<RegimeTributacaoMunicipal>
    {
        /// <summary>
        /// Null when there is none with this id.
        /// </summary>
        public RegimeTributacaoMunicipal Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<RegimeTributacaoMunicipal>().FirstOrDefault(e => e.Id == id);
        }

        public List<RegimeTributacaoMunicipal> Lista()
        {
            return WorkingUnit.GetDb().GetTable<RegimeTributacaoMunicipal>().OrderBy(e => e.Descricao).ToList();
        }
    }
}
