/*
 * Checks that the dollar quote job stores a quote only while the foreign-currency parameter is on.
 * The test seeds two accounts, the parameters and a currency in one committed unit of work. It
 * then runs the job in a separate application domain that carries the quotes-file setting, and
 * reads the stored quote back in a fresh unit of work. The job runs twice on the same data: first
 * with the parameter at "0", when nothing should be stored, then at "1".
 */
using System;
using System.IO;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using Domain.Financeiro;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class AtualizadorDoDolarTests
    {
        [Fact]
        public void StoresTheBankQuoteOnlyInDatabasesThatOperateInForeignCurrencies()
        {
            // The central bank's stand-in serves yesterday's quote from a local file.
            var ontem = DateTime.Today.AddDays(-1);
            // The line holds a currency code, the date as yyyy-MM-dd, and the buy and sell values
            // with a dot as decimal separator. The file is rewritten on every run next to the test
            // binaries.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cotacoes-testes.txt"),
                "USD;" + ontem.ToString("yyyy-MM-dd") + ";5.1234;5.1240\n");

            var idDolar = Ambiente.NoBanco(db =>
            {
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9101, Classificacao = "9.1.01", Nome = "DESPESAS DE VARIAÇÃO CAMBIAL A REALIZAR", Natureza = "DEVEDORA", Grau = 3, Ativa = true });
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9102, Classificacao = "9.1.02", Nome = "RECEITAS DE VARIAÇÃO CAMBIAL A REALIZAR", Natureza = "CREDORA", Grau = 3, Ativa = true });
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL", "9101");
                parametros.AtualizaParametro("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL", "9102");
                parametros.AtualizaParametro("OPERA_EM_MOEDAS_ESTRANGEIRAS", "0");
                var dolar = new MoedaBO { Nome = "Dólar", Simbolo = "US$" };
                new Repositorio().Moedas.SalvaMoeda(dolar);
                db.SubmitChanges();
                return dolar.Id;
            });

            // Each tick of the job runs with the setting that names the stand-in's file of quotes.
            Ambiente.ComConfiguracao("BcbCotacoes", "cotacoes-testes.txt", () => new AtualizadorDoDolar().Executa(null));
            // The query uses today's date, yet later returns yesterday's quote, so Null here means
            // that no quote was stored while the parameter was off.
            Assert.Null(Ambiente.NoBanco(db => new ValorDeMoedaReader().ConsultaValor(idDolar, DateTime.Today)));

            Ambiente.NoBanco(db => { new ParametroDeSistemaRepository().AtualizaParametro("OPERA_EM_MOEDAS_ESTRANGEIRAS", "1"); return 0; });
            Ambiente.ComConfiguracao("BcbCotacoes", "cotacoes-testes.txt", () => new AtualizadorDoDolar().Executa(null));
            var cotacao = Ambiente.NoBanco(db => new ValorDeMoedaReader().ConsultaValor(idDolar, DateTime.Today));
            Assert.NotNull(cotacao);
            // The stored date is the quote's own date taken from the file, not the day the job
            // ran.
            Assert.Equal(ontem, cotacao.Data);
            Assert.Equal(5.1234m, cotacao.ValorCompra);
            Assert.Equal(5.1240m, cotacao.ValorVenda);
        }
    }
}
