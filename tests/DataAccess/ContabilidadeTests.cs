/*
 * Integration tests for management accounting. One saves a budget through BudgetBO and
 * BudgetRepository and reads it back with BudgetReader. The other writes accounts, entries and
 * postings directly and checks the trial balance that BalanceteReader builds. Each test runs in a
 * session-less unit of work closed in finally, and submits parent rows before the rows that need
 * their generated Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Management accounting: budgets and the trial balance, over rows the tests wrote in the test
    /// database.
    /// </summary>
    [Collection("MariaDB")]
    public class ContabilidadeTests
    {
        [Fact]
        public void ANewBudgetTakesTheNextNumberAsVersionOneAndReadsBackItsAmounts()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var ano = new AnoAgricolaEntity { AnoInicial = 2041, AnoFinal = 2042, AnoFormatado = "2041/2042", Ativo = true, DataInicial = new DateTime(2041, 7, 1), DataFinal = new DateTime(2042, 6, 30) };
                var conta = new ContaDoBudgetEntity { Nome = "VERBA TESTE BUDGET", Grau = 1, Ordem = 1, Natureza = "DESPESA" };
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<ContaDoBudgetEntity>().InsertOnSubmit(conta);
                db.SubmitChanges();
                // This is the highest budget number already stored, or 0 when there is none; the
                // cast to int? lets Max over an empty table give null. The new budget should take
                // this number plus one.
                var ultimoNumero = db.GetTable<BudgetEntity>().Max(b => (int?)b.Numero) ?? 0;

                var budget = new BudgetBO();
                budget.Atualiza(new BudgetDTO
                {
                    Titulo = "BUDGET TESTE",
                    IdAnoAgricola = ano.Id,
                    IdsEmpresas = new List<int>(),
                    IdsUnidadesDeNegocio = new List<int>(),
                    Verbas = new List<BudgetDTO.Verba>
                    {
                        new BudgetDTO.Verba { IdConta = conta.Id, Valor01 = 100m, ValorTotal = 100m, VerbasSubordinadas = new List<BudgetDTO.Verba>() }
                    }
                });
                // The save is followed by SubmitChanges on the unit's context, and only then is
                // the budget read back by its Id.
                new BudgetRepository().SalvaBudget(budget);
                db.SubmitChanges();

                var lido = new BudgetReader().ConsultaBudget(budget.Id);

                Assert.Equal(ultimoNumero + 1, lido.Numero);
                Assert.Equal(1, lido.Versao);
                // Twelve columns are expected even though only Valor01 was filled.
                Assert.Equal(12, lido.Colunas.Count);
                var verba = lido.Verbas.Single(v => v.IdConta == conta.Id);
                Assert.Equal(100m, verba.Valor01);
                Assert.NotEqual(0, verba.Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheTrialBalanceAddsPostingsToTheMotherAccountAndLeavesOutForecasts()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                const int idEmpresa = 880031;
                var mae = new ContaContabilEntity { CodigoReduzido = 8801, Classificacao = "8.8", Nome = "MAE BALANCETE", Natureza = "DEVEDORA", Grau = 1, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(mae);
                // The mother account is submitted alone first because the child's IdContaMae needs
                // its generated Id.
                db.SubmitChanges();
                var filha = new ContaContabilEntity { CodigoReduzido = 8802, Classificacao = "8.8.1", Nome = "FILHA BALANCETE", Natureza = "DEVEDORA", Grau = 2, Ativa = true, IdContaMae = mae.Id };
                var contrapartida = new ContaContabilEntity { CodigoReduzido = 8803, Classificacao = "8.9", Nome = "CONTRAPARTIDA BALANCETE", Natureza = "CREDORA", Grau = 1, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { filha, contrapartida });
                var anterior = new LancamentoContabilEntity { IdEmpresa = idEmpresa, DataReferencia = new DateTime(2041, 1, 10), Historico = "ANTERIOR", Origem = "Manual", Valor = 30m };
                var doPeriodo = new LancamentoContabilEntity { IdEmpresa = idEmpresa, DataReferencia = new DateTime(2041, 2, 10), Historico = "NO PERIODO", Origem = "Manual", Valor = 50m };
                // The three entries fall before the period, inside it, and inside it as a
                // forecast. The forecast's 70 must not reach any balance.
                var previsao = new LancamentoContabilEntity { IdEmpresa = idEmpresa, DataReferencia = new DateTime(2041, 2, 11), Historico = "PREVISAO", Origem = "Manual", Valor = 70m, IsPrevisao = true };
                db.GetTable<LancamentoContabilEntity>().InsertAllOnSubmit(new[] { anterior, doPeriodo, previsao });
                db.SubmitChanges();
                // Each entry gets a debit on the child account and a matching credit on the
                // counter-account for its full value. Both postings copy the entry's IsPrevisao.
                foreach (var lancamento in new[] { anterior, doPeriodo, previsao })
                    db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                    {
                        new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = filha.Id, Natureza = "DEBITO", Valor = lancamento.Valor, IsPrevisao = lancamento.IsPrevisao },
                        new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = contrapartida.Id, Natureza = "CREDITO", Valor = lancamento.Valor, IsPrevisao = lancamento.IsPrevisao }
                    });
                db.SubmitChanges();

                var balancete = new BalanceteReader().ConsultaBalancete(new FiltroDoBalanceteDTO
                {
                    DataInicial = new DateTime(2041, 2, 1),
                    DataFinal = new DateTime(2041, 2, 28),
                    IdsEmpresas = new List<int> { idEmpresa },
                    IncluirEncerramentoDeExercicio = true
                });

                // Worked case for the mother account, which has no postings of its own. The
                // January 30 on its child becomes the opening balance and the February 50 the
                // period debit, so 30 + 50 = 80 closes. The forecast 70 of 11 February is left
                // out.
                var linhaDaMae = balancete.Contas.Single(c => c.IdConta == mae.Id);
                Assert.Equal(30m, linhaDaMae.SaldoAnterior);
                Assert.Equal(50m, linhaDaMae.ValorDebito);
                Assert.Equal(80m, linhaDaMae.SaldoAtual);
                // The counter-account holds the matching credits, so its closing balance comes out
                // as -80. The balance has three lines in all: mother, child and counter-account.
                Assert.Equal(-80m, balancete.Contas.Single(c => c.IdConta == contrapartida.Id).SaldoAtual);
                Assert.Equal(3, balancete.Contas.Count);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
