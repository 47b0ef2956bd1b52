/*
 * Checks that the accounting-entry reader finds an entry by origin name and origin id and returns
 * its lines split into debits and credits, joined to their accounts' data. The test writes two
 * accounts and the entry, submits so the entry gets its id, then writes two lines pointing at it;
 * the unit is finalized in finally.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Readers' queries run on rows the tests wrote, in the test database.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersTests
    {
        [Fact]
        public void LancamentoContabilReaderReadsTheEntryOfAnOriginWithItsDebitsAndCredits()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var caixa = new ContaContabilEntity { CodigoReduzido = 9101, Classificacao = "1.1.1", Nome = "CAIXA", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var vendas = new ContaContabilEntity { CodigoReduzido = 9301, Classificacao = "3.1.1", Nome = "VENDAS", Natureza = "CREDORA", Grau = 3, Ativa = true, GrupoDoDRE = "RECEITA BRUTA" };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { caixa, vendas });
                var lancamento = new LancamentoContabilEntity { IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = new DateTime(2024, 3, 1), Historico = "VENDA", Origem = "TesteDoLeitor", IdOrigem = 77, Valor = 150m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                // This submit gives the entry the generated Id that the lines' IdLancamento needs.
                db.SubmitChanges();
                // The credit line is queued before the debit line, yet the CAIXA debit is read
                // back first, so the order comes from the reader and not from insertion order.
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = vendas.Id, Natureza = "CREDITO", Valor = 150m },
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = caixa.Id, Natureza = "DEBITO", Valor = 150m }
                });
                db.SubmitChanges();

                var lido = new LancamentoContabilReader().Consulta("TesteDoLeitor", 77);

                Assert.Equal(lancamento.Id, lido.Id);
                Assert.Equal(2, lido.Partidas.Count);
                Assert.Equal("CAIXA", lido.Partidas.First().NomeDaContaContabil);
                Assert.Equal(150m, lido.Debitos.Single().ValorDebito);
                Assert.Null(lido.Debitos.Single().ValorCredito);
                Assert.Equal(9301, lido.Creditos.Single().CodigoReduzidoDaContaContabil);
                // VENDAS is the only account given a GrupoDoDRE, and its credit line reports
                // ExigeUnidadeDeNegocios as true.
                Assert.True(lido.Creditos.Single().ExigeUnidadeDeNegocios);
                // An origin id with no entry yields null rather than an exception.
                Assert.Null(new LancamentoContabilReader().Consulta("TesteDoLeitor", 78));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
