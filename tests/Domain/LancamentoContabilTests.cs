/*
 * Unit tests of LancamentoContabilBO. They cover how debits are recalculated with rounding, how
 * lines of the same side and account are merged, which entries Valida refuses, what the posting
 * event carries, and how an Id set later reaches lines added earlier. The helpers build lines with
 * only one side valued.
 */
using System;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Domain
{
    public class LancamentoContabilTests
    {
        private static LancamentoContabilBO.Partida Debito(int conta, decimal valor) => new LancamentoContabilBO.Partida { IdContaContabil = conta, ValorDebito = valor };
        private static LancamentoContabilBO.Partida Credito(int conta, decimal valor) => new LancamentoContabilBO.Partida { IdContaContabil = conta, ValorCredito = valor };

        /// <summary>
        /// The lines are added through AdicionaPartidas, which is also what later ties them to the
        /// entry's Id.
        /// </summary>
        private static LancamentoContabilBO Lancamento(decimal valor, params LancamentoContabilBO.Partida[] partidas)
        {
            var lancamento = new LancamentoContabilBO { DataReferencia = new DateTime(2026, 3, 31), Historico = "TESTE", IdEmpresa = 1, Valor = valor };
            lancamento.AdicionaPartidas(partidas);
            return lancamento;
        }

        [Fact]
        public void RecalculaDebitosSpreadsTheTotalInProportionAndPutsTheRoundingOnTheLastDebit()
        {
            // Three equal debits share 100: 100 / 3 rounds to 33.33 twice, and the last takes 100
            // - 66.66 = 33.34.
            var lancamento = Lancamento(100m, Debito(1, 1m), Debito(2, 1m), Debito(3, 1m), Credito(9, 100m));

            lancamento.RecalculaDebitos();

            Assert.Equal(new[] { 33.33m, 33.33m, 33.34m }, lancamento.Debitos.Select(d => d.ValorDebito.Value));
            Assert.Equal(100m, lancamento.Creditos.Single().ValorCredito);
        }

        [Fact]
        public void ConsolidaPartidasMergesLinesOfTheSameSideAndAccountAndListsDebitsFirst()
        {
            // Debits of 10 and 15 on account 1 become 25, account 2 keeps 5, and the credit of 30
            // moves to the end.
            var lancamento = Lancamento(30m, Credito(9, 30m), Debito(1, 10m), Debito(1, 15m), Debito(2, 5m));

            lancamento.ConsolidaPartidas();

            Assert.Equal(new decimal?[] { 25m, 5m, null }, lancamento.Partidas.Select(p => p.ValorDebito));
            Assert.Equal(30m, lancamento.Partidas.Last().ValorCredito);
            // After merging, 25 + 5 of debit equal the 30 of credit and the entry's value, so
            // Valida passes.
            lancamento.Valida();
        }

        [Theory]
        [InlineData(100, 100, 90, 1)]   // debits and credits differ
        [InlineData(100, 100, 100, 0)]  // a line without account
        [InlineData(100, 120, 120, 1)]  // the lines differ from the entry's value
        public void ValidaRejectsAnEntryThatDoesNotBalance(int valor, int debito, int credito, int contaDoCredito)
        {
            // A credit account of 0 stands for a line without an account.
            var lancamento = Lancamento(valor, Debito(1, debito), Credito(contaDoCredito, credito));

            Assert.Throws<Exception>(() => lancamento.Valida());
        }

        [Fact]
        public void TheEventOfAPostingCarriesTheWholeEntryForTheEventsJob()
        {
            var lancamento = Lancamento(50m, Debito(1, 50m), Credito(2, 50m));
            lancamento.Id = 7;
            lancamento.Origem = "MovimentacaoFinanceira";

            // Dados carries the whole entry serialized as JSON, so it can be read back as a
            // LancamentoContabilBO.
            var evento = lancamento.GeraEventoDeContabilizacaoRealizada();
            var lido = JsonConvert.DeserializeObject<LancamentoContabilBO>(evento.Dados);

            Assert.Equal("LancamentoContabilBO", evento.Classe);
            Assert.Equal(7, evento.IdOrigem);
            Assert.Equal(new DateTime(2026, 3, 31), lido.DataReferencia);
            Assert.Equal("MovimentacaoFinanceira", lido.Origem);
            // The accounts hit are listed in line order: debit account 1, then credit account 2.
            Assert.Equal(new[] { 1, 2 }, lido.IdsContasAcionadas);
            Assert.Equal(50m, lido.Creditos.Single().ValorCredito);
        }

        [Fact]
        public void ALineAddedBeforeTheInsertTakesTheIdTheEntryGetsLater()
        {
            var debito = Debito(1, 10m);
            var lancamento = Lancamento(10m, debito, Credito(2, 10m));

            // The Id is set after the lines were added, and it still reaches the debit line.
            lancamento.Id = 42;

            Assert.Equal(42, debito.IdLancamento);
        }
    }
}
