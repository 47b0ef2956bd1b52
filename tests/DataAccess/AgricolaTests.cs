/*
 * Holds two tests on field-work data; each opens a unit of work on the test database and closes it
 * in finally. The first writes two fields, three crops over two seasons and one input applied at a
 * dose per crop, then reads the table of applied inputs for one season. The second writes two
 * application sheets, each with one application and one stock exit, deletes one sheet through its
 * repository, and checks that only that sheet's rows are gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Field work (application sheets of inputs), run on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class AgricolaTests
    {
        [Fact]
        public void QuadroDeInsumosAplicadosDaADoseDeCadaLavouraEAMediaPonderadaPelaAreaSoDaSafraPedida()
        {
            // InitWithoutSession opens the unit of work on the test database; FinalizeWork in
            // finally closes it even when an assertion fails.
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var talhoes = new[] { new Talhao { Codigo = "Q1", Nome = "QUADRO 1" }, new Talhao { Codigo = "Q2", Nome = "QUADRO 2" } };
                db.GetTable<Talhao>().InsertAllOnSubmit(talhoes);
                var item = new ItemDeEstoqueEntity { Nome = "HERBICIDA DO QUADRO", Ativo = true };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                var ficha = new FichaDeAplicacaoDeInsumosEntity { IdAnoAgricola = 7701, DataDaAplicacao = new DateTime(2024, 10, 1) };
                db.GetTable<FichaDeAplicacaoDeInsumosEntity>().InsertOnSubmit(ficha);
                // Fields, item and sheet are submitted first so that their Ids exist for the crops
                // and the applications.
                db.SubmitChanges();
                // Season "1" has Q1 with an area of 10 and Q2 with an area of 30; the season "2"
                // crop on Q1 is there only to be left out of the table.
                var lavouras = new[]
                {
                    new Lavoura { IdAnoAgricola = 7701, Safra = "1", IdTalhao = talhoes[0].Id, Area = 10m },
                    new Lavoura { IdAnoAgricola = 7701, Safra = "1", IdTalhao = talhoes[1].Id, Area = 30m },
                    new Lavoura { IdAnoAgricola = 7701, Safra = "2", IdTalhao = talhoes[0].Id, Area = 10m }
                };
                db.GetTable<Lavoura>().InsertAllOnSubmit(lavouras);
                db.SubmitChanges();
                // QuantidadeTotal is the dose times the crop's area; for Q1 that is 2 × 10 = 20.
                Func<Lavoura, decimal, AplicacaoDeInsumoEntity> aplicacao = (lavoura, dose) => new AplicacaoDeInsumoEntity
                {
                    IdFicha = ficha.Id, Uid = Guid.NewGuid(), IdItemDeEstoque = item.Id, IdLavoura = lavoura.Id, Dose = dose, Area = lavoura.Area, QuantidadeTotal = dose * lavoura.Area
                };
                // The dose of 9 sits on the season "2" crop, so it would change both the doses and
                // the mean if that crop were counted.
                db.GetTable<AplicacaoDeInsumoEntity>().InsertAllOnSubmit(new[] { aplicacao(lavouras[0], 2m), aplicacao(lavouras[1], 4m), aplicacao(lavouras[2], 9m) });
                db.SubmitChanges();

                // The filter asks for year 7701 and season "1" only.
                var quadro = new QuadroDeInsumosAplicadosReader().Consulta(new FiltroDoQuadroDeInsumosAplicadosDTO { IdAnoAgricola = 7701, Safra = "1" });

                // There is one column per season "1" crop, in field code order.
                Assert.Equal(new[] { "Q1", "Q2" }, quadro.Lavouras.Select(l => l.CodigoDoTalhao));
                var linha = quadro.Itens.Single();
                // The doses follow the same order as the columns.
                Assert.Equal(new[] { 2m, 4m }, linha.Doses);
                // Weighted by area: (2 × 10 + 4 × 30) / (10 + 30) = 140 / 40 = 3.5, where the
                // plain mean would be 3.
                Assert.Equal(3.5m, linha.DoseMediaPonderada);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void ExcluirUmaFichaDeAplicacaoApagaSuasAplicacoesESuasSaidasDeEstoqueENadaDeOutraFicha()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // Both sheets are in year 7702 so the first check can list every sheet of that
                // year.
                var excluida = new FichaDeAplicacaoDeInsumosEntity { IdAnoAgricola = 7702, DataDaAplicacao = new DateTime(2024, 10, 2) };
                var mantida = new FichaDeAplicacaoDeInsumosEntity { IdAnoAgricola = 7702, DataDaAplicacao = new DateTime(2024, 10, 3) };
                db.GetTable<FichaDeAplicacaoDeInsumosEntity>().InsertAllOnSubmit(new[] { excluida, mantida });
                db.SubmitChanges();
                // Each sheet gets one application; item Id 1 and crop Id 1 are shared by both.
                var aplicacoes = new[] { excluida, mantida }.Select(f => new AplicacaoDeInsumoEntity { IdFicha = f.Id, Uid = Guid.NewGuid(), IdItemDeEstoque = 1, IdLavoura = 1 }).ToList();
                db.GetTable<AplicacaoDeInsumoEntity>().InsertAllOnSubmit(aplicacoes);
                db.SubmitChanges();
                // Each stock exit is tied to its application through Origem "AplicacaoDeInsumos"
                // and IdOrigem.
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(aplicacoes.Select(a => new MovimentoDeEstoque
                {
                    IdItem = 1, IdLocal = 1, DataEHora = new DateTime(2024, 10, 2), Natureza = "SAIDA", Quantidade = 1m, Origem = "AplicacaoDeInsumos", IdOrigem = a.Id
                }));
                db.SubmitChanges();

                // Only the Id is set on the DTO handed to Exclui.
                new FichaDeAplicacaoDeInsumosRepository().Exclui(new List<FichaDeAplicacaoDeInsumosDTO> { new FichaDeAplicacaoDeInsumosDTO { Id = excluida.Id } });

                // The Ids of both applications are collected so the checks count this test's rows
                // only.
                var idsAplicacoes = aplicacoes.Select(a => a.Id).ToList();
                // The year keeps the other sheet alone.
                Assert.Equal(new[] { mantida.Id }, db.GetTable<FichaDeAplicacaoDeInsumosEntity>().Where(f => f.IdAnoAgricola == 7702).Select(f => f.Id).ToList());
                // Of the two applications, only the kept sheet's one remains.
                Assert.Equal(new[] { aplicacoes[1].Id }, db.GetTable<AplicacaoDeInsumoEntity>().Where(a => idsAplicacoes.Contains(a.Id)).Select(a => a.Id).ToList());
                // Of the two exits, only the one tied to the kept application remains.
                Assert.Equal(new[] { aplicacoes[1].Id }, db.GetTable<MovimentoDeEstoque>().Where(m => m.Origem == "AplicacaoDeInsumos" && idsAplicacoes.Contains(m.IdOrigem)).Select(m => m.IdOrigem).ToList());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
