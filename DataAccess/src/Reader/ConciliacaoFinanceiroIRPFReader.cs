/*
 * Reconciles bank-account movements with the IRPF postings of the same period. Movements are read
 * in date order, the IRPF accounts are found through each current account's ledger account, and
 * postings are summed per entry. Each movement takes the first entry still in the list whose
 * IdOrigem is its id. The remaining entries are appended alone, and after sorting both running
 * balances are computed from zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Puts the bank accounts' movements beside the IRPF postings on the accounts' IRPF accounts
    /// (through their managerial account), an entry matching the movement it came from (IdOrigem),
    /// with both running balances, so that what is missing on either side shows.
    /// </summary>
    public class ConciliacaoFinanceiroIRPFReader : BasicReader
    {
        public ConciliacaoFinanceiroIRPFDTO ConsultaConciliacao(IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal)
        {
            // A null list is treated as empty, which yields no movements and no IRPF accounts.
            var idsContas = (idsContasCorrentes ?? new List<int>()).ToList();
            var inicio = dataInicial?.Date;
            // The end is the exclusive midnight after dataFinal, so the whole last day counts. A
            // null date leaves that side open.
            var fimExclusivo = dataFinal?.Date.AddDays(1);
            var movimentos = Db.GetTable<MovimentacaoFinanceiraEntity>()
                .Where(m => idsContas.Contains(m.IdContaCorrente)
                            && (inicio == null || m.Data >= inicio) && (fimExclusivo == null || m.Data < fimExclusivo))
                .OrderBy(m => m.Data).ThenBy(m => m.Id).ToList();
            // The inner join drops current accounts that have no ledger account, and a ledger
            // account with no IdContaIRPF adds nothing.
            var idsContasIRPF = (from conta in Db.GetTable<ContaCorrenteEntity>()
                                 join contabil in Db.GetTable<ContaContabilEntity>() on conta.IdContaContabil equals contabil.Id
                                 where idsContas.Contains(conta.Id) && contabil.IdContaIRPF != null
                                 select contabil.IdContaIRPF.Value).Distinct().ToList();
            // Year-closing entries are left out. Postings are grouped per entry, so each entry
            // yields one line with its debit and credit totals; for example, debits of 50 and 30
            // with a credit of 80 give Debito 80 and Credito 80.
            var partidas = (from partida in Db.GetTable<PartidaIRPFEntity>()
                            join lancamento in Db.GetTable<LancamentoIRPFEntity>() on partida.IdLancamento equals lancamento.Id
                            where idsContasIRPF.Contains(partida.IdContaIRPF) && !lancamento.IsEncerramentoDeExercicio
                                  && (inicio == null || lancamento.DataReferencia >= inicio) && (fimExclusivo == null || lancamento.DataReferencia < fimExclusivo)
                            group partida by new { lancamento.Id, lancamento.IdOrigem, lancamento.DataReferencia, lancamento.Historico } into g
                            select new
                            {
                                g.Key.Id,
                                g.Key.IdOrigem,
                                g.Key.DataReferencia,
                                g.Key.Historico,
                                Debito = g.Sum(p => p.ValorDebito ?? 0),
                                Credito = g.Sum(p => p.ValorCredito ?? 0)
                            }).ToList();

            var linhas = new List<ConciliacaoFinanceiroIRPFDTO.Lancamento>();
            foreach (var movimento in movimentos)
            {
                var isEntrada = movimento.Natureza == "ENTRADA";
                var linha = new ConciliacaoFinanceiroIRPFDTO.Lancamento
                {
                    IdMovimentacao = movimento.Id,
                    Data = movimento.Data,
                    Historico = movimento.Descricao,
                    ValorEntrada = isEntrada ? movimento.Valor : null,
                    ValorSaida = isEntrada ? null : movimento.Valor
                };
                // Matches on IdOrigem alone. Removing the match stops a later movement from taking
                // it, so what remains in the list afterwards is every entry that had no movement.
                var partida = partidas.FirstOrDefault(p => p.IdOrigem == movimento.Id);
                if (partida != null)
                {
                    partidas.Remove(partida);
                    linha.IdLancamento = partida.Id;
                    linha.IdOrigem = partida.IdOrigem;
                    linha.ValorDebito = partida.Debito;
                    linha.ValorCredito = partida.Credito;
                }
                linhas.Add(linha);
            }
            linhas.AddRange(partidas.Select(p => new ConciliacaoFinanceiroIRPFDTO.Lancamento
            {
                Data = p.DataReferencia,
                Historico = p.Historico,
                IdLancamento = p.Id,
                IdOrigem = p.IdOrigem,
                ValorDebito = p.Debito,
                ValorCredito = p.Credito
            }));
            // On the same date, movements come before unpaired entries (a null id sorts as
            // int.MaxValue). OrderBy is stable, so lines with equal keys keep their list order.
            linhas = linhas.OrderBy(l => l.Data).ThenBy(l => l.IdMovimentacao ?? int.MaxValue).ToList();
            // Both balances start at zero, not at the totals before the start date, so they show
            // only the period's own movement.
            decimal saldoFinanceiro = 0, saldoContabil = 0;
            foreach (var linha in linhas)
            {
                // ENTRADA adds to the financial balance and any other Natureza subtracts; the IRPF
                // balance is debits minus credits.
                saldoFinanceiro += (linha.ValorEntrada ?? 0) - (linha.ValorSaida ?? 0);
                saldoContabil += (linha.ValorDebito ?? 0) - (linha.ValorCredito ?? 0);
                linha.ValorSaldoFinanceiro = saldoFinanceiro;
                linha.ValorSaldoContabil = saldoContabil;
            }
            return new ConciliacaoFinanceiroIRPFDTO { Lancamentos = linhas };
        }
    }
}
