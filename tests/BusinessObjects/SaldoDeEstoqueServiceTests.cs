/*
 * Writes an entry of 50 units for 100.00 and an exit of 20 units valued at 10.00 for a new item,
 * an accounting entry for the exit, and a stock log row for the first day. It then runs
 * SaldoDeEstoqueService once with automatic average-cost recalculation switched on. The checks are
 * that the exit is revalued at the average cost, that its accounting entry follows the new value,
 * and that the log row gets a recalculation date. The setup returns the Ids of the log and of the
 * exit so the checks can find those rows again.
 */
using System;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class SaldoDeEstoqueServiceTests
    {
        [Fact]
        public void EachTickRevaluesTheExitsAtTheAverageCostAndMarksTheStockLogsDone()
        {
            // The card runs up to today, so the movements are of the days before.
            var dia = DateTime.Today.AddDays(-10);
            var ids = Ambiente.NoBanco(db =>
            {
                // Recalculation is switched on with the parameter set to "1".
                new ParametroDeSistemaRepository().AtualizaParametro("RECALCULO_AUTOMATICO_CUSTO_MEDIO_ESTOQUES", "1");
                // The item is submitted first so that both movements can use its Id.
                var item = new ItemDeEstoqueEntity { Nome = "ITEM DO RECALCULO", Ativo = true };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // 100.00 over 50 units gives the average cost of 2.00 that the exit is revalued
                // at.
                var entrada = new MovimentoDeEstoque { IdLocal = 90501, IdItem = item.Id, Natureza = "ENTRADA", DataReferencia = dia, DataEHora = dia, Quantidade = 50m, Valor = 100m, Origem = "TesteDeRecalculo" };
                // An exit valued at other than the average cost of 2.00.
                var saida = new MovimentoDeEstoque { IdLocal = 90501, IdItem = item.Id, Natureza = "SAIDA", DataReferencia = dia.AddDays(1), DataEHora = dia.AddDays(1), Quantidade = 20m, Valor = 10m, Origem = "RetiradaSemRequisicao" };
                // Both movements are submitted together; the exit's Id is needed afterwards as the
                // accounting entry's IdOrigem.
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[] { entrada, saida });
                db.SubmitChanges();
                // The exit's accounting entry, which the recalculation rescales to the new value.
                var debito = new ContaContabilEntity { CodigoReduzido = 90511, Classificacao = "9.05.11", Nome = "CONSUMO DE MATERIAIS", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var credito = new ContaContabilEntity { CodigoReduzido = 90512, Classificacao = "9.05.12", Nome = "ESTOQUE DE MATERIAIS", Natureza = "CREDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { debito, credito });
                db.SubmitChanges();
                var repositorio = new Repositorio();
                // The entry is tied to the exit by Origem "MovimentoDeEstoque" and IdOrigem, the
                // same pair the check below looks it up by.
                var lancamento = new LancamentoContabilBO { IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = dia.AddDays(1), Historico = "RETIRADA", Origem = "MovimentoDeEstoque", IdOrigem = saida.Id, Valor = 10m, Repositorio = repositorio };
                // Debit and credit of 10.00 each, balancing the entry's Valor.
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = debito.Id, ValorDebito = 10m });
                lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = credito.Id, ValorCredito = 10m });
                repositorio.LancamentosContabeis.Salva(lancamento);
                // The log row covers the same place, the same item and the day of the entry.
                var log = new LogEstoqueEntity { IdLocal = 90501, IdItem = item.Id, Data = dia };
                db.GetTable<LogEstoqueEntity>().InsertOnSubmit(log);
                db.SubmitChanges();
                // Index 0 holds the log's Id and index 1 the exit's, as the checks read them.
                return new[] { log.Id, saida.Id };
            });

            new SaldoDeEstoqueService().Executa(null);

            Ambiente.NoBanco(db =>
            {
                // 20 units at the average cost of 2.00 gives 40.00, in place of the 10.00 the exit
                // was written with.
                Assert.Equal(40m, db.GetTable<MovimentoDeEstoque>().Single(m => m.Id == ids[1]).Valor);
                // The entry, found by origin and exit Id, moves from 10.00 to the same 40.00.
                Assert.Equal(40m, new Repositorio().LancamentosContabeis.Consulta("MovimentoDeEstoque", ids[1]).Valor);
                // A DataRecalculo on the log row marks that day as done.
                Assert.NotNull(db.GetTable<LogEstoqueEntity>().Single(l => l.Id == ids[0]).DataRecalculo);
                return 0;
            });
        }
    }
}
