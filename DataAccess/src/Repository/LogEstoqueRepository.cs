using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The stock log that the average-cost recalculation works through.
    /// </summary>
    public class LogEstoqueRepository : RepositoryBase
    {
        /// <summary>
        /// One line per local, item and batch with logs not yet recalculated: the earliest date to
        /// recalculate from and the range of the log ids covered.
        /// </summary>
        public List<LogEstoqueDTO> ListaLogsNaoRecalculados()
        {
            return (from log in Db.GetTable<LogEstoqueEntity>()
                    where log.DataRecalculo == null
                    group log by new { log.IdLocal, log.IdItem, log.IdLote } into g
                    orderby g.Key.IdLocal, g.Key.IdItem
                    select new LogEstoqueDTO
                    {
                        IdLocal = g.Key.IdLocal,
                        IdItem = g.Key.IdItem,
                        IdLote = g.Key.IdLote,
                        DataInicial = g.Min(l => l.Data),
                        MenorId = g.Min(l => l.Id),
                        MaiorId = g.Max(l => l.Id)
                    }).ToList();
        }
    }
}
