/*
 * Stock balances are computed by grouping stock movements by local, item and batch and netting
 * entries against exits, then folding the groups into BOs or DTOs. Each read follows the same
 * path: movimentos applies the optional day cutoff, the caller filters, soma groups and loads the
 * rows, and CriaSaldoBO or CriaSaldoDTO sums the groups that match one request. When no batch is
 * given, the groups of several batches are added together. The Valida overloads turn their input
 * into MovimentoDeEstoqueDTO and replay each group day by day, including the changes pending in
 * the shared data context, so they are called after those changes are queued.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Stock balances, summed from the stock movements: entries add and exits subtract quantity
    /// and value; the average cost is value over quantity. A balance "at a date" takes the
    /// movements up to the end of that day; the current balance takes them all. A batch of null
    /// means every batch of the item.
    /// </summary>
    public class SaldoDeEstoqueRepository : RepositoryBase, ISaldoDeEstoqueRepository
    {
        /// <summary>
        /// The value of Natureza for an entry; any other value, including null, counts as an exit
        /// in soma and Valida.
        /// </summary>
        private const string Entrada = "ENTRADA";

        /// <summary>
        /// The net totals of one local, item and batch group, already loaded into memory.
        /// </summary>
        private class Saldo
        {
            public int IdLocal;
            public int IdItem;
            public int? IdLote;
            public decimal Quantidade;
            public decimal Valor;
        }

        /// <summary>
        /// The balances per local, item and batch of the movements given.
        /// </summary>
        private List<Saldo> soma(IQueryable<MovimentoDeEstoque> movimentos)
        {
            // Grouping runs in the query and ToList loads the groups, so callers can filter the
            // result again in memory without another round trip.
            return (from m in movimentos
                    group m by new { m.IdLocal, m.IdItem, m.IdLote } into g
                    select new Saldo
                    {
                        IdLocal = g.Key.IdLocal,
                        IdItem = g.Key.IdItem,
                        IdLote = g.Key.IdLote,
                        Quantidade = g.Sum(m => m.Natureza == Entrada ? m.Quantidade : -m.Quantidade),
                        Valor = g.Sum(m => m.Natureza == Entrada ? m.Valor : -m.Valor)
                    }).ToList();
        }

        private IQueryable<MovimentoDeEstoque> movimentos(DateTime? data)
        {
            // AsQueryable types the variable as IQueryable, so the filtered query can be assigned
            // back to it.
            var table = Db.GetTable<MovimentoDeEstoque>().AsQueryable();
            if (data.HasValue)
            {
                // The cutoff is midnight at the start of the next day, so a date passed at 15:30
                // still takes every movement of that whole day.
                var limite = data.Value.Date.AddDays(1);
                table = table.Where(m => m.DataReferencia < limite);
            }
            return table;
        }

        private static SaldoDeEstoqueBO CriaSaldoBO(int idLocal, int idItem, int? idLote, IEnumerable<Saldo> saldos)
        {
            // Several groups are added here when the request leaves the batch null; an empty
            // sequence gives zero for both sums.
            var quantidade = saldos.Sum(s => s.Quantidade);
            var valor = saldos.Sum(s => s.Valor);
            // The average cost is rounded to four places, for example value 100 over quantity 3
            // gives 33.3333; a zero quantity gives 0 and avoids dividing by zero.
            return new SaldoDeEstoqueBO
            {
                IdLocal = idLocal,
                IdItem = idItem,
                IdLote = idLote,
                Quantidade = quantidade,
                Valor = valor,
                CustoMedio = quantidade == 0 ? 0 : Math.Round(valor / quantidade, 4)
            };
        }

        private static SaldoDeEstoqueDTO CriaSaldoDTO(int idLocal, int idItem, int? idLote, DateTime data, IEnumerable<Saldo> saldos)
        {
            return new SaldoDeEstoqueDTO(idLocal, idItem, data)
            {
                IdLote = idLote,
                Quantidade = saldos.Sum(s => s.Quantidade),
                Valor = saldos.Sum(s => s.Valor)
            };
        }

        private SaldoDeEstoqueBO consulta(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime? data)
        {
            // A null idLote keeps every batch of the item, while a given one keeps only that
            // batch.
            var saldos = soma(movimentos(data).Where(m => m.IdLocal == idLocalDeArmazenagem && m.IdItem == idItemDeEstoque && (idLote == null || m.IdLote == idLote)));
            return CriaSaldoBO(idLocalDeArmazenagem, idItemDeEstoque, idLote, saldos);
        }

        public SaldoDeEstoqueBO ConsultaSaldo(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime data)
        {
            // The date cutoff applies here, while ConsultaSaldoAtual passes null and takes every
            // movement.
            return consulta(idLocalDeArmazenagem, idItemDeEstoque, idLote, data);
        }

        public SaldoDeEstoqueBO ConsultaSaldoAtual(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote = null)
        {
            return consulta(idLocalDeArmazenagem, idItemDeEstoque, idLote, null);
        }

        /// <summary>
        /// The current balance as a DTO dated today.
        /// </summary>
        public SaldoDeEstoqueDTO ConsultaSaldoAtualDTO(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote = null)
        {
            // This follows the same path as consulta but builds a DTO, which carries no average
            // cost.
            var saldos = soma(movimentos(null).Where(m => m.IdLocal == idLocalDeArmazenagem && m.IdItem == idItemDeEstoque && (idLote == null || m.IdLote == idLote)));
            return CriaSaldoDTO(idLocalDeArmazenagem, idItemDeEstoque, idLote, DateTime.Today, saldos);
        }

        /// <summary>
        /// The item's balance at the date in each local the user may access, one line per batch,
        /// with the batch number and expiry.
        /// </summary>
        public List<SaldoDeEstoqueDTO> ListaSaldosDoItem(int idItem, int idUsuario, DateTime dataReferencia)
        {
            // This stays a query and is never loaded, so the local filter runs in the database
            // together with the movements.
            var locaisDoUsuario = Db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().Where(p => p.IdUsuario == idUsuario).Select(p => p.IdLocalDeArmazenagem);
            var saldos = soma(movimentos(dataReferencia).Where(m => m.IdItem == idItem && locaisDoUsuario.Contains(m.IdLocal)));
            var idsLotes = saldos.Where(s => s.IdLote.HasValue).Select(s => s.IdLote.Value).Distinct().ToList();
            // The batch rows are read in one query, and only for batches that appear in the
            // balances.
            var lotes = Db.GetTable<LoteDeEstoqueEntity>().Where(l => idsLotes.Contains(l.Id)).ToDictionary(l => l.Id);

            // Groups that net to zero in both quantity and value are dropped. In this in-memory
            // sort a null batch orders before numbered ones.
            return saldos.Where(s => s.Quantidade != 0 || s.Valor != 0)
                .OrderBy(s => s.IdLocal).ThenBy(s => s.IdLote)
                .Select(s =>
                {
                    // A one-element array makes CriaSaldoDTO total just this group.
                    var saldo = CriaSaldoDTO(s.IdLocal, s.IdItem, s.IdLote, dataReferencia, new[] { s });
                    LoteDeEstoqueEntity lote;
                    // A batch id with no batch row leaves Lote unset.
                    if (s.IdLote.HasValue && lotes.TryGetValue(s.IdLote.Value, out lote))
                        saldo.Lote = new SaldoDeEstoqueDTO.LoteDTO { Id = lote.Id, Numero = lote.Numero, DataDeValidade = lote.DataDeValidade };
                    return saldo;
                })
                .ToList();
        }

        public List<SaldoDeEstoqueBO> ListaSaldos(int idLocalDeArmazenagem, IEnumerable<int> idsItens, DateTime data)
        {
            return lista(idLocalDeArmazenagem, idsItens, data);
        }

        /// <summary>
        /// One balance per local, item and batch asked for, at the date.
        /// </summary>
        public List<SaldoDeEstoqueBO> ListaSaldos(IEnumerable<LocalItemLoteDTO> locaisItensLotes, DateTime data)
        {
            var pedidos = locaisItensLotes.ToList();
            var idsLocais = pedidos.Select(p => p.IdLocal).Distinct().ToList();
            var idsItens = pedidos.Select(p => p.IdItem).Distinct().ToList();
            // The query only narrows by the distinct locals and items, which can take pairs nobody
            // asked for; each request then picks its own groups in memory.
            var saldos = soma(movimentos(data).Where(m => idsLocais.Contains(m.IdLocal) && idsItens.Contains(m.IdItem)));

            // Each request yields one balance, so duplicate requests give duplicate lines. A
            // request with no movements gives a zero balance.
            return pedidos.Select(p => CriaSaldoBO(p.IdLocal, p.IdItem, p.IdLote,
                    saldos.Where(s => s.IdLocal == p.IdLocal && s.IdItem == p.IdItem && (p.IdLote == null || s.IdLote == p.IdLote))))
                .ToList();
        }

        public List<SaldoDeEstoqueBO> ListaSaldosAtuais(int idLocalDeArmazenagem, IEnumerable<int> idsItens)
        {
            return lista(idLocalDeArmazenagem, idsItens, null);
        }

        /// <summary>
        /// The current balances per local, item and batch of the items in the locals.
        /// </summary>
        public Dictionary<SaldoDeEstoqueDTO.ChaveLocalItem, SaldoDeEstoqueDTO> ListaSaldosAtuais(IEnumerable<int> idsLocaisDeArmazenagem, IEnumerable<int> idsItens)
        {
            var locais = idsLocaisDeArmazenagem.ToList();
            var itens = idsItens.ToList();
            var saldos = soma(movimentos(null).Where(m => locais.Contains(m.IdLocal) && itens.Contains(m.IdItem)));
            // Only local, item and batch groups that have movements become entries. The keys
            // follow soma's grouping, one per group.
            return saldos.ToDictionary(s => new SaldoDeEstoqueDTO.ChaveLocalItem(s.IdLocal, s.IdItem, s.IdLote),
                                       s => CriaSaldoDTO(s.IdLocal, s.IdItem, s.IdLote, DateTime.Today, new[] { s }),
                                       new SaldoDeEstoqueDTO.ChaveLocalItem.EqualityComparer());
        }

        /// <summary>
        /// The current balance of each item in the local, all batches together.
        /// </summary>
        public List<SaldoDeEstoqueDTO> ListaSaldosAtuaisDoLocal(int idLocalDeArmazenagem, IEnumerable<int> idsItens)
        {
            var itens = idsItens.ToList();
            var saldos = soma(movimentos(null).Where(m => m.IdLocal == idLocalDeArmazenagem && itens.Contains(m.IdItem)));
            // Distinct yields one line per item in order of first appearance. An item with no
            // movements still gets a zero line, and all batches are summed.
            return itens.Distinct().Select(idItem => CriaSaldoDTO(idLocalDeArmazenagem, idItem, null, DateTime.Today, saldos.Where(s => s.IdItem == idItem))).ToList();
        }

        /// <summary>
        /// The check below, for stock movements saved or deleted just before.
        /// </summary>
        public void Valida(IEnumerable<MovimentoDeEstoqueBO> todosOsMovimentos)
        {
            // Only the fields that Valida reads are copied.
            Valida(todosOsMovimentos.Select(m => new MovimentoDeEstoqueDTO
            {
                IdLocal = m.IdLocal,
                IdItem = m.IdItem,
                Lote = m.IdLote == null ? null : new MovimentoDeEstoqueDTO.LoteDTO { Id = m.IdLote.Value },
                DataEHora = m.DataEHora,
                DataReferencia = m.DataReferencia
            }).ToList());
        }

        public void Valida(MovimentoDeEstoqueBO novoMov)
        {
            // A single movement is wrapped so the batch check below handles it.
            Valida(new[] { novoMov });
        }

        /// <summary>
        /// Refuses a change to the movements given (saved or deleted just before) that leaves the
        /// balance of their local, item and batch below zero at the end of any day from the
        /// earliest of their dates on. Changes still queued for the next submit count as made.
        /// </summary>
        public void Valida(IEnumerable<MovimentoDeEstoqueDTO> movimentosAlterados)
        {
            var pendentes = Db.GetChangeSet();
            // Rows queued for delete or update are left out of the database read, because their
            // stored values are stale. Updated rows come back below in their pending state.
            var idsPendentes = pendentes.Deletes.Concat(pendentes.Updates).OfType<MovimentoDeEstoque>().Select(m => m.Id).ToList();
            // A movement without a batch falls in the null-batch group, which then counts every
            // batch of the item.
            var grupos = movimentosAlterados.GroupBy(m => new { m.IdLocal, m.IdItem, IdLote = m.Lote == null ? (int?)null : m.Lote.Id });
            foreach (var grupo in grupos)
            {
                // A movement with no reference date falls back to its date and time. Only days
                // from this one on are checked.
                var inicio = grupo.Min(m => (m.DataReferencia ?? m.DataEHora).Date);
                // The group's whole history is read, not just the part from inicio, since the
                // balance at inicio depends on every earlier day. Pending inserts and updates are
                // added from the change set.
                var doGrupo = Db.GetTable<MovimentoDeEstoque>().Where(m => m.IdLocal == grupo.Key.IdLocal && m.IdItem == grupo.Key.IdItem
                                                                         && (grupo.Key.IdLote == null || m.IdLote == grupo.Key.IdLote) && !idsPendentes.Contains(m.Id))
                                .Select(m => new { m.DataReferencia, m.Natureza, m.Quantidade }).ToList()
                                .Concat(pendentes.Inserts.Concat(pendentes.Updates).OfType<MovimentoDeEstoque>().Where(m => m.IdLocal == grupo.Key.IdLocal && m.IdItem == grupo.Key.IdItem
                                                                         && (grupo.Key.IdLote == null || m.IdLote == grupo.Key.IdLote))
                                .Select(m => new { m.DataReferencia, m.Natureza, m.Quantidade }));
                var saldo = 0m;
                // Days are ordered so the balance runs forward. Rows with a null reference date
                // fall under DateTime's default value and are counted first.
                foreach (var dia in doGrupo.GroupBy(m => m.DataReferencia.GetValueOrDefault().Date).OrderBy(d => d.Key))
                {
                    saldo += dia.Sum(m => m.Natureza == Entrada ? m.Quantidade : -m.Quantidade);
                    // Earlier days still add to the balance but are not checked. For example, +10
                    // on day 1, -15 on day 2 and +8 on day 3 with inicio on day 3 ends at 3 and
                    // passes, even though day 2 stood at -5.
                    if (dia.Key >= inicio && saldo < 0)
                        throw new Exception(string.Format("Estoque insuficiente em {0:dd/MM/yyyy}! Saldo: {1:N4}", dia.Key, saldo));
                }
            }
        }

        /// <summary>
        /// The same check for stock movement entities saved or deleted just before.
        /// </summary>
        public void Valida(IEnumerable<MovimentoDeEstoque> movimentosAlterados)
        {
            // This is the same conversion as the BO overload, for entities.
            Valida(movimentosAlterados.Select(m => new MovimentoDeEstoqueDTO
            {
                IdLocal = m.IdLocal,
                IdItem = m.IdItem,
                Lote = m.IdLote == null ? null : new MovimentoDeEstoqueDTO.LoteDTO { Id = m.IdLote.Value },
                DataEHora = m.DataEHora,
                DataReferencia = m.DataReferencia
            }).ToList());
        }

        private List<SaldoDeEstoqueBO> lista(int idLocalDeArmazenagem, IEnumerable<int> idsItens, DateTime? data)
        {
            var itens = idsItens.ToList();
            var saldos = soma(movimentos(data).Where(m => m.IdLocal == idLocalDeArmazenagem && itens.Contains(m.IdItem)));
            // Like ListaSaldosAtuaisDoLocal, but it builds BOs with average cost. The date is null
            // for current balances.
            return itens.Distinct().Select(idItem => CriaSaldoBO(idLocalDeArmazenagem, idItem, null, saldos.Where(s => s.IdItem == idItem))).ToList();
        }
    }
}
