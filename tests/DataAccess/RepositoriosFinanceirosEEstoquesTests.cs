/*
 * Exercises the payables, payments and stock-balance repositories against the test database. The
 * first test saves a payable and records a payment against it, then reads the payable back with
 * the payment's fine and discount folded into its value, and deletes it by origin. The second
 * writes stock movements directly, checks balances by date, then validates new exits that are
 * queued in a repository but not yet submitted. Each test runs in one working unit that is
 * finalized in finally.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Repository;
using Domain.entity;
using Domain.Estoques;
using Domain.Financeiro;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The payables, payments and stock-balance repositories over rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class RepositoriosFinanceirosEEstoquesTests
    {
        [Fact]
        public void APayableReadsItsChargesFromItsPaymentsAndIsDeletedWithItsOrigin()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var conta = new ContaAPagarBO { Tipo = "Titulo", DataVencimento = new DateTime(2024, 8, 10), DataFluxoDeCaixa = new DateTime(2024, 8, 10), ValorPrincipal = 1000m, IdEmpresa = 1, IdFornecedor = 7, IdAnoAgricola = 1, IdMoeda = 1, Origem = "TesteDeContaAPagar", IdOrigem = 41, NumeroDocumento = "NF 41" };
                repositorio.ContasAPagar.Salva(conta);
                // The submit assigns the Id that the payment's IdContaAPagar refers to.
                repositorio.SubmitChanges();
                Assert.True(conta.Id > 0);

                // A principal of 400 plus a fine of 20, less a discount of 5, gives the 415 paid.
                repositorio.PagamentosDeTitulos.SalvaPagamento(new PagamentoDeTituloBO { IdContaAPagar = conta.Id, DataPagamento = new DateTime(2024, 8, 12), ValorPrincipal = 400m, ValorDaMulta = 20m, ValorDosDescontos = 5m, ValorPago = 415m });
                repositorio.SubmitChanges();

                var lida = new Repositorio().ContasAPagar.Consulta("TesteDeContaAPagar", 41);
                Assert.Equal(20m, lida.ValorDaMulta);
                Assert.Equal(5m, lida.ValorDosDescontos);
                // The principal of 1000 plus the payment's fine of 20, less its discount of 5,
                // gives the 1015 read back as the payable's value.
                Assert.Equal(1015m, lida.Valor);
                // The payment listed for the payable carries the payable's document number.
                Assert.Equal("NF 41", new Repositorio().PagamentosDeTitulos.ListaPagamentosDoTitulo(conta.Id).Single().NumeroDocumento);

                // Deletes by origin name and origin id; the lookup by Id that follows then returns
                // null instead of throwing.
                new ContaAPagarRepository().ExcluiContasAPagar("TesteDeContaAPagar", 41);
                Assert.Null(new Repositorio().ContasAPagar.Consulta(conta.Id));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheStockBalanceSumsEntriesLessExitsUpToTheDateAndRefusesAnExitBeyondIt()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // Up to 5 March there is an entry of 100 worth 500 and an exit of 30 worth 150,
                // which leaves 70 worth 350 at an average cost of 5. The entry on 9 March brings
                // the current quantity to 80.
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[]
                {
                    new MovimentoDeEstoque { IdLocal = 901, IdItem = 902, Natureza = "ENTRADA", DataReferencia = new DateTime(2024, 3, 1), DataEHora = new DateTime(2024, 3, 1), Quantidade = 100m, Valor = 500m, Origem = "TesteDeSaldo" },
                    new MovimentoDeEstoque { IdLocal = 901, IdItem = 902, Natureza = "SAIDA", DataReferencia = new DateTime(2024, 3, 5, 14, 0, 0), DataEHora = new DateTime(2024, 3, 5), Quantidade = 30m, Valor = 150m, Origem = "TesteDeSaldo" },
                    new MovimentoDeEstoque { IdLocal = 901, IdItem = 902, Natureza = "ENTRADA", DataReferencia = new DateTime(2024, 3, 9), DataEHora = new DateTime(2024, 3, 9), Quantidade = 10m, Valor = 70m, Origem = "TesteDeSaldo" }
                });
                db.SubmitChanges();
                var saldos = new Repositorio().SaldosDeEstoque;

                // The exit at 14:00 on 5 March counts in the balance for 5 March, so the date
                // bound takes in the whole day rather than stopping at midnight.
                var noDia5 = saldos.ConsultaSaldo(901, 902, null, new DateTime(2024, 3, 5));
                var atual = saldos.ConsultaSaldoAtual(901, 902);

                Assert.Equal(70m, noDia5.Quantidade);
                Assert.Equal(350m, noDia5.Valor);
                Assert.Equal(5m, noDia5.CustoMedio);
                Assert.Equal(80m, atual.Quantidade);
                // Exits queued for the submit count; one that its own day covers is still refused when it leaves a later day below zero.
                var movimentos = new Repositorio().MovimentosDeEstoque;
                // An exit of 70 on 6 March uses exactly the 70 on hand that day, since the entry
                // on 9 March comes later, so validation passes.
                var saida = new MovimentoDeEstoqueBO { IdLocal = 901, IdItem = 902, Natureza = "SAIDA", DataReferencia = new DateTime(2024, 3, 6), DataEHora = new DateTime(2024, 3, 6), Quantidade = 70m };
                movimentos.SalvaMovimento(saida);
                saldos.Valida(saida);
                // On 2 March, 100 less 5 leaves 95, so this exit fits its own day. By 6 March,
                // however, 100 less 5, 30 and the queued 70 gives -5, so validation throws.
                var anterior = new MovimentoDeEstoqueBO { IdLocal = 901, IdItem = 902, Natureza = "SAIDA", DataReferencia = new DateTime(2024, 3, 2), DataEHora = new DateTime(2024, 3, 2), Quantidade = 5m };
                movimentos.SalvaMovimento(anterior);
                Assert.Throws<Exception>(() => saldos.Valida(anterior));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
