/*
 * Integration tests for stock. One walks a material requisition through its state changes with
 * RequisicaoDeMaterialRepository and reads each result back with RequisicaoDeMaterialReader. The
 * other checks RelatorioDeEstoqueReader's quantity, value and average cost per item as of a date.
 * Both run in a session-less unit of work closed in finally, and stock movements are written
 * straight into the MovimentoDeEstoque table.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using Domain.Estoques;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Stock and feed mill: a material requisition's life and the stock report, over rows the
    /// tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class EstoquesERacoesTests
    {
        [Fact]
        public void AMaterialRequisitionIsApprovedClosedReopenedAndDeletedWithItsWithdrawals()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var requisicao = new RequisicaoDeMaterialBO { IdLocalDeArmazenagem = 931, IdAnoAgricola = 1, DataDeEmissao = new DateTime(2024, 5, 2), Situacao = "Aguardando aprovação", NomeRequisitante = "TESTE" };
                new Repositorio().RequisicoesDeMateriais.SalvaRequisicao(requisicao);
                WorkingUnit.GetDb().SubmitChanges();
                var id = requisicao.Id;
                // The withdrawal is tied to the requisition through Origem 'RequisicaoDeMateriais'
                // and IdOrigem. The requisition reader should list it, and the movement reader
                // finds it by the same pair.
                var retirada = new MovimentoDeEstoque { IdLocal = 931, IdItem = 932, Natureza = "SAIDA", DataReferencia = new DateTime(2024, 5, 3), DataEHora = new DateTime(2024, 5, 3), Quantidade = 4m, Origem = "RequisicaoDeMateriais", IdOrigem = id };
                WorkingUnit.GetDb().GetTable<MovimentoDeEstoque>().InsertOnSubmit(retirada);
                WorkingUnit.GetDb().SubmitChanges();
                var repositorio = new RequisicaoDeMaterialRepository();

                // Closing and reopening a requisition that was never approved must bring back
                // 'Aguardando aprovação'. After approval, the same two steps must bring back
                // 'Aprovada' with its approver 77.
                repositorio.EncerraRequisicao(id);
                repositorio.ReabreRequisicao(id);
                Assert.Equal("Aguardando aprovação", new RequisicaoDeMaterialReader().ConsultaRequisicao(id).Situacao);
                repositorio.AprovaRequisicao(id, 77);
                repositorio.EncerraRequisicao(id);
                repositorio.ReabreRequisicao(id);
                var lida = new RequisicaoDeMaterialReader().ConsultaRequisicao(id);
                Assert.Equal("Aprovada", lida.Situacao);
                Assert.Equal(77, lida.IdAprovador);
                Assert.Equal(retirada.Id, lida.Movimentos.Single().Id);

                // The withdrawal is removed before the requisition. Afterwards neither the
                // requisition nor any movement with its origin can be read.
                repositorio.ExcluiMovimentos(new[] { retirada.Id });
                repositorio.ExcluiRequisicao(id);
                Assert.Null(new RequisicaoDeMaterialReader().ConsultaRequisicao(id));
                Assert.Empty(new MovimentoDeEstoqueReader().Lista("RequisicaoDeMateriais", id));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The test runs twice. Without items lacking a balance the report has one line; with them
        /// it also lists SEM SALDO, which has no movements.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public void TheStockReportSumsEachItemOfTheGroupUpToTheDateAndListsItemsWithoutBalanceOnlyWhenAsked(bool isListarItensSemSaldo, int linhas)
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // The flag is part of the group name, so each case writes its own group.
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO DO RELATORIO " + isListarItensSemSaldo, Ativo = true };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var comSaldo = new ItemDeEstoqueEntity { Nome = "COM SALDO", Ativo = true, IdGrupo = grupo.Id };
                var semSaldo = new ItemDeEstoqueEntity { Nome = "SEM SALDO", Ativo = true, IdGrupo = grupo.Id };
                db.GetTable<ItemDeEstoqueEntity>().InsertAllOnSubmit(new[] { comSaldo, semSaldo });
                db.SubmitChanges();
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[]
                {
                    new MovimentoDeEstoque { IdLocal = 941, IdItem = comSaldo.Id, Natureza = "ENTRADA", DataReferencia = new DateTime(2024, 6, 1), DataEHora = new DateTime(2024, 6, 1), Quantidade = 50m, Valor = 100m, Origem = "TesteDeRelatorio" },
                    new MovimentoDeEstoque { IdLocal = 941, IdItem = comSaldo.Id, Natureza = "SAIDA", DataReferencia = new DateTime(2024, 6, 4, 15, 0, 0), DataEHora = new DateTime(2024, 6, 4), Quantidade = 20m, Valor = 40m, Origem = "TesteDeRelatorio" },
                    new MovimentoDeEstoque { IdLocal = 941, IdItem = comSaldo.Id, Natureza = "ENTRADA", DataReferencia = new DateTime(2024, 6, 5), DataEHora = new DateTime(2024, 6, 5), Quantidade = 5m, Valor = 10m, Origem = "TesteDeRelatorio" }
                });
                db.SubmitChanges();

                var relatorio = new RelatorioDeEstoqueReader().Consulta(new FiltroDoRelatorioDeEstoqueDTO
                {
                    DataReferencia = new DateTime(2024, 6, 4),
                    IdsLocaisDeArmazenagem = new System.Collections.Generic.List<int> { 941 },
                    IdsGruposDeEstoque = new System.Collections.Generic.List<int> { grupo.Id },
                    IsListarItensSemSaldo = isListarItensSemSaldo
                });

                Assert.Equal(linhas, relatorio.Detalhes.Count);
                var detalhe = relatorio.Detalhes.Single(d => d.IdItemDeEstoque == comSaldo.Id);
                // Worked case: quantity is 50 − 20 = 30 and value is 100 − 40 = 60, with the 5
                // units entering on 5 June left out. Average cost is 60 / 30 = 2.
                Assert.Equal(30m, detalhe.Quantidade);
                Assert.Equal(60m, detalhe.Valor);
                Assert.Equal(2m, detalhe.CustoMedio);
                // The report carries back the single storage location given in the filter.
                Assert.Equal(941, relatorio.IdLocalDeArmazenagem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
