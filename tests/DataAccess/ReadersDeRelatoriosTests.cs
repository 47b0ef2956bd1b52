/*
 * Four tests of the readers behind reports and timed jobs. Each writes its rows directly through
 * the context in dependency order, submitting between stages so that generated Ids can be
 * referenced, and closes the unit in finally. They cover the feed-dosage report for one day, the
 * currency quote in force versus the quote of an exact day (plus the latest quote shown with the
 * currency), the costs to activate per account for one crop in a period, and the stock movements
 * of one source document with their batch.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Readers that the services and timed jobs run, over rows the tests wrote in the test
    /// database.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersDeRelatoriosTests
    {
        [Fact]
        public void TheDosageReportListsTheDaysBatchesWithFeedFarmAndPrescription()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // The feed item and the farm come first, because every row below refers to them.
                var racao = new ItemDeEstoqueEntity { Nome = "RAÇÃO TESTE DOSAGEM", Ativo = true, Codigo = "RTD" };
                var granja = new Granja { Nome = "GRANJA TESTE DOSAGEM", Situacao = "Ativa" };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(racao);
                db.GetTable<Granja>().InsertOnSubmit(granja);
                db.SubmitChanges();

                var itemDoPlano = new ItemDePlanoDiarioDeProducaoDeRacoesEntity { IdItemDeEstoque = racao.Id, Sequencia = 1 };
                var pedido = new PedidoDeRacao { DataDeEmissao = new DateTime(2024, 6, 1), IdGranja = granja.Id };
                db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>().InsertOnSubmit(itemDoPlano);
                db.GetTable<PedidoDeRacao>().InsertOnSubmit(pedido);
                db.SubmitChanges();

                var itemDoPedido = new ItemDePedidoDeRacao { IdPedidoDeRacao = pedido.Id, IdItemDeEstoque = racao.Id, Numero = 1, Quantidade = 2000 };
                // Batch 7 is produced at 9:30 on 3 June, 990 of 1000 planned. Batch 8 falls on 4
                // June.
                var doDia = new BateladaDeRacaoEntity { NumeroDaBatelada = 7, DataDeProducao = new DateTime(2024, 6, 3, 9, 30, 0), IdItemDePlanoDeProducao = itemDoPlano.Id, QuantidadeAProduzir = 1000m, QuantidadeProduzida = 990m };
                var doDiaSeguinte = new BateladaDeRacaoEntity { NumeroDaBatelada = 8, DataDeProducao = new DateTime(2024, 6, 4), IdItemDePlanoDeProducao = itemDoPlano.Id, QuantidadeAProduzir = 1000m, QuantidadeProduzida = 1000m };
                var prescricao = new PrescricaoDeMedicamentosParaRacaoEntity { DataDeEmissao = new DateTime(2024, 6, 2), IdRacao = racao.Id, IdGranja = granja.Id, QuantidadeDeRacao = 5000m, DiasDeValidade = 10 };
                db.GetTable<ItemDePedidoDeRacao>().InsertOnSubmit(itemDoPedido);
                db.GetTable<BateladaDeRacaoEntity>().InsertAllOnSubmit(new[] { doDia, doDiaSeguinte });
                db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>().InsertOnSubmit(prescricao);
                db.SubmitChanges();

                // Only batch 7 gets a destination and a dosage; batch 8 has neither.
                db.GetTable<DestinoDeBateladaDeRacaoEntity>().InsertOnSubmit(new DestinoDeBateladaDeRacaoEntity { IdBatelada = doDia.Id, IdItemDePedido = itemDoPedido.Id, Quantidade = 990m });
                var dosagem = new DosagemDeMedicamentosParaRacaoEntity { IdBatelada = doDia.Id, IdRacao = racao.Id, IdGranja = granja.Id, IdPrescricao = prescricao.Id, QuantidadeDeRacaoDaBatelada = 990m };
                db.GetTable<DosagemDeMedicamentosParaRacaoEntity>().InsertOnSubmit(dosagem);
                db.SubmitChanges();

                // Asked for 3 June at midnight, the report still finds the batch produced at 9:30,
                // and batch 8 of 4 June is left out.
                var relatorio = new DosagensDeMedicamentosParaRacoesReader().ListaDosagens(new DateTime(2024, 6, 3));

                var batelada = relatorio.Bateladas.Single();
                Assert.Equal(7, batelada.Numero);
                // The quantity is the 990 produced, not the 1000 planned.
                Assert.Equal(990m, batelada.QuantidadeDeRacao);
                Assert.Equal("RAÇÃO TESTE DOSAGEM", batelada.Racao.Nome);
                Assert.Equal("GRANJA TESTE DOSAGEM", batelada.Granja.Nome);
                Assert.Equal(dosagem.Id, batelada.DosagemDeMedicamentos.Id);
                // The prescription is reached through the batch's dosage.
                Assert.Equal(prescricao.Id, batelada.DosagemDeMedicamentos.Prescricao.Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheQuoteInForceIsTheLatestUpToTheDateWhileTheExactDayNeedsItsOwnQuote()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var moeda = new MoedaEntity { Nome = "DÓLAR TESTE", Simbolo = "US$" };
                db.GetTable<MoedaEntity>().InsertOnSubmit(moeda);
                db.SubmitChanges();
                // Quotes exist on 1, 5 and 20 July.
                db.GetTable<ValorDeMoedaEntity>().InsertAllOnSubmit(new[]
                {
                    new ValorDeMoedaEntity { IdMoeda = moeda.Id, Data = new DateTime(2024, 7, 1), ValorCompra = 5.10m, ValorVenda = 5.11m },
                    new ValorDeMoedaEntity { IdMoeda = moeda.Id, Data = new DateTime(2024, 7, 5), ValorCompra = 5.20m, ValorVenda = 5.21m },
                    new ValorDeMoedaEntity { IdMoeda = moeda.Id, Data = new DateTime(2024, 7, 20), ValorCompra = 5.40m, ValorVenda = 5.41m }
                });
                db.SubmitChanges();

                var reader = new ValorDeMoedaReader();

                // On 10 July, the quote in force is the latest on or before that date: 5 July.
                Assert.Equal(new DateTime(2024, 7, 5), reader.ConsultaValor(moeda.Id, new DateTime(2024, 7, 10)).Data);
                // A date before the first quote has no quote in force.
                Assert.Null(reader.ConsultaValor(moeda.Id, new DateTime(2024, 6, 30)));
                // The exact-day lookup finds nothing on 10 July, even though the 5 July quote is
                // in force.
                Assert.Null(reader.ConsultaValorDataExata(moeda.Id, new DateTime(2024, 7, 10)));
                // 15:00 on 5 July still matches the 5 July quote, so the exact lookup compares
                // days, not times.
                Assert.Equal(5.20m, reader.ConsultaValorDataExata(moeda.Id, new DateTime(2024, 7, 5, 15, 0, 0)).ValorCompra);
                var listada = new MoedaReader().ConsultaMoeda(moeda.Id);
                // The currency shows its latest quote, 20 July, whatever date is asked elsewhere.
                Assert.Equal(new DateTime(2024, 7, 20), listada.DataDaUltimaCotacao);
                Assert.Equal(5.40m, listada.ValorDaUltimaCotacaoCompra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void CostsToActivateAreTheRealisedCostsOfTheCropsFieldsInThePeriodPerAccount()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // Only custo has a GrupoDoDRE, set to CUSTOS. Caixa is the other side of each
                // entry.
                var custo = new ContaContabilEntity { CodigoReduzido = 9501, Classificacao = "4.1.1", Nome = "SEMENTES", Natureza = "DEVEDORA", Grau = 3, Ativa = true, GrupoDoDRE = "CUSTOS" };
                var caixa = new ContaContabilEntity { CodigoReduzido = 9502, Classificacao = "1.1.2", Nome = "BANCO", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { custo, caixa });
                // Two fields of company 3 in year 31: culture 41 on cost center 510 and culture 42
                // on cost center 520.
                db.GetTable<Lavoura>().InsertAllOnSubmit(new[]
                {
                    new Lavoura { IdAnoAgricola = 31, IdCultura = 41, IdCentroDeCusto = 510, IdEmpresa = 3, Safra = "VERÃO" },
                    new Lavoura { IdAnoAgricola = 31, IdCultura = 42, IdCentroDeCusto = 520, IdEmpresa = 3, Safra = "VERÃO" }
                });
                db.SubmitChanges();

                // Writes an entry with a debit leg on custo carrying the cost center and a credit
                // leg on caixa without one. The forecast flag is set on the entry and on both
                // legs.
                Func<DateTime, bool, int, decimal, LancamentoContabilEntity> lanca = (data, previsao, idCentro, valor) =>
                {
                    var lancamento = new LancamentoContabilEntity { IdEmpresa = 3, IdAnoAgricola = 31, DataReferencia = data, Historico = "CUSTO", Origem = "TesteDoCusto", IdOrigem = 1, Valor = valor, IsPrevisao = previsao };
                    db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                    db.SubmitChanges();
                    db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                    {
                        new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = custo.Id, Natureza = "DEBITO", Valor = valor, IdCentroDeCusto = idCentro, IsPrevisao = previsao },
                        new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = caixa.Id, Natureza = "CREDITO", Valor = valor, IsPrevisao = previsao }
                    });
                    db.SubmitChanges();
                    return lancamento;
                };
                // Only the first two count: 300 + 200 realised in February on 510. The 999 is a
                // forecast, the 777 is on culture 42's center 520, and the 888 falls in April.
                lanca(new DateTime(2024, 2, 10), false, 510, 300m);
                lanca(new DateTime(2024, 2, 20), false, 510, 200m);
                lanca(new DateTime(2024, 2, 21), true, 510, 999m);
                lanca(new DateTime(2024, 2, 22), false, 520, 777m);
                lanca(new DateTime(2024, 4, 1), false, 510, 888m);

                // Both ends of February are included.
                var periodo = new BasicPeriodoDTO { DataInicial = new DateTime(2024, 2, 1), DataFinal = new DateTime(2024, 2, 29), ConsiderarDataInicial = true, ConsiderarDataFinal = true };
                // Company 3, year 31, culture 41.
                var custos = new CustoAAtivarReader().ListaCustosAAtivar(3, 31, 41, periodo);

                var unico = custos.Single();
                Assert.Equal(custo.Id, unico.IdContaContabil);
                // One row for custo totalling 500. Caixa's credit legs give no row.
                Assert.Equal(500m, unico.Valor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void TheMovementsOfADocumentAreListedWithTheirBatch()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // Batch L-77 of item 1.
                var lote = new LoteDeEstoqueEntity { IdItemDeEstoque = 1, Numero = "L-77", DataDeValidade = new DateTime(2025, 1, 31) };
                db.GetTable<LoteDeEstoqueEntity>().InsertOnSubmit(lote);
                db.SubmitChanges();
                // Two movements of transfer 901 (an exit from local 1 with the batch, and an entry
                // into local 2 without one) and one movement of transfer 902.
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[]
                {
                    new MovimentoDeEstoque { IdItem = 1, IdLocal = 1, IdLote = lote.Id, DataEHora = new DateTime(2024, 8, 1), Natureza = "SAIDA", Quantidade = 10m, Origem = "Transferência", IdOrigem = 901 },
                    new MovimentoDeEstoque { IdItem = 1, IdLocal = 2, DataEHora = new DateTime(2024, 8, 1), Natureza = "ENTRADA", Quantidade = 10m, Origem = "Transferência", IdOrigem = 901 },
                    new MovimentoDeEstoque { IdItem = 1, IdLocal = 1, DataEHora = new DateTime(2024, 8, 2), Natureza = "SAIDA", Quantidade = 3m, Origem = "Transferência", IdOrigem = 902 }
                });
                db.SubmitChanges();

                var movimentos = new MovimentoDeEstoqueReader().Lista("Transferência", 901);

                // The movement of 902 is left out.
                Assert.Equal(2, movimentos.Count);
                Assert.Equal("L-77", movimentos[0].Lote.Numero);
                // The batched exit comes first and the entry second. Lote is null where IdLote was
                // not set.
                Assert.Null(movimentos[1].Lote);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
