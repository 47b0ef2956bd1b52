/*
 * One integration test for the crop balance report. It builds a crop year, a crop, a farm, two
 * plots with one 40-area field each, and three entry tickets with clean, dry weights. It then
 * reads BalancoDeLavouraReader.ListaBalancos and checks plot B1's own production, the whole farm's
 * production and the per-area productivity. Rows are saved in stages so each level has the parent
 * ids it refers to.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Farming reports read through the views of DataAccess.DBView, on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class VisoesAgricolasTests
    {
        [Fact]
        public void BalancoDeLavouraDaAProducaoRecebidaDaLavouraEDaFazendaEAProdutividade()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var ano = new AnoAgricolaEntity { AnoInicial = 2061, AnoFinal = 2062, AnoFormatado = "2061/2062", DataInicial = new DateTime(2061, 7, 1), DataFinal = new DateTime(2062, 6, 30) };
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                var cultura = new CulturaEntity { Nome = "SOJA DO BALANÇO 2061" };
                db.GetTable<CulturaEntity>().InsertOnSubmit(cultura);
                var fazenda = new Fazenda { Nome = "FAZENDA DO BALANÇO 2061" };
                db.GetTable<Fazenda>().InsertOnSubmit(fazenda);
                // The year, crop and farm need ids before the plots and fields refer to them.
                db.SubmitChanges();
                var talhoes = new[] { new Talhao { IdFazenda = fazenda.Id, IdAnoAgricola = ano.Id, Codigo = "B1" }, new Talhao { IdFazenda = fazenda.Id, IdAnoAgricola = ano.Id, Codigo = "B2" } };
                db.GetTable<Talhao>().InsertAllOnSubmit(talhoes);
                db.SubmitChanges();
                // One field per plot, each with area 40. That area is the divisor of the
                // productivity checked below.
                var lavouras = talhoes.Select(t => new Lavoura { IdAnoAgricola = ano.Id, Safra = "1", IdFazenda = fazenda.Id, IdTalhao = t.Id, IdCultura = cultura.Id, Area = 40m }).ToList();
                db.GetTable<Lavoura>().InsertAllOnSubmit(lavouras);
                db.SubmitChanges();
                db.GetTable<RomaneioDeEntradaEntity>().InsertAllOnSubmit(new[]
                {
                    new RomaneioDeEntradaEntity { IdLavoura = lavouras[0].Id, DataDaEntrada = new DateTime(2062, 3, 1), HoraDaEntrada = new DateTime(2062, 3, 1), PesoLimpoESeco = 90000 },
                    new RomaneioDeEntradaEntity { IdLavoura = lavouras[0].Id, DataDaEntrada = new DateTime(2062, 3, 1), HoraDaEntrada = new DateTime(2062, 3, 1), PesoLimpoESeco = 30000 },
                    new RomaneioDeEntradaEntity { IdLavoura = lavouras[1].Id, DataDaEntrada = new DateTime(2062, 3, 1), HoraDaEntrada = new DateTime(2062, 3, 1), PesoLimpoESeco = 60000 }
                });
                db.SubmitChanges();

                // The year label and plot code single out this test's row among the balances
                // already in the shared database.
                var balanco = new BalancoDeLavouraReader().ListaBalancos().Single(b => b.AnoAgricola == "2061/2062" && b.CodigoDoTalhao == "B1");

                // Field B1 has two tickets: 90000 + 30000 = 120000.
                Assert.Equal(120000, balanco.ProducaoDaLavoura);
                // The farm total adds B2's 60000 to B1's 120000.
                Assert.Equal(180000, balanco.ProducaoDaFazenda);
                // 120000 from B1 divided by its area of 40 gives 3000.
                Assert.Equal(3000m, balanco.Produtividade);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
