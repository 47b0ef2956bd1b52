/*
 * Reconciles current-account movements with the accounting entries on the accounts' ledger
 * accounts. Opening balances are summed in the database from everything before the start date. The
 * period's movements and entries are then loaded and paired in memory, each entry being used at
 * most once. Unpaired entries are added as lines of their own, every line is sorted, and both
 * running balances are filled in line by line from the opening sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sets the movements of current accounts beside the accounting entries posted to the
    /// accounts' ledger accounts, in date order, with both running balances (they start from the
    /// balances before the first date). A movement and the entry it generated (directly, or
    /// through the supplier advance it paid) share one line; any other entry or movement stands
    /// alone, which is where the two ledgers differ.
    /// </summary>
    public class ConciliacaoFinanceiroContabilReader : BasicReader
    {
        /// <summary>
        /// Used only to look up each current account's ledger account.
        /// </summary>
        readonly IRepositorio repositorio = new Context.Repositorio();

        public ConciliacaoFinanceiroContabilDTO ConsultaConciliacao(IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal)
        {
            var idsContas = idsContasCorrentes.ToList();
            // Looks up each id one at a time through the repository. Unknown accounts and accounts
            // with no ledger account are skipped. Distinct keeps a ledger account shared by
            // several current accounts from being counted twice.
            var idsContasContabeis = idsContas
                .Select(id => repositorio.ContasCorrentes.ConsultaConta(id))
                .Where(c => c != null && c.IdContaContabil.HasValue)
                .Select(c => c.IdContaContabil.Value).Distinct().ToList();
            // A missing start date opens the range, so the opening sums cover nothing and start at
            // 0.
            var inicio = dataInicial?.Date ?? DateTime.MinValue.Date;
            // Both bounds are compared inclusively against these midnight values; a missing end
            // reaches the largest date.
            var fim = dataFinal?.Date ?? DateTime.MaxValue.Date;

            var movimentacoes = Db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => idsContas.Contains(m.IdContaCorrente));
            // Forecast entries and forecast lines (IsPrevisao) are excluded at both levels, both
            // from the period and from the opening balance.
            var partidas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           where idsContasContabeis.Contains(partida.IdContaContabil) && !lancamento.IsPrevisao && !partida.IsPrevisao
                           select new { partida, lancamento };

            // Opening financial balance: ENTRADA adds, and any other Natureza subtracts. The
            // decimal? cast makes an empty set sum to null, which then becomes 0.
            var saldoFinanceiro = movimentacoes.Where(m => m.Data < inicio)
                .Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)) ?? 0m;
            // Opening ledger balance is debits minus credits; for example, 300 in debits and 120
            // in credits before the start give 180.
            var saldoContabil = partidas.Where(p => p.lancamento.DataReferencia < inicio)
                .Sum(p => (decimal?)(p.partida.Natureza == "DEBITO" ? p.partida.Valor : -p.partida.Valor)) ?? 0m;

            var movimentosDoPeriodo = movimentacoes.Where(m => m.Data >= inicio && m.Data <= fim).ToList();
            // Left-joins an Adiantamento only when the entry's Origem is the advance origin and
            // its IdOrigem is that advance's id; the composite key puts both conditions into the
            // join. The advance carries the movement that paid it, which the pairing below uses.
            var partidasDoPeriodo = (from p in partidas
                                     where p.lancamento.DataReferencia >= inicio && p.lancamento.DataReferencia <= fim
                                     join adiantamento in Db.GetTable<Adiantamento>() on
                                         new { Origem = p.lancamento.Origem, Id = (int?)p.lancamento.IdOrigem } equals
                                         new { Origem = OrigensDeLancamentosContabeis.Adiantamento, Id = (int?)adiantamento.Id } into adiantamentos
                                     from adiantamento in adiantamentos.DefaultIfEmpty()
                                     select new
                                     {
                                         p.lancamento.Id,
                                         p.lancamento.DataReferencia,
                                         p.lancamento.Historico,
                                         p.lancamento.Origem,
                                         p.lancamento.IdOrigem,
                                         p.partida.Natureza,
                                         p.partida.Valor,
                                         IdAdiantamento = adiantamento == null ? (int?)null : adiantamento.Id,
                                         IdMovimentacaoDoAdiantamento = adiantamento == null ? null : adiantamento.IdMovimentacaoFinanceira
                                     }).ToList();

            var linhas = new List<ConciliacaoFinanceiroContabilDTO.Lancamento>();
            // Holds the entries already paired, so that a later movement cannot claim the same
            // one.
            var partidasLigadas = new HashSet<object>();
            foreach (var movimento in movimentosDoPeriodo)
            {
                // The first unpaired entry of the period wins: either one generated by this
                // movement, or one for an advance this movement paid. The search is linear over
                // the period's entries for every movement.
                var ligada = partidasDoPeriodo.FirstOrDefault(p => !partidasLigadas.Contains(p) &&
                    ((p.Origem == OrigensDeLancamentosContabeis.MovimentacaoFinanceira && p.IdOrigem == movimento.Id) || p.IdMovimentacaoDoAdiantamento == movimento.Id));
                if (ligada != null)
                    partidasLigadas.Add(ligada);
                // Any Natureza other than ENTRADA is shown as an outflow, and a paired entry that
                // is not DEBITO is shown as a credit.
                linhas.Add(new ConciliacaoFinanceiroContabilDTO.Lancamento
                {
                    IdMovimentacao = movimento.Id,
                    Data = movimento.Data,
                    Historico = movimento.Descricao,
                    ValorEntrada = movimento.Natureza == "ENTRADA" ? movimento.Valor : null,
                    ValorSaida = movimento.Natureza == "ENTRADA" ? null : movimento.Valor,
                    IdLancamento = ligada?.Id,
                    OrigemDoLancamento = ligada?.Origem,
                    ValorDebito = ligada != null && ligada.Natureza == "DEBITO" ? ligada.Valor : null,
                    ValorCredito = ligada != null && ligada.Natureza != "DEBITO" ? ligada.Valor : null,
                    IdAdiantamento = ligada?.IdAdiantamento
                });
            }
            // Entries never paired get a line of their own, with no movement id and no financial
            // values, so they leave the financial balance unchanged.
            foreach (var partida in partidasDoPeriodo.Where(p => !partidasLigadas.Contains(p)))
            {
                linhas.Add(new ConciliacaoFinanceiroContabilDTO.Lancamento
                {
                    Data = partida.DataReferencia,
                    Historico = partida.Historico,
                    IdLancamento = partida.Id,
                    OrigemDoLancamento = partida.Origem,
                    ValorDebito = partida.Natureza == "DEBITO" ? partida.Valor : null,
                    ValorCredito = partida.Natureza == "DEBITO" ? null : partida.Valor,
                    IdAdiantamento = partida.IdAdiantamento
                });
            }

            // Sorts by date. On the same date, movement lines come before unpaired entries, whose
            // null movement id sorts as int.MaxValue; after that, lines sort by entry id.
            var ordenadas = linhas.OrderBy(l => l.Data).ThenBy(l => l.IdMovimentacao ?? int.MaxValue).ThenBy(l => l.IdLancamento).ToList();
            foreach (var linha in ordenadas)
            {
                // The running balances continue from the opening sums, so each line shows the
                // totals as of that line. Example: an opening of 1000 on both sides, then an
                // inflow of 200 paired with a debit of 200, gives 1200 on both sides.
                saldoFinanceiro += (linha.ValorEntrada ?? 0m) - (linha.ValorSaida ?? 0m);
                saldoContabil += (linha.ValorDebito ?? 0m) - (linha.ValorCredito ?? 0m);
                linha.ValorSaldoFinanceiro = saldoFinanceiro;
                linha.ValorSaldoContabil = saldoContabil;
            }
            return new ConciliacaoFinanceiroContabilDTO { Lancamentos = ordenadas };
        }
    }
}
