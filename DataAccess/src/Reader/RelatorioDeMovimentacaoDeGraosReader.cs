using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.view;

namespace DataAccess.Reader
{
    /// <summary>
    /// Grain movement report of a crop year and harvest: one row per grain reception ticket.
    /// </summary>
    public class RelatorioDeMovimentacaoDeGraosReader : BasicReader
    {
        public List<ViewMovimentacaoDeGraos> MontaRelatorio(int idAnoAgricola, string safra)
        {
            // ViewMovimentacaoDeGraos declares no members yet, so each row carries only its place
            // in the report.
            return Db.GetTable<RomaneioDeEntradaEntity>()
                .Where(r => r.IdAnoAgricola == idAnoAgricola && r.Safra == safra)
                .OrderBy(r => r.DataDaEntrada)
                .Select(r => r.Id)
                .ToList()
                .Select(id => new ViewMovimentacaoDeGraos())
                .ToList();
        }
    }
}
