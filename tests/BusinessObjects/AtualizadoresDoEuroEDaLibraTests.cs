/*
 * Runs the euro job and the pound job, one per theory case, against a single file that holds both
 * currencies' quotes, and checks that each job stores its own currency's values. Setup has to
 * tolerate running twice on the same database: the accounts are inserted only when absent, while
 * the parameters are overwritten and a new currency is saved each time. The job runs in its own
 * application domain, and the result is read back in a new unit of work.
 */
using System;
using System.IO;
using System.Linq;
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
    public class AtualizadoresDoEuroEDaLibraTests
    {
        [Theory]
        [InlineData("Euro", 6.0123, 6.0130)]
        [InlineData("Libras", 6.9876, 6.9880)]
        public void EachTickStoresTheBankQuoteOfItsCurrency(string nomeDaMoeda, double compra, double venda)
        {
            // The central bank's stand-in serves yesterday's quotes from a local file.
            var ontem = DateTime.Today.AddDays(-1);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cotacoes-euro-libra.txt"),
                "EUR;" + ontem.ToString("yyyy-MM-dd") + ";6.0123;6.0130\nGBP;" + ontem.ToString("yyyy-MM-dd") + ";6.9876;6.9880\n");

            var idMoeda = Ambiente.NoBanco(db =>
            {
                // Both cases share the database, so the second case finds the first case's
                // accounts and skips the insert. Only 9111 is looked up, on the assumption that
                // 9112 was inserted along with it.
                if (!db.GetTable<ContaContabilEntity>().Any(c => c.CodigoReduzido == 9111))
                {
                    db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9111, Classificacao = "9.1.11", Nome = "DESPESAS CAMBIAIS A REALIZAR", Natureza = "DEVEDORA", Grau = 3, Ativa = true });
                    db.GetTable<ContaContabilEntity>().InsertOnSubmit(new ContaContabilEntity { CodigoReduzido = 9112, Classificacao = "9.1.12", Nome = "RECEITAS CAMBIAIS A REALIZAR", Natureza = "CREDORA", Grau = 3, Ativa = true });
                }
                var parametros = new ParametroDeSistemaRepository();
                parametros.AtualizaParametro("CONTA_CONTABIL_DESPESAS_A_REALIZAR_VARIACAO_CAMBIAL", "9111");
                parametros.AtualizaParametro("CONTA_CONTABIL_RECEITAS_A_REALIZAR_VARIACAO_CAMBIAL", "9112");
                parametros.AtualizaParametro("OPERA_EM_MOEDAS_ESTRANGEIRAS", "1");
                // The symbol is the name's first letter: E for the euro case and L for the pound
                // case.
                var moeda = new MoedaBO { Nome = nomeDaMoeda, Simbolo = nomeDaMoeda.Substring(0, 1) };
                new Repositorio().Moedas.SalvaMoeda(moeda);
                db.SubmitChanges();
                return moeda.Id;
            });

            // One branch is cast so that both branches of the conditional share the delegate type
            // that ComConfiguracao expects.
            Ambiente.ComConfiguracao("BcbCotacoes", "cotacoes-euro-libra.txt", nomeDaMoeda == "Euro" ? (CrossAppDomainDelegate)executaEuro : executaLibra);

            var cotacao = Ambiente.NoBanco(db => new ValorDeMoedaReader().ConsultaValor(idMoeda, DateTime.Today));
            Assert.NotNull(cotacao);
            Assert.Equal(ontem, cotacao.Data);
            // The theory data arrive as double and are converted to decimal; for example, 6.0123
            // becomes 6.0123m, which is what the reader must return.
            Assert.Equal((decimal)compra, cotacao.ValorCompra);
            Assert.Equal((decimal)venda, cotacao.ValorVenda);
        }

        static void executaEuro() { new AtualizadorDoEuro().Executa(null); }

        static void executaLibra() { new AtualizadorDaLibra().Executa(null); }
    }
}
