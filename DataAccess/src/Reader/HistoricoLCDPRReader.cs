using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The history a payable shows in the rural cash book (LCDPR), beside the history of its
    /// accounting entry and its notes.
    /// </summary>
    public class HistoricoLCDPRReader : BasicReader
    {
        public HistoricoLCDPRDTO ConsultaHistoricoDeContaAPagar(int idContaAPagar)
        {
            return (from conta in Db.GetTable<ContaAPagar>()
                    where conta.Id == idContaAPagar
                    select new HistoricoLCDPRDTO
                    {
                        IdOrigem = conta.Id,
                        HistoricoContabil = Db.GetTable<LancamentoContabilEntity>()
                            .Where(l => l.Origem == "ContasAPagar" && l.IdOrigem == conta.Id)
                            .OrderBy(l => l.Id).Select(l => l.Historico).FirstOrDefault(),
                        Observacoes = conta.Observacoes,
                        HistoricoLCDPR = conta.HistoricoLCDPR
                    }).FirstOrDefault();
        }
    }
}
