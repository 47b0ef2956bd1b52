/*
 * Tests that the data-access readers and repositories, called through
 * ContabilidadeGerencialAPIService, ComprasAPIService and RacoesAPIService, return and store what
 * callers expect. Request bodies go in as JSON streams from the json helper. Each test then checks
 * the response's IsSucesso, and either deserializes its Dados or reads rows back through
 * Ambiente.NoBanco. Seeded rows use their own ids, names and far-off years, so one test's data
 * stays out of another's results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Cache;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The readers and repositories of the data-access part, through the services that
    /// call them: a statement with projected stock, a search that finds nothing, the tree of
    /// quotation maps, a new sensitivity grade's rows and the formula in force.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersERepositoriosPelosServicosTests
    {
        /// <summary>
        /// Serializes with Newtonsoft's defaults and wraps the UTF-8 bytes in a MemoryStream
        /// positioned at its start, ready for a service to read as a request body.
        /// </summary>
        private static Stream json(object valor)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(valor)));
        }

        /// <summary> The projected stock's revenue and discounts count in their sections' totals. </summary>
        [Fact]
        public void OResultadoAnualComProjecaoDosEstoquesSomaAReceitaEstimada()
        {
            // The user comes from the test session, so the storage permission below is granted to
            // the same user the service call runs as.
            var idUsuario = global::DataAccess.Context.SessionController.GetSession(SessaoDeTestes.Id).Usuario.Id;
            var d = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA PROJECAO 22" };
                var unidade = new UnidadeDeNegocioEntity { Nome = "UNIDADE PROJECAO 22" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                // Submitting here gives the company and the unit ids before the silo refers to
                // them.
                db.SubmitChanges();
                var local = new LocalDeArmazenagemEntity { IdEmpresa = empresa.Id, Nome = "SILO 22", IdUnidadeDeNegocio = unidade.Id };
                var item = new ItemDeEstoqueEntity { Nome = "SOJA 22", Ativo = true, IdUnidade = 1 };
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // Grants the session's user access to the new silo.
                db.GetTable<PermissaoDeAcessoALocalDeArmazenagemEntity>().InsertOnSubmit(new PermissaoDeAcessoALocalDeArmazenagemEntity { IdUsuario = idUsuario, IdLocalDeArmazenagem = local.Id });
                // An entry of 6000 at a value of 9000 on 1 March 2026, inside the report's period.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdItem = item.Id, IdLocal = local.Id, Natureza = "ENTRADA", Quantidade = 6000m, Valor = 9000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                // Scenario 92201 prices the item at 120 gross, 6 of discounts and 114 net. The
                // filter below asks for the same scenario.
                db.GetTable<ItemDeCenarioDePrecosAgricolas>().InsertOnSubmit(new ItemDeCenarioDePrecosAgricolas { IdCenario = 92201, IdItemDeEstoque = item.Id, PrecoBruto = 120m, Descontos = 6m, PrecoLiquido = 114m });
                return new { IdEmpresa = empresa.Id, IdUnidade = unidade.Id };
            });

            // IncluirProjecaoDeResultadosAgricolas turns on the projected stock whose totals are
            // checked.
            var dre = new global::VeldeVik.services.ContabilidadeGerencialAPIService().GeraDemonstrativoDeResultadoAnual(SessaoDeTestes.Id, json(new FiltroDoDemonstrativoDeResultadoAnualDTO
            {
                IdsEmpresas = new List<int> { d.IdEmpresa }, IdsUnidadesDeNegocio = new List<int> { d.IdUnidade }, IdMoeda = 1, IdCenario = 92201,
                IncluirProjecaoDeResultadosAgricolas = true, CriterioDeApuracao = "Custos dos Produtos Vendidos",
                DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2026, 12, 31), Grau = "Analítico", Ordem = "Classificação"
            }));

            Assert.True(dre.IsSucesso, dre.Mensagem);
            var detalhes = JsonConvert.DeserializeObject<DemonstrativoDeResultadoAnualDTO>(dre.Dados).Detalhes;
            // 12000 is 100 times the gross price of 120.
            Assert.Equal(12000m, detalhes.Single(l => l.NomeDaConta == "RECEITA BRUTA").ValorTotal);
            // 11400 is 100 times the net price of 114. Both totals therefore rest on the same
            // projected quantity, with the discounts taken off the net.
            Assert.Equal(11400m, detalhes.Single(l => l.NomeDaConta == "RECEITA LÍQUIDA").ValorTotal);
        }

        /// <summary> No requisition in the period: an empty list, not an error. </summary>
        [Fact]
        public void UmaBuscaDeRequisicoesDeComprasSemResultadoDevolveUmaListaVazia()
        {
            // The period lies in 2091, so no requisition matches.
            var resposta = new global::VeldeVik.services.ComprasAPIService().ListaRequisicoesDeCompras(SessaoDeTestes.Id, json(new FiltroDeRequisicoesDeComprasDTO
            {
                IsFiltrarPeriodoDeEmissao = true,
                PeriodoDeEmissao = new BasicPeriodoDTO { DataInicial = new DateTime(2091, 1, 1), DataFinal = new DateTime(2091, 1, 31), ConsiderarDataInicial = true, ConsiderarDataFinal = true }
            }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Assert.Empty fails on null as well, so Itens must be an empty list.
            Assert.Empty(JsonConvert.DeserializeObject<RequisicoesDeComprasDTO>(resposta.Dados).Itens);
        }

        /// <summary> Maps created out of date order still give one node per year and month, in order. </summary>
        [Fact]
        public void AArvoreDeMapasDeCotacoesTemUmNoPorAnoEMesEmOrdem()
        {
            // Four maps with fixed ids, inserted out of date order. The 0 the lambda returns is
            // not used.
            Ambiente.NoBanco(db =>
            {
                db.GetTable<MapaDeCotacoesEntity>().InsertAllOnSubmit(new[]
                {
                    new MapaDeCotacoesEntity { Id = 92201, DataDeCriacao = new DateTime(2077, 5, 10, 9, 0, 0), Titulo = "MAPA 22A" },
                    new MapaDeCotacoesEntity { Id = 92202, DataDeCriacao = new DateTime(2076, 3, 1, 8, 0, 0), Titulo = "MAPA 22B" },
                    new MapaDeCotacoesEntity { Id = 92203, DataDeCriacao = new DateTime(2077, 1, 15, 7, 0, 0), Titulo = "MAPA 22C" },
                    new MapaDeCotacoesEntity { Id = 92204, DataDeCriacao = new DateTime(2077, 5, 2, 6, 0, 0), Titulo = "MAPA 22D" }
                });
                return 0;
            });

            var resposta = new global::VeldeVik.services.ComprasAPIService().ListaArvoreDeMapasDeCotacoes(SessaoDeTestes.Id);

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Only the years 2076 and 2077 are kept, so maps from other data do not enter the
            // comparison.
            var anos = JsonConvert.DeserializeObject<ArvoreDeMapasDeCotacoesDTO>(resposta.Dados).Anos.Where(a => a.Ano >= 2076 && a.Ano <= 2077);
            // 2076 has March. 2077 has January and May, and maps 22A and 22D, both in May 2077,
            // fold into one month node.
            Assert.Equal(new[] { "2076:3", "2077:1,5" }, anos.Select(a => a.Ano + ":" + string.Join(",", a.Meses.Select(m => m.Mes))));
        }

        /// <summary> The rows of a new grade are stored with the grade's key. </summary>
        [Fact]
        public void AsLinhasDeUmaGradeDeSensibilidadeNovaSaoGravadasNaGrade()
        {
            // A new grade with no id, marked by version 22 so its rows can be found afterwards.
            var grade = new GradeDeSensibilidadeDTO
            {
                NumeroDaVersao = 22, DataEHoraDeCriacao = new DateTime(2026, 5, 1), NomeDoUsuarioCriador = "SERVICO", IsAtiva = true,
                Sensibilidades = new List<GradeDeSensibilidadeDTO.SensibilidadeDTO>
                {
                    new GradeDeSensibilidadeDTO.SensibilidadeDTO { CategoriaAnterior = new GradeDeSensibilidadeDTO.CategoriaDTO { Id = 2201 }, CategoriaSeguinte = new GradeDeSensibilidadeDTO.CategoriaDTO { Id = 2202 }, IsExigeLimpezaDeLinha = true }
                }
            };

            var resposta = new global::VeldeVik.services.RacoesAPIService().SalvaGradeDeSensibilidade(SessaoDeTestes.Id, json(grade));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            var linhas = Ambiente.NoBanco(db =>
            {
                // Max takes the newest grade with version 22 when several rows carry that number.
                var idGrade = db.GetTable<GradeDeSensibilidadeEntity>().Where(g => g.NumeroDaVersao == 22).Max(g => g.Id);
                // Each row for category 2201 becomes whether it belongs to that grade. The single
                // true expected means exactly one such row, and it is linked.
                return db.GetTable<SensibilidadeRacaoEntity>().Where(s => s.IdCategoriaAnterior == 2201).Select(s => s.IdGrade == idGrade).ToList();
            });
            Assert.Equal(new[] { true }, linhas);
        }

        /// <summary> A formula whose inactivation date is still ahead is in force, so the product stays active. </summary>
        [Fact]
        public void InativarUmaFormulaMantemAtivoOProdutoCujaOutraFormulaAindaVigora()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var produto = new ItemDeEstoqueEntity { Nome = "RACAO 22", Ativo = true, IdUnidade = 1 };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(produto);
                db.SubmitChanges();
                // The old formula has no inactivation date. The current one was activated ten days
                // ago and inactivates thirty days ahead, so it is still in force.
                var antiga = new FormulaDeRacaoEntity { IdProduto = produto.Id, Versao = 1, DataDaImplantacao = DateTime.Today.AddDays(-30), DataDaAtivacao = DateTime.Today.AddDays(-30), IdUsuario = 1 };
                var vigente = new FormulaDeRacaoEntity { IdProduto = produto.Id, Versao = 2, DataDaImplantacao = DateTime.Today.AddDays(-10), DataDaAtivacao = DateTime.Today.AddDays(-10), DataDaInativacao = DateTime.Today.AddDays(30), IdUsuario = 1 };
                db.GetTable<FormulaDeRacaoEntity>().InsertAllOnSubmit(new[] { antiga, vigente });
                db.SubmitChanges();
                return new[] { produto.Id, antiga.Id };
            });
            // The cache is dropped, so the service reads the new product and formulas.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);

            // The body is a bare JSON number, the id of the old formula.
            var resposta = new global::VeldeVik.services.RacoesAPIService().InativaFormulaDeRacao(SessaoDeTestes.Id, json(ids[1]));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The product must stay active, because its other formula is still in force.
            Assert.True(Ambiente.NoBanco(db => db.GetTable<ItemDeEstoqueEntity>().Single(i => i.Id == ids[0]).Ativo));
        }
    }
}
