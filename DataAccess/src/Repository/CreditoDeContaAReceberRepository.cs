/*
 * Lists the credit splits of accounting entries whose origin is receivables, keyed by the
 * receivable's id. The receivable's id is the entry's IdOrigem. Query joins each entry to its
 * splits, keeps those of nature "CREDITO" and orders them by split id. Once CarregaPool has run,
 * ListaCreditosDeContaAReceber answers from the in-memory lookup. Before that, it queries the
 * database per receivable. The pool is never cleared in this class, so after loading, the lists
 * show the data as it was at load time.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The credit splits of the accounting entries of receivables (entries of origin
    /// "ContasAReceber"): what each receivable was booked to. CarregaPool reads them all once so
    /// that later lists come from memory.
    /// </summary>
    public class CreditoDeContaAReceberRepository : RepositoryBase, ICreditoDeContaAReceberRepository
    {
        private const string OrigemContasAReceber = "ContasAReceber";

        /// <summary>
        /// An ILookup returns an empty sequence for a missing key, so a receivable without credits
        /// yields an empty list.
        /// </summary>
        private ILookup<int, CreditoDeContaAReceberDTO> pool;

        private IQueryable<CreditoDeContaAReceberDTO> Query
        {
            get
            {
                // The join is an inner join, so an entry with no credit splits yields no rows.
                return from lancamento in Db.GetTable<LancamentoContabilEntity>()
                       where lancamento.Origem == OrigemContasAReceber
                       join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                       where partida.Natureza == "CREDITO"
                       orderby partida.Id
                       select new CreditoDeContaAReceberDTO
                       {
                           IdContaAReceber = lancamento.IdOrigem,
                           IdLancamento = lancamento.Id,
                           IdPartida = partida.Id,
                           IdContaContabil = partida.IdContaContabil,
                           IdClienteFornecedor = partida.IdClienteFornecedor,
                           IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                           IdCentroDeCusto = partida.IdCentroDeCusto,
                           IdImovelRural = partida.IdImovelRural,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           Historico = partida.Historico,
                           Valor = partida.Valor
                       };
            }
        }

        public void CarregaPool()
        {
            // ToList runs the query once. ToLookup keeps the source order within each group, so
            // each receivable's credits stay in split-id order.
            pool = Query.ToList().ToLookup(c => c.IdContaAReceber);
        }

        public List<CreditoDeContaAReceberDTO> ListaCreditosDeContaAReceber(int idContaAReceber)
        {
            // Reads from the pool whenever it has been loaded. Otherwise the same query is
            // filtered in the database.
            if (pool != null) return pool[idContaAReceber].ToList();
            return Query.Where(c => c.IdContaAReceber == idContaAReceber).ToList();
        }
    }
}
