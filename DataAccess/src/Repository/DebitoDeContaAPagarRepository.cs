/*
 * Lists the debit splits of accounting entries whose origin is payables, keyed by the payable's
 * id. The payable's id is the entry's IdOrigem. Query joins each entry to its "DEBITO" splits and,
 * optionally, to the split's rural property to obtain its name. It also carries the entry's own
 * history beside the split's history, ordered by split id. After CarregaPool, lists for a set of
 * payables come from the in-memory lookup. Before that, they are one database query filtered by
 * the ids.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The debit splits of the accounting entries of payables (entries of origin "ContasAPagar"):
    /// what each payable was booked to. CarregaPool reads them all once so that later lists come
    /// from memory.
    /// </summary>
    public class DebitoDeContaAPagarRepository : RepositoryBase, IDebitoDeContaAPagarRepository
    {
        private const string OrigemContasAPagar = "ContasAPagar";

        /// <summary>
        /// Null until CarregaPool runs. Nothing in this class clears it afterwards.
        /// </summary>
        private ILookup<int, DebitoDeContaAPagarDTO> pool;

        private IQueryable<DebitoDeContaAPagarDTO> Query
        {
            get
            {
                return from lancamento in Db.GetTable<LancamentoContabilEntity>()
                       where lancamento.Origem == OrigemContasAPagar
                       join partida in Db.GetTable<PartidaContabilEntity>() on lancamento.Id equals partida.IdLancamento
                       where partida.Natureza == "DEBITO"
                       join imovel in Db.GetTable<ImovelRuralEntity>() on partida.IdImovelRural equals imovel.Id into imoveis
                       from imovel in imoveis.DefaultIfEmpty()
                       orderby partida.Id
                       select new DebitoDeContaAPagarDTO
                       {
                           // The entry's IdOrigem is the payable's id and becomes the lookup key.
                           IdContaAPagar = lancamento.IdOrigem,
                           IdLancamento = lancamento.Id,
                           IdPartida = partida.Id,
                           IdContaContabil = partida.IdContaContabil,
                           IdClienteFornecedor = partida.IdClienteFornecedor,
                           IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                           IdCentroDeCusto = partida.IdCentroDeCusto,
                           IdImovelRural = partida.IdImovelRural,
                           NomeDoImovelRural = imovel.Nome,
                           NumeroDocumento = lancamento.NumeroDocumento,
                           HistoricoDoLancamento = lancamento.Historico,
                           Historico = partida.Historico,
                           Valor = partida.Valor
                       };
            }
        }

        public void CarregaPool()
        {
            pool = Query.ToList().ToLookup(d => d.IdContaAPagar);
        }

        public List<DebitoDeContaAPagarDTO> ListaDebitosDeContasAPagar(IEnumerable<int> idsContasAPagar)
        {
            // Distinct stops a repeated id from returning that payable's debits twice on the
            // pooled path.
            var ids = idsContasAPagar.Distinct().ToList();
            // The pooled result follows the order of the distinct ids, and within each id it
            // follows split-id order. A payable without debits contributes nothing.
            if (pool != null) return ids.SelectMany(id => pool[id]).ToList();
            return Query.Where(d => ids.Contains(d.IdContaAPagar)).ToList();
        }
    }
}
