/*
 * Reads accounting entry lines: one by Id, the lines of a set of entries with their accounts'
 * classifications copied onto them, or the debit or credit lines of the entries raised by one
 * origin record. The last query runs on the caller's data context and is returned unexecuted, so
 * it runs only when enumerated.
 */
using DataAccess.Context;
using DataAccess.Entity;
using Domain.entity;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.DAO
{
    public class PartidaContabilDAO : GenericDAO<PartidaContabil>
    {
        /// <summary>
        /// Null when there is no such line.
        /// </summary>
        public PartidaContabil Consulta(int idPartida)
        {
            return WorkingUnit.GetDb().GetTable<PartidaContabil>().FirstOrDefault(p => p.Id == idPartida);
        }

        /// <summary>
        /// The lines of the given entries, with their accounts' classifications.
        /// </summary>
        public List<PartidaContabil> Lista(IEnumerable<int> idsLancamentos)
        {
            var ids = idsLancamentos.ToList();
            var partidas = WorkingUnit.GetDb().GetTable<PartidaContabil>().Where(p => ids.Contains(p.IdLancamento)).OrderBy(p => p.IdLancamento).ThenBy(p => p.Id).ToList();
            // Accounts are fetched in one query for all the lines, by their distinct Ids, instead
            // of once per line.
            var idsContas = partidas.Select(p => p.IdContaContabil).Distinct().ToList();
            var contas = WorkingUnit.GetDb().GetTable<ContaContabilEntity>().Where(c => idsContas.Contains(c.Id)).ToDictionary(c => c.Id);
            foreach (var partida in partidas)
            {
                // Each line's account must be among those fetched. A line whose account row is
                // missing makes the dictionary lookup throw KeyNotFoundException.
                partida.ClassificacaoDaContaContabil = contas[partida.IdContaContabil].Classificacao;
                partida.ClassificacaoDaContaContabilDeDestino = contas[partida.IdContaContabil].ClassificacaoDestino;
            }
            return partidas;
        }

        /// <summary>
        /// The debit or credit lines (natureza DEBITO or CREDITO) of the entries of one origin
        /// record.
        /// </summary>
        public IEnumerable<PartidaContabil> Lista(DataContext db, string origem, int idOrigem, string natureza)
        {
            // The join on the entry keeps only lines whose entry matches the origin record, and
            // orders them by Id.
            return from partida in db.GetTable<PartidaContabil>()
                   join lancamento in db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                   where lancamento.Origem == origem && lancamento.IdOrigem == idOrigem && partida.Natureza == natureza
                   orderby partida.Id
                   select partida;
        }
    }
}
