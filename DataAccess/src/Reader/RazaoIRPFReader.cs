/*
 * Builds the IRPF ledger for one account, or for every IRPF account in a named DRE group when one
 * is given. All IRPF accounts are loaded once and used to pick the ids, to decide the balance sign
 * and to turn counterpart postings into reduced codes. A deferred query of postings joined to
 * their entries, with closing entries only when asked, is summed before the start for the opening
 * balance and read in order for the period lines. A second query fetches every posting of those
 * entries so each line can list its counterpart accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The ledger of one IRPF account (or of the accounts of one DRE group) over a period: the
    /// balance before it, each posting with the running balance and its counterpart accounts, and
    /// the final balance. Balances follow the account's nature (credit accounts grow by credits).
    /// </summary>
    public class RazaoIRPFReader : BasicReader
    {
        public RazaoIRPFDTO ConsultaRazao(FiltroDoRazaoIRPFDTO filtro)
        {
            // The whole account table is kept in memory for the lookups below.
            var contas = Db.GetTable<ContaIRPFEntity>().ToList();
            // Group mode applies when ContaDoDRE has non-blank text. In that mode IdContaContabil
            // selects nothing.
            var porGrupo = !string.IsNullOrWhiteSpace(filtro.ContaDoDRE);
            // An unmatched group yields no ids, so no postings are read and every balance stays 0.
            var idsContas = porGrupo
                ? contas.Where(c => c.GrupoDoDRE == filtro.ContaDoDRE).Select(c => c.Id).ToList()
                : new List<int> { filtro.IdContaContabil };
            var conta = contas.FirstOrDefault(c => c.Id == filtro.IdContaContabil);
            // A group counts as credit-natured only when all its accounts are "CREDORA", since All
            // on an empty group is true. For a single account that is not found, conta is null and
            // the result is false.
            var isCredora = porGrupo ? contas.Where(c => idsContas.Contains(c.Id)).All(c => c.Natureza == "CREDORA") : conta?.Natureza == "CREDORA";

            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            // Entries flagged as year-end closing are excluded unless the filter asks for them.
            var incluirEncerramento = filtro.IsConsiderarEncerramentoExercicio;
            var inicio = filtro.DataInicial.Date;
            var fimExclusivo = filtro.DataFinal.Date.AddDays(1);

            var partidas = from partida in Db.GetTable<PartidaIRPFEntity>()
                           join lancamento in Db.GetTable<LancamentoIRPFEntity>() on partida.IdLancamento equals lancamento.Id
                           where idsContas.Contains(partida.IdContaIRPF)
                                 && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                 && (incluirEncerramento || !lancamento.IsEncerramentoDeExercicio)
                           select new { partida, lancamento };

            // A posting's net is its debit minus its credit, with a missing side as 0. The
            // nullable sum turns an empty set into 0.
            var saldo = partidas.Where(p => p.lancamento.DataReferencia < inicio)
                .Sum(p => (decimal?)((p.partida.ValorDebito ?? 0) - (p.partida.ValorCredito ?? 0))) ?? 0m;
            // The sign flips for credit-natured accounts so credits raise the balance.
            if (isCredora) saldo = -saldo;

            var linhas = partidas.Where(p => p.lancamento.DataReferencia >= inicio && p.lancamento.DataReferencia < fimExclusivo)
                .OrderBy(p => p.lancamento.DataReferencia).ThenBy(p => p.lancamento.Id).ThenBy(p => p.partida.Id)
                .Select(p => new { p.partida, p.lancamento.DataReferencia, p.lancamento.NumeroDocumento, HistoricoDoLancamento = p.lancamento.Historico })
                .ToList();
            // These entry ids drive one extra query for all postings of the listed entries,
            // instead of one query per line.
            var idsLancamentos = linhas.Select(l => l.partida.IdLancamento).Distinct().ToList();
            // This includes each line's own posting and postings on any account. Only id, entry
            // and account are read.
            var contraPartidas = Db.GetTable<PartidaIRPFEntity>().Where(p => idsLancamentos.Contains(p.IdLancamento))
                .Select(p => new { p.Id, p.IdLancamento, p.IdContaIRPF }).ToList();

            var resultado = new List<RazaoIRPFDTO.Partida>
            {
                new RazaoIRPFDTO.Partida { Data = inicio, Historico = "SALDO ANTERIOR", ValorSaldo = saldo, IsSaldoInicial = true }
            };
            foreach (var linha in linhas)
            {
                // For example, a credit of 80 with no debit gives -80. On a credit account that
                // becomes +80 to the balance.
                var valor = (linha.partida.ValorDebito ?? 0) - (linha.partida.ValorCredito ?? 0);
                saldo += isCredora ? -valor : valor;
                // Counterparts are the other postings of the same entry on a different IRPF
                // account. Accounts missing from the table are dropped and codes are
                // de-duplicated. In group mode another account of the same group also counts.
                var outras = contraPartidas.Where(p => p.IdLancamento == linha.partida.IdLancamento && p.IdContaIRPF != linha.partida.IdContaIRPF)
                    .Select(p => contas.FirstOrDefault(c => c.Id == p.IdContaIRPF)).Where(c => c != null)
                    .Select(c => c.CodigoReduzido.ToString()).Distinct();
                resultado.Add(new RazaoIRPFDTO.Partida
                {
                    Data = linha.DataReferencia,
                    IdLancamento = linha.partida.IdLancamento,
                    IdPartida = linha.partida.Id,
                    IdContaIRPF = linha.partida.IdContaIRPF,
                    NumeroDocumento = linha.NumeroDocumento,
                    Historico = linha.partida.Historico ?? linha.HistoricoDoLancamento,
                    ValorDebito = linha.partida.ValorDebito,
                    ValorCredito = linha.partida.ValorCredito,
                    ValorSaldo = saldo,
                    Natureza = valor >= 0 ? "DEBITO" : "CREDITO",
                    ContraPartidas = string.Join(", ", outras)
                });
            }
            // The closing row carries the last running balance, dated at the end date.
            resultado.Add(new RazaoIRPFDTO.Partida { Data = filtro.DataFinal.Date, Historico = "SALDO FINAL", ValorSaldo = saldo, IsSaldoFinal = true });

            // The header shows the group name in group mode, the account's code, classification
            // and name otherwise, and null when that account was not found.
            return new RazaoIRPFDTO
            {
                DescricaoDaContaContabil = porGrupo ? filtro.ContaDoDRE : conta == null ? null : conta.CodigoReduzido + " - " + conta.Classificacao + " - " + conta.Nome,
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                Partidas = resultado
            };
        }
    }
}
