/*
 * Looks up one services invoice export by Id, giving null when none exists, and lists a company's
 * exports from the current unit of work.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class ExportacaoDeNotasFiscaisDeServicosDAO : GenericDAO<ExportacaoDeNotasFiscaisDeServicos>
    {
        public ExportacaoDeNotasFiscaisDeServicos Consulta(int idExportacao)
        {
            return WorkingUnit.GetDb().GetTable<ExportacaoDeNotasFiscaisDeServicos>().FirstOrDefault(e => e.Id == idExportacao);
        }

        /// <summary>
        /// The company's exports, newest first.
        /// </summary>
        public List<ExportacaoDeNotasFiscaisDeServicos> Lista(int idEmpresa)
        {
            // Exports with the same DataDeRealizacao fall back to descending Id, so the order
            // stays fixed.
            return WorkingUnit.GetDb().GetTable<ExportacaoDeNotasFiscaisDeServicos>().Where(e => e.IdEmpresa == idEmpresa).OrderByDescending(e => e.DataDeRealizacao).ThenByDescending(e => e.Id).ToList();
        }
    }
}
