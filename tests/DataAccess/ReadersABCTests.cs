/*
 * Checks ContaContabilReader.ListaContasFrequentes, which, given a side and an origin, lists the
 * accounts used on that side in entries of that origin, ordered by how often they were used. Three
 * entries of origin TesteFrequentes are written. Pouco is debited once, muito twice, and credito
 * is credited once.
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
    /// Rules of the readers whose names start with A, B or C, on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersABCTests
    {
        [Fact]
        public void ContaContabilReaderListsTheAccountsOfTheSideAndOriginMostUsedFirst()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var pouco = new ContaContabilEntity { CodigoReduzido = 9711, Classificacao = "4.9.1", Nome = "POUCO USADA", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var muito = new ContaContabilEntity { CodigoReduzido = 9712, Classificacao = "4.9.2", Nome = "MUITO USADA", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var credito = new ContaContabilEntity { CodigoReduzido = 9713, Classificacao = "2.9.1", Nome = "SO CREDITO", Natureza = "CREDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { pouco, muito, credito });
                // Three entries dated 1 to 3 May 2024, with IdOrigem 1 to 3.
                var lancamentos = Enumerable.Range(1, 3).Select(i => new LancamentoContabilEntity
                {
                    IdEmpresa = 1, IdAnoAgricola = 1, DataReferencia = new DateTime(2024, 5, i), Historico = "FREQUENTES", Origem = "TesteFrequentes", IdOrigem = i, Valor = 10m
                }).ToList();
                db.GetTable<LancamentoContabilEntity>().InsertAllOnSubmit(lancamentos);
                // Submitted so that the entries' Ids exist for the legs below.
                db.SubmitChanges();
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabilEntity { IdLancamento = lancamentos[0].Id, IdContaContabil = pouco.Id, Natureza = "DEBITO", Valor = 10m },
                    new PartidaContabilEntity { IdLancamento = lancamentos[1].Id, IdContaContabil = muito.Id, Natureza = "DEBITO", Valor = 10m },
                    new PartidaContabilEntity { IdLancamento = lancamentos[2].Id, IdContaContabil = muito.Id, Natureza = "DEBITO", Valor = 10m },
                    new PartidaContabilEntity { IdLancamento = lancamentos[2].Id, IdContaContabil = credito.Id, Natureza = "CREDITO", Valor = 20m }
                });
                db.SubmitChanges();

                var contas = new ContaContabilReader().ListaContasFrequentes("DEBITO", "TesteFrequentes");

                // Muito, with 2 debits, comes before pouco, with 1. Credito is left out because
                // its only leg is a credit.
                Assert.Equal(new[] { "MUITO USADA", "POUCO USADA" }, contas.Select(c => c.Nome).ToArray());
                // The same side with another origin gives an empty list, so the origin filters the
                // accounts.
                Assert.Empty(new ContaContabilReader().ListaContasFrequentes("DEBITO", "OutraOrigem"));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
