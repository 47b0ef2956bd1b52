/*
 * Builds the starting point for a checking account's next balance reconciliation in two queries:
 * one finds the latest reconciliation and one loads the pending reconciled movements. The totals
 * are then computed in memory. When no reconciliation exists, the opening balance is 0.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What a new balance reconciliation of a checking account starts from: the balance of the
    /// last reconciliation plus the movements marked reconciled ("R") that no reconciliation
    /// holds yet.
    /// </summary>
    public class ResumoParaConciliacaoDeSaldosReader : BasicReader
    {
        private const string Conciliada = "R";

        public ResumoParaConciliacaoDeSaldoDTO ConsultaResumo(int idContaCorrente)
        {
            // Ordering by date and then by id picks the highest id when two reconciliations share
            // the latest date. The result is null when the account has none.
            var ultima = Db.GetTable<ConciliacaoDeSaldoEntity>()
                .Where(c => c.IdContaCorrente == idContaCorrente)
                .OrderByDescending(c => c.Data).ThenByDescending(c => c.Id)
                .FirstOrDefault();

            // Only nature, value and date are loaded. The split into entries and exits happens in
            // memory.
            var movimentacoes = Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => m.IdContaCorrente == idContaCorrente && m.Situacao == Conciliada && m.IdConciliacaoDeSaldo == null)
                .Select(m => new { m.Natureza, m.Valor, m.Data })
                .ToList();
            // A movement whose nature is neither "ENTRADA" nor "SAIDA" still counts toward
            // MaiorDataDeMovimentacao but toward neither count nor sum.
            var entradas = movimentacoes.Where(m => m.Natureza == "ENTRADA").ToList();
            var saidas = movimentacoes.Where(m => m.Natureza == "SAIDA").ToList();

            // With no pending movements, the latest movement date falls back to the last
            // reconciliation's date, or to today when there is none.
            return new ResumoParaConciliacaoDeSaldoDTO
            {
                DataDaUltimaConciliacao = ultima?.Data,
                MaiorDataDeMovimentacao = movimentacoes.Any() ? movimentacoes.Max(m => m.Data) : (ultima?.Data ?? DateTime.Today),
                SaldoInicial = ultima?.Saldo ?? 0m,
                NumeroDeEntradas = entradas.Count,
                NumeroDeSaidas = saidas.Count,
                ValorDasEntradas = entradas.Sum(m => m.Valor),
                ValorDasSaidas = saidas.Sum(m => m.Valor)
            };
        }
    }
}
