/*
 * Builds a trial balance. Realised postings are summed per account and split into before the
 * period and inside it, and each sum is rolled up through every parent account. The current
 * balance is then worked out and the accounts are filtered for listing. ConsultaBalancete only
 * formats the period label and hands over to the generic Monta, which other readers also call with
 * their own dates and header and which creates the DTO type they ask for.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class BalanceteReader : BasicReader
    {
        /// <summary>
        /// The trial balance of the companies (all when none is chosen) in the period; a missing
        /// start date puts everything before the end in the period.
        /// </summary>
        public BalanceteDTO ConsultaBalancete(FiltroDoBalanceteDTO filtro)
        {
            // A missing date shows as "...", so a filter with only an end date gives "... a "
            // followed by that date.
            var periodo = (filtro.DataInicial.HasValue ? filtro.DataInicial.Value.ToString("dd/MM/yyyy") : "...") + " a "
                          + (filtro.DataFinal.HasValue ? filtro.DataFinal.Value.ToString("dd/MM/yyyy") : "...");
            return Monta<BalanceteDTO>(periodo, filtro.DataInicial, filtro.DataFinal, filtro.IdsEmpresas, filtro.CriterioDeApuracaoDoResultado,
                filtro.IdGrau, filtro.IncluirContasSemSaldo, filtro.IncluirEncerramentoDeExercicio);
        }

        /// <summary>
        /// Realised postings up to the end (before the start they make the previous balance), summed
        /// into each account and every account above it. Closing entries count only when asked. The
        /// criterion of the result leaves out the CPV accounts (production costs) or the CUSTOS
        /// accounts (cost of goods sold); with a grade chosen, deeper accounts are not listed; without
        /// IncluirContasSemSaldo, accounts without balance or movement are not listed.
        /// </summary>
        internal T Monta<T>(string periodo, DateTime? dataInicial, DateTime? dataFinal, List<int> idsDasEmpresas, string criterio, int idGrau,
            bool incluirContasSemSaldo, bool incluirEncerramento) where T : BalanceteDTO, new()
        {
            // A null company list is treated as empty, and an empty list means every company. The
            // flag lets the query skip the Contains test.
            var idsEmpresas = idsDasEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var inicio = dataInicial.HasValue ? dataInicial.Value.Date : new DateTime(1900, 1, 1);
            // Adding a day and comparing with < keeps the whole last day. For an end at 15:00 the
            // bound is midnight of the next day, so a posting at 23:59 still counts.
            var fim = dataFinal.HasValue ? dataFinal.Value.Date.AddDays(1) : new DateTime(9999, 12, 31);
            // Grouping by account and by whether the posting falls before the start gives at most
            // two rows per account: one feeds SaldoAnterior and one feeds the period's debits and
            // credits. A posting whose Natureza is neither DEBITO nor CREDITO adds to neither sum.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where lancamento.DataReferencia < fim && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && (incluirEncerramento || !lancamento.IsTransferenciaDeSaldo)
                              group partida by new { partida.IdContaContabil, Anterior = lancamento.DataReferencia < inicio } into g
                              select new
                              {
                                  g.Key.IdContaContabil,
                                  g.Key.Anterior,
                                  Debito = g.Sum(p => p.Natureza == "DEBITO" ? p.Valor : 0m),
                                  Credito = g.Sum(p => p.Natureza == "CREDITO" ? p.Valor : 0m)
                              }).ToList();

            string grupoExcluido = null;
            if (criterio == FiltroDoBalanceteDTO.ApuracaoDoResultadoPorCustosDeProducao) grupoExcluido = "CUSTOS DOS PRODUTOS VENDIDOS";
            if (criterio == FiltroDoBalanceteDTO.ApuracaoDoResultadoPorCpv) grupoExcluido = "CUSTOS";
            var contas = Db.GetTable<ContaContabilEntity>().OrderBy(c => c.Classificacao).ToList()
                .Where(c => grupoExcluido == null || c.GrupoDoDRE != grupoExcluido)
                .Select(c => new BalanceteDTO.Conta
                {
                    IdConta = c.Id,
                    IdContaMae = c.IdContaMae,
                    CodigoReduzido = c.CodigoReduzido,
                    Classificacao = c.Classificacao,
                    Nome = c.Nome,
                    Natureza = c.Natureza,
                    Grau = c.Grau
                }).ToList();
            var porId = contas.ToDictionary(c => c.IdConta);
            var movimentadas = new HashSet<int>();
            // A movement on an account left out by the criterion is skipped entirely.
            foreach (var movimento in movimentos.Where(m => porId.ContainsKey(m.IdContaContabil)))
            {
                var visitadas = new HashSet<int>();
                // The walk climbs through IdContaMae and stops at a root, at a parent left out by
                // the criterion, or at an account already visited, so a loop in the hierarchy
                // cannot repeat forever. A debit of 100 on an account with two levels of parents
                // adds 100 to ValorDebito of all three accounts.
                for (int? id = movimento.IdContaContabil; id.HasValue && porId.ContainsKey(id.Value) && visitadas.Add(id.Value); id = porId[id.Value].IdContaMae)
                {
                    var conta = porId[id.Value];
                    movimentadas.Add(conta.IdConta);
                    if (movimento.Anterior)
                        conta.SaldoAnterior += movimento.Debito - movimento.Credito;
                    else
                    {
                        conta.ValorDebito += movimento.Debito;
                        conta.ValorCredito += movimento.Credito;
                    }
                }
            }
            // Balances are debit-positive whatever the account's Natureza: a previous balance of
            // 50, debits of 100 and credits of 30 give 120.
            foreach (var conta in contas)
                conta.SaldoAtual = conta.SaldoAnterior + conta.ValorDebito - conta.ValorCredito;

            // Grade 0, or an id with no grade row, leaves grau null, so accounts of every depth
            // are listed.
            var grau = idGrau == 0 ? null : Db.GetTable<GrauDeContaContabil>().Where(g => g.Id == idGrau).Select(g => (int?)g.Grau).FirstOrDefault();
            return new T
            {
                Periodo = periodo,
                Contas = contas.Where(c => (!grau.HasValue || c.Grau <= grau.Value) && (incluirContasSemSaldo || movimentadas.Contains(c.IdConta))).ToList()
            };
        }
    }
}
