/*
 * Looks up a services payment authorization by its Id in the data context of the current thread's
 * unit of work, so WorkingUnit must have begun one.
 */
using DataAccess.Context;
using DataAccess.Entity;
using System.Linq;

namespace DataAccess.DAO
{
    public class AutorizacaoDePagamentoDeServicosDAO : GenericDAO<AutorizacaoDePagamentoDeServicosEntity>
    {
        /// <summary>
        /// Null when there is no such authorization.
        /// </summary>
        public AutorizacaoDePagamentoDeServicosEntity Consulta(int idAutorizacao)
        {
            // With no unit of work begun, GetDb returns null and this call throws.
            return WorkingUnit.GetDb().GetTable<AutorizacaoDePagamentoDeServicosEntity>().FirstOrDefault(a => a.Id == idAutorizacao);
        }
    }
}
