using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class FixacaoDePrecoDAO : GenericDAO<FixacaoDePreco>
    {
        public static List<FixacaoDePreco> GetFixacoesDePrecos(int idContrato)
        {
            return WorkingUnit.GetDb().GetTable<FixacaoDePreco>().Where(f => f.IdContrato == idContrato).OrderBy(f => f.Data).ThenBy(f => f.Id).ToList();
        }

        /// <summary>
        /// False when another fixing of the same sales contract has the same fixing contract number.
        /// </summary>
        public static bool IsUnique(FixacaoDePreco fixacaoDePreco)
        {
            return !WorkingUnit.GetDb().GetTable<FixacaoDePreco>().Any(f => f.Id != fixacaoDePreco.Id && f.IdContrato == fixacaoDePreco.IdContrato && f.NumeroDoContratoDeFixacao == fixacaoDePreco.NumeroDoContratoDeFixacao);
        }
    }
}
