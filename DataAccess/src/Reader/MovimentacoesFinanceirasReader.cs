/*
 * Builds a statement for one current account. When the period has a start, it sums the earlier
 * movements into an opening "SALDO ANTERIOR" line. It then loads the period's movements by date
 * and id and can collapse each reconciliation into one line. Finally it walks the list, adding
 * entries and subtracting exits into a running balance stored on each item. Without a start, the
 * balance begins at zero and covers every movement up to the end.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The statement of a current account in a period: the balance brought forward, then each
    /// movement with the running balance; movements of one balance reconciliation may be shown as
    /// one line.
    /// </summary>
    public class MovimentacoesFinanceirasReader : BasicReader
    {
        public MovimentacoesFinanceirasDTO Lista(FiltroDeMovimentacoesFinanceirasDTO filtro)
        {
            var periodo = filtro.Periodo ?? new BasicPeriodoDTO();
            var considerarInicio = periodo.ConsiderarDataInicial;
            var considerarFim = periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            // The end is exclusive: a final date of the 10th includes all of the 10th.
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);
            var movimentacoesDaConta = Db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.IdContaCorrente == filtro.IdConta);

            var itens = new List<MovimentacoesFinanceirasDTO.Item>();
            var saldo = 0m;
            if (considerarInicio)
            {
                // Summing as nullable decimal lets an account with no earlier movement yield null,
                // which becomes zero, instead of failing on an empty set.
                saldo = movimentacoesDaConta.Where(m => m.Data < inicio)
                    .Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)) ?? 0m;
                // The opening line is always first in the result and carries the balance but no
                // value.
                itens.Add(new MovimentacoesFinanceirasDTO.Item
                {
                    Data = inicio,
                    DataVencimento = inicio,
                    Descricao = "SALDO ANTERIOR",
                    IsSaldo = true,
                    ValorSaldo = saldo
                });
            }

            var movimentacoes = movimentacoesDaConta
                .Where(m => (!considerarInicio || m.Data >= inicio) && (!considerarFim || m.Data < fimExclusivo))
                .OrderBy(m => m.Data).ThenBy(m => m.Id)
                .Select(m => new MovimentacoesFinanceirasDTO.Item
                {
                    Id = m.Id,
                    IdTransferencia = m.IdTransferencia,
                    IdConciliacaoDeSaldo = m.IdConciliacaoDeSaldo,
                    Data = m.Data,
                    DataVencimento = m.DataVencimento,
                    Descricao = m.Descricao,
                    Situacao = m.Situacao,
                    NomeFavorecido = m.NomeFavorecido,
                    NumeroDoDocumento = m.NumeroDoDocumento,
                    Natureza = m.Natureza,
                    Valor = m.Valor
                }).ToList();

            // Grouping happens before the balance loop, so a reconciliation's net value is counted
            // once.
            if (filtro.AgruparPorConciliacao)
                movimentacoes = agrupaPorConciliacao(movimentacoes);

            foreach (var item in movimentacoes)
            {
                // For example, an opening balance of 1000, then an exit of 200 and an entry of 50,
                // gives balances of 800 and 850. A nature that is neither entry nor exit leaves
                // the balance unchanged.
                saldo += item.IsEntrada ? item.Valor : item.IsSaida ? -item.Valor : 0m;
                item.ValorSaldo = saldo;
                itens.Add(item);
            }

            return new MovimentacoesFinanceirasDTO { Itens = itens };
        }

        /// <summary>
        /// The movements of each reconciliation become one line, at the date of the last of them,
        /// with their net value; the others stay as they are.
        /// </summary>
        private static List<MovimentacoesFinanceirasDTO.Item> agrupaPorConciliacao(List<MovimentacoesFinanceirasDTO.Item> movimentacoes)
        {
            var conciliacoes = movimentacoes.Where(m => m.IdConciliacaoDeSaldo.HasValue)
                .GroupBy(m => m.IdConciliacaoDeSaldo.Value)
                .Select(g =>
                {
                    // The net value adds entries and subtracts exits. Entries of 100 and an exit
                    // of 30 give an ENTRADA of 70. An exit of 100 and an entry of 30 give -70,
                    // shown as a SAIDA of 70. A net of zero becomes an ENTRADA of 0.
                    var liquido = g.Sum(m => m.IsEntrada ? m.Valor : m.IsSaida ? -m.Valor : 0m);
                    // The input is sorted by date and id and GroupBy keeps that order, so Last is
                    // the group's latest movement.
                    var ultima = g.Last();
                    return new MovimentacoesFinanceirasDTO.Item
                    {
                        IdConciliacaoDeSaldo = g.Key,
                        Data = ultima.Data,
                        DataVencimento = ultima.DataVencimento,
                        Descricao = "CONCILIAÇÃO DE SALDO",
                        Situacao = ultima.Situacao,
                        Natureza = liquido < 0m ? "SAIDA" : "ENTRADA",
                        IsConciliacao = true,
                        Valor = liquido < 0m ? -liquido : liquido
                    };
                });

            // The list is re-sorted because the grouped lines were appended at the end. On the
            // same date, plain movements come before reconciliation lines, and the tie is then
            // broken by Id; the grouped lines get no Id of their own.
            return movimentacoes.Where(m => !m.IdConciliacaoDeSaldo.HasValue).Concat(conciliacoes)
                .OrderBy(m => m.Data).ThenBy(m => m.IsConciliacao).ThenBy(m => m.Id).ToList();
        }
    }
}
