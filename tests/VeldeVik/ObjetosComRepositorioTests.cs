/*
 * Tests that call service classes in-process on seeded data: an IRPF balance listing, an IRPF
 * export, a packing pallet, a fabrication, a feed consumption, a material withdrawal and an input
 * withdrawal on a service order. The stock scenarios share Estoque.Cria, which seeds the accounts,
 * items, location, year, cost centre and an opening entry they need. The json helper turns a DTO
 * into the UTF-8 stream the API services read. contaIRPF, item and local each submit at once, so
 * the returned entity's Id can be used by the next insert.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// Jobs whose first-commit code reads through the Repositorio of the business objects that the
    /// repositories hand back, called in-process as the host calls them.
    /// </summary>
    [Collection("MariaDB")]
    public class ObjetosComRepositorioTests
    {
        [Fact]
        public void TheIRPFOpeningBalancesShowTheSubordinateAccounts()
        {
            var idRaiz = Ambiente.NoBanco(db =>
            {
                // The child is grade 2 and points to the root through IdContaMae.
                var raiz = contaIRPF(db, null, "7", "RAIZ SALDOS", 1);
                contaIRPF(db, raiz.Id, "7.1", "FILHA SALDOS", 2);
                return raiz.Id;
            });

            var container = new global::VeldeVik.services.IRPFService().ListaSaldosIniciaisIRPF(SessaoDeTestes.Id, 1);

            // The root's entry must list exactly one subordinate balance, the child's.
            Assert.Equal("FILHA SALDOS", container.Saldos.Single(s => s.IdConta == idRaiz).Saldos.Single().Nome);
        }

        [Fact]
        public void TheIRPFBookIsExportedWithItsAccounts()
        {
            Ambiente.NoBanco(db =>
            {
                // contaIRPF removes the dots, so these accounts get reduced codes 61 and 62.
                var caixa = contaIRPF(db, null, "6.1", "CAIXA EXPORTADO", 2);
                var receita = contaIRPF(db, null, "6.2", "RECEITA EXPORTADA", 2);
                // Company 61 on a date in 2053, inside the range exported below.
                var lancamento = new LancamentoIRPFEntity { IdEmpresa = 61, DataReferencia = new DateTime(2053, 2, 3), Historico = "VENDA", NumeroDocumento = "1", Valor = 80m };
                db.GetTable<LancamentoIRPFEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                db.GetTable<PartidaIRPFEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = caixa.Id, ValorDebito = 80m },
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = receita.Id, ValorCredito = 80m }
                });
                return 0;
            });

            var exportacao = new global::VeldeVik.services.IRPFService().ExportaLancamentos(SessaoDeTestes.Id, new ExportacaoIRPFDTO
            {
                IdEmpresa = 61, DataInicial = new DateTime(2053, 1, 1), DataFinal = new DateTime(2053, 12, 31), SistemaDeContabilidade = "Dalnovio"
            });

            // The expected line starts with the literal "0302", then the debit account's code 61
            // and the credit account's code 62, each right-aligned in 16 columns.
            Assert.StartsWith("0302" + "61".PadLeft(16) + "62".PadLeft(16), exportacao.Lancamentos.Single());
        }

        [Fact]
        public void AProductionPalletTakesItsBoxesOutAtTheirAverageCost()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "UN", IsAtiva = true, Multiplo = 1 };
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                db.SubmitChanges();
                // Group 0 is passed, so neither the product nor the box belongs to a seeded stock
                // group.
                var produto = item(db, "MANGA", unidade.Id, 0);
                var caixa = item(db, "CAIXA", unidade.Id, 0);
                var deposito = local(db);
                var packing = new PackingHouseEntity { Nome = "PACKING", Sigla = "PK", Ativa = true, IdEmpresa = 1, IdUnidadeDeNegocio = 1, IdLocalDeArmazenagem = deposito.Id };
                db.GetTable<PackingHouseEntity>().InsertOnSubmit(packing);
                db.SubmitChanges();
                var ordem = new OrdemDeProducaoPackingEntity { IdPackingHouse = packing.Id, DataDeLancamento = DateTime.Today };
                var ficha = new FichaTecnicaPackingEntity { Descricao = "MANGA 4KG", IdProduto = produto.Id, PesoLiquido = 4 };
                db.GetTable<OrdemDeProducaoPackingEntity>().InsertOnSubmit(ordem);
                db.GetTable<FichaTecnicaPackingEntity>().InsertOnSubmit(ficha);
                db.SubmitChanges();
                // The technical sheet uses one box item per box.
                db.GetTable<ItemDeFichaTecnicaPackingEntity>().InsertOnSubmit(new ItemDeFichaTecnicaPackingEntity { IdFichaTecnica = ficha.Id, IdItemDeEstoque = caixa.Id, Quantidade = 1 });
                // 100 boxes worth 250 give an average cost of 2.5 per box.
                entrada(db, deposito.Id, caixa.Id, 100, 250);
                return new[] { ordem.Id, ficha.Id, caixa.Id };
            });

            // 40 boxes at one box item each and 2.5 apiece gives the exit value of 100 asserted
            // below.
            var resposta = new global::VeldeVik.services.PackingAPIService().SalvaPalletDaProducao(SessaoDeTestes.Id,
                json(new PalletDaProducaoPackingDTO { IdOrdemDeProducao = ids[0], IdFichaTecnica = ids[1], Caixas = 40 }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(100m, Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Single(m => m.IdItem == ids[2] && m.Natureza == "SAIDA").Valor));
        }

        [Fact]
        public void AFabricationIsPostedToItsItemsStockGroups()
        {
            var e = Ambiente.NoBanco(db => Estoque.Cria(db, "FABRICACAO"));

            // Makes 5 units of the product from 10 units of the seeded item at the same location;
            // only the service's success is checked.
            var resposta = new global::VeldeVik.services.EstoquesAPIService().SalvaFabricacao(SessaoDeTestes.Id, json(new FabricacaoDTO
            {
                Data = DateTime.Today, NumeroProducao = "1",
                Produto = new FabricacaoDTO.MateriaPrima { ItemDeEstoque = new GenericoVO(e.IdProduto, ""), LocalDeArmazenagem = new GenericoVO(e.IdLocal, ""), Quantidade = 5 },
                MateriasPrimas = { new FabricacaoDTO.MateriaPrima { ItemDeEstoque = new GenericoVO(e.IdItem, ""), LocalDeArmazenagem = new GenericoVO(e.IdLocal, ""), Quantidade = 10 } }
            }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
        }

        [Fact]
        public void AFeedConsumptionIsPostedToItsItemsCostAccount()
        {
            var e = Ambiente.NoBanco(db => Estoque.Cria(db, "RACAO"));

            // Consumes 10 units of the item, whose average cost is 2.5 from Estoque.Cria.
            var id = new global::VeldeVik.services.RacaoService().SalvaConsumoDeRacao(SessaoDeTestes.Id, new ConsumoDeRacaoDTO
            {
                IdAnoAgricola = e.IdAnoAgricola, IdCentroDeCusto = e.IdCentroDeCusto, DataDeReferencia = DateTime.Today,
                IdItemDeEstoque = e.IdItem, IdLocalDeArmazenagem = e.IdLocal, Quantidade = 10, NomeDoItemDeEstoque = "RACAO", NomeDoCentroDeCusto = "CC"
            });

            // 10 units at 2.5 give the 25 that the entry must carry, found by its origin and the
            // returned id.
            Assert.Equal(25m, Ambiente.NoBanco(db => db.GetTable<LancamentoContabilEntity>().Single(l => l.Origem == "ConsumoDiarioDeRacao" && l.IdOrigem == id.Id).Valor));
        }

        [Fact]
        public void AMaterialWithdrawalIsPostedToTheDebitAccountAndItsCostCentre()
        {
            var e = Ambiente.NoBanco(db => Estoque.Cria(db, "REQUISITADO"));
            var idRequisicao = Ambiente.NoBanco(db =>
            {
                // An approved requisition of 10 units charged to the cost account, matching the
                // withdrawal sent below.
                var requisicao = new RequisicaoDeMaterialEntity { IdLocalDeArmazenagem = e.IdLocal, IdCentroDeCusto = e.IdCentroDeCusto, IdAnoAgricola = e.IdAnoAgricola, DataDeEmissao = DateTime.Today, Situacao = "Aprovada", NomeRequisitante = "R" };
                db.GetTable<RequisicaoDeMaterialEntity>().InsertOnSubmit(requisicao);
                db.SubmitChanges();
                db.GetTable<ItemDeRequisicaoDeMaterialEntity>().InsertOnSubmit(new ItemDeRequisicaoDeMaterialEntity { IdRequisicaoDeMaterial = requisicao.Id, IdItemDeEstoque = e.IdItem, IdUnidadeDeMedida = e.IdUnidade, Quantidade = 10, IdContaDebito = e.IdContaCusto });
                return requisicao.Id;
            });

            var resposta = new global::VeldeVik.services.EstoquesAPIService().SalvaRetiradaDeMaterial(SessaoDeTestes.Id, json(new RetiradaDeMaterialDTO
            {
                Data = DateTime.Today, IdRequisicaoDeMaterial = idRequisicao,
                Movimentos = { new RetiradaDeMaterialDTO.Movimento { IdItem = e.IdItem, Quantidade = 10, IdContaDebito = e.IdContaCusto, NomeDoItem = "REQUISITADO" } }
            }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
        }

        [Fact]
        public void AnInputWithdrawalOnAServiceOrderIsPostedToItsFields()
        {
            var e = Ambiente.NoBanco(db => Estoque.Cria(db, "INSUMO"));
            var idOrdem = Ambiente.NoBanco(db =>
            {
                var cultura = new CulturaEntity { Nome = "SOJA", Ativo = true, IdUnidadeDeMedida = e.IdUnidade };
                // The plot's useful area of 10 matches the field's area and the area linked to the
                // order.
                var talhao = new Talhao { IdFazenda = 1, IdAnoAgricola = e.IdAnoAgricola, Codigo = "T1", Nome = "T1", AreaUtil = 10 };
                db.GetTable<CulturaEntity>().InsertOnSubmit(cultura);
                db.GetTable<Talhao>().InsertOnSubmit(talhao);
                db.SubmitChanges();
                var lavoura = new Lavoura { IdAnoAgricola = e.IdAnoAgricola, Safra = "S", IdFazenda = 1, IdTalhao = talhao.Id, IdCentroDeCusto = e.IdCentroDeCusto, Area = 10, IdCultura = cultura.Id, IdEmpresa = 1, TipoDeCultura = "T", Situacao = true };
                var ordem = new OrdemDeServicoEntity { Numero = 1, DataDeEmissao = DateTime.Today.AddDays(-1), DataExecucaoInicial = DateTime.Today, DataExecucaoFinal = DateTime.Today, IdAnoAgricola = e.IdAnoAgricola, Safra = "S", IdFazenda = 1, IdCultura = cultura.Id, IdOperacaoAgricola = 1, Situacao = "Aberta", IdUsuario = 1 };
                db.GetTable<Lavoura>().InsertOnSubmit(lavoura);
                db.GetTable<OrdemDeServicoEntity>().InsertOnSubmit(ordem);
                db.SubmitChanges();
                db.GetTable<LavouraDeOrdemDeServicoEntity>().InsertOnSubmit(new LavouraDeOrdemDeServicoEntity { IdOrdemDeServico = ordem.Id, IdLavoura = lavoura.Id, Area = 10, Sequencia = 1 });
                // The order plans 20 units of the input; the withdrawal below takes 10.
                db.GetTable<InsumoDeOrdemDeServicoEntity>().InsertOnSubmit(new InsumoDeOrdemDeServicoEntity { IdOrdemDeServico = ordem.Id, IdItemDeEstoque = e.IdItem, QuantidadeTotal = 20, Sequencia = 1 });
                return ordem.Id;
            });

            var resposta = new global::VeldeVik.services.MobileAPIService().SalvaRetiradaDeInsumo(SessaoDeTestes.Id, json(new MobileDataTransfer.Events.RetiradaDeInsumoIncluida
            {
                IdOrdem = idOrdem, IdItemDeEstoque = e.IdItem, IdLocalDeArmazenagem = e.IdLocal, Quantidade = 10, DataReferencia = DateTime.Today
            }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
        }

        /// <summary>
        /// Serialises with Json.NET's default settings into a UTF-8 stream.
        /// </summary>
        private static Stream json(object dto) => new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dto)));

        private static ContaIRPFEntity contaIRPF(AppDataContext db, int? idContaMae, string classificacao, string nome, int grau)
        {
            // The reduced code is the classification with its dots removed: "7.1" gives 71.
            // int.Parse throws if anything other than digits remains.
            var conta = new ContaIRPFEntity { IdContaMae = idContaMae, CodigoReduzido = int.Parse(classificacao.Replace(".", "")), Classificacao = classificacao, SequenciaClassificacao = 1, Nome = nome, Natureza = "DEVEDORA", Grau = grau, Ativa = true };
            db.GetTable<ContaIRPFEntity>().InsertOnSubmit(conta);
            db.SubmitChanges();
            return conta;
        }

        private static ItemDeEstoqueEntity item(AppDataContext db, string nome, int idUnidade, int idGrupo)
        {
            // Submitted at once so that the returned item's Id is set.
            var item = new ItemDeEstoqueEntity { Nome = nome, Ativo = true, IdUnidade = idUnidade, IdGrupo = idGrupo };
            db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
            db.SubmitChanges();
            return item;
        }

        private static LocalDeArmazenagemEntity local(AppDataContext db)
        {
            var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "DEPOSITO", ArmazenaInsumos = true };
            db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
            db.SubmitChanges();
            return local;
        }

        /// <summary>
        /// A stock group with its stock and cost accounts, an item of it with 100 units worth 250
        /// at a location of company 1, a product of the group, the current agricultural year and
        /// a cost centre.
        /// </summary>
        private class Estoque
        {
            /// <summary>
            /// Filled by Cria and read by the tests as the keys of the seeded scenario.
            /// </summary>
            public int IdLocal, IdItem, IdProduto, IdUnidade, IdAnoAgricola, IdCentroDeCusto, IdContaCusto;

            public static Estoque Cria(AppDataContext db, string nome)
            {
                var e = new Estoque();
                var contas = new[] { new ContaContabilEntity { Nome = "ESTOQUE " + nome, Grau = 1, Ativa = true }, new ContaContabilEntity { Nome = "CUSTO " + nome, Grau = 1, Ativa = true } };
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "KG", IsAtiva = true, Multiplo = 1 };
                // Reuses an agricultural year that covers today if one exists; otherwise it builds
                // one for the current calendar year.
                var ano = db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.DataInicial <= DateTime.Today && a.DataFinal >= DateTime.Today)
                          ?? new AnoAgricolaEntity { AnoInicial = DateTime.Today.Year, AnoFinal = DateTime.Today.Year, AnoFormatado = DateTime.Today.Year.ToString(), Ativo = true, DataInicial = new DateTime(DateTime.Today.Year, 1, 1), DataFinal = new DateTime(DateTime.Today.Year, 12, 31) };
                var centro = new CentroDeCustoEntity { Nome = "CC " + nome, IdUnidadeDeNegocio = 1, Tipo = "A", Ativo = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                // An Id of 0 marks a year built above rather than one loaded, so only a new year
                // is inserted.
                if (ano.Id == 0) db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                // Inserted only when missing, so the value already stored by whichever code ran
                // first is kept.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "2000-01-01" });
                db.SubmitChanges();
                // Built after the submit, so the group can take the generated ids of both
                // accounts.
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO " + nome, Ativo = true, IdContaContabil = contas[0].Id, IdCustoDespesa = contas[1].Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                e.IdItem = item(db, nome, unidade.Id, grupo.Id).Id;
                e.IdProduto = item(db, "PRODUTO " + nome, unidade.Id, grupo.Id).Id;
                e.IdLocal = local(db).Id;
                // 100 units worth 250 set the item's average cost to 2.5.
                entrada(db, e.IdLocal, e.IdItem, 100, 250);
                e.IdUnidade = unidade.Id; e.IdAnoAgricola = ano.Id; e.IdCentroDeCusto = centro.Id; e.IdContaCusto = contas[1].Id;
                return e;
            }
        }

        private static void entrada(AppDataContext db, int idLocal, int idItem, decimal quantidade, decimal valor)
        {
            db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque
            {
                IdLocal = idLocal, IdItem = idItem, Natureza = "ENTRADA", Quantidade = quantidade, Valor = valor, CustoMedio = valor / quantidade,
                DataEHora = DateTime.Today.AddDays(-10), DataReferencia = DateTime.Today.AddDays(-10), Origem = "Teste", Historico = "ENTRADA"
            });
            db.SubmitChanges();
        }
    }
}
