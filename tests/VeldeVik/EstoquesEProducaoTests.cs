/*
 * Exercises stock, grain, packing, livestock and field-work service operations against a live
 * database. Each test seeds its rows through one Ambiente.NoBanco call and then calls a single
 * service method with the test session id. It then reads the outcome back through a fresh NoBanco
 * call. Four tests check refused operations and the data a refusal must leave as it was: a
 * deletion that would drive stock negative, a pallet short of packaging, a receipt with no crop
 * account and a record of a closed period. fechamentoContabil only queues the closing-date
 * parameter, so each caller must submit after calling it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The stock, grain, packing, livestock and field-work services, run through
    /// their service operations.
    /// </summary>
    [Collection("MariaDB")]
    public class EstoquesEProducaoTests
    {
        /// <summary>
        /// Stock of 100 units worth 250 has an average cost of 2.5. Losses of 10 and 20 in the same
        /// location must therefore post 25 and 50 to the loss account, each under the cost centre
        /// and business unit of its own DTO line rather than as one merged posting for the shared
        /// location.
        /// </summary>
        [Fact]
        public void EachTechnicalLossOfTheSameLocationPostsItsOwnValueAndCostCentre()
        {
            // Rows go in dependency order with a SubmitChanges between steps. The group needs both
            // account ids, the item needs the group id, and the movement needs the item and
            // location ids, and these ids exist only once the database has assigned them.
            var ids = Ambiente.NoBanco(db =>
            {
                // The first account becomes the group's stock account and the second its
                // IdCustoDespesa account, which is also the account the loss request names and the
                // query below filters on.
                var contas = new[] { new ContaContabilEntity { Nome = "ESTOQUE Q24", Grau = 1, Ativa = true }, new ContaContabilEntity { Nome = "QUEBRAS Q24", Grau = 1, Ativa = true } };
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "KG", IsAtiva = true, Multiplo = 1 };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2026, AnoFormatado = "2026 Q24", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2026, 12, 31) };
                var centros = new[] { new CentroDeCustoEntity { Nome = "CC A Q24", IdUnidadeDeNegocio = 1, Tipo = "A", Ativo = true }, new CentroDeCustoEntity { Nome = "CC B Q24", IdUnidadeDeNegocio = 2, Tipo = "A", Ativo = true } };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "SILO Q24", ArmazenaInsumos = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<CentroDeCustoEntity>().InsertAllOnSubmit(centros);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                // Queued before the submit below, so the closing parameter, when absent, is
                // written with the other rows; the March 2026 loss date falls after 31/12/2025.
                fechamentoContabil(db);
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO Q24", Ativo = true, IdContaContabil = contas[0].Id, IdCustoDespesa = contas[1].Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = "MILHO Q24", Ativo = true, IdUnidade = unidade.Id, IdGrupo = grupo.Id };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // The only movement of the item: 100 units in at 250, which gives the average cost
                // of 2.5 that the losses are valued at.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdLocal = local.Id, IdItem = item.Id, Natureza = "ENTRADA", Quantidade = 100m, Valor = 250m, CustoMedio = 2.5m,
                    DataEHora = new DateTime(2026, 3, 1), DataReferencia = new DateTime(2026, 3, 1), Origem = "Compra", Historico = "ENTRADA Q24", Multiplo = 1 });
                return new { Item = item.Id, Local = local.Id, Ano = ano.Id, Conta = contas[1].Id, CentroA = centros[0].Id, CentroB = centros[1].Id };
            });

            // Two losses in the one storage location, each with its own quantity and cost centre.
            new global::VeldeVik.services.EstoquesService().SalvaLancamentoDeQuebrasTecnicas(SessaoDeTestes.Id, new LancamentoDeQuebrasTecnicasDTO
            {
                Data = new DateTime(2026, 3, 10), IdItemDeEstoque = ids.Item, IdAnoAgricola = ids.Ano, IdContaContabil = ids.Conta,
                Itens = new List<LancamentoDeQuebrasTecnicasDTO.Item>
                {
                    new LancamentoDeQuebrasTecnicasDTO.Item { IdLocalDeArmazenagem = ids.Local, IdCentroDeCusto = ids.CentroA, IdUnidadeDeNegocio = 1, QuantidadeQuebra = 10m },
                    new LancamentoDeQuebrasTecnicasDTO.Item { IdLocalDeArmazenagem = ids.Local, IdCentroDeCusto = ids.CentroB, IdUnidadeDeNegocio = 2, QuantidadeQuebra = 20m }
                }
            });

            // Each loss of the item is joined to its accounting entry through Origem and IdOrigem,
            // and then to that entry's lines on the loss account. Ordering by quantity puts the
            // 10-unit loss first, and the (int) cast turns 25.00 into 25 for the comparison
            // string.
            var debitos = Ambiente.NoBanco(db =>
                (from q in db.GetTable<QuebraTecnicaEntity>().Where(q => q.IdItemDeEstoque == ids.Item)
                 join l in db.GetTable<LancamentoContabilEntity>().Where(l => l.Origem == "Quebra técnica") on q.Id equals l.IdOrigem
                 join p in db.GetTable<PartidaContabilEntity>().Where(p => p.IdContaContabil == ids.Conta) on l.Id equals p.IdLancamento
                 orderby q.Quantidade
                 select new { p.IdCentroDeCusto, p.IdUnidadeDeNegocio, p.Valor }).ToList().Select(p => p.IdCentroDeCusto + ":" + p.IdUnidadeDeNegocio + ":" + (int)p.Valor).ToList());
            // The first line is CentroA:1:25 (10 × 2.5, unit 1) and the second CentroB:2:50 (20 ×
            // 2.5, unit 2); each unit id comes from its own DTO line.
            Assert.Equal(new[] { ids.CentroA + ":1:25", ids.CentroB + ":2:50" }, debitos);
        }

        /// <summary>
        /// A transfer between two silos is made of an exit at the origin and an entry at the
        /// destination. Removing it must be refused when the destination has already shipped part
        /// of what it received.
        /// </summary>
        [Fact]
        public void DeletingARetentionTransferWhoseEntryWasPartlyUsedIsRefused()
        {
            // Every movement built by the helper below carries this IdOrigem, and the deletion
            // request sends it as the only element of a JSON array.
            const int idCusto = 2403001;
            var idEntrada = Ambiente.NoBanco(db =>
            {
                var item = new ItemDeEstoqueEntity { Nome = "SOJA R24", Ativo = true, IdUnidade = 1 };
                var origem = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "SILO ORIGEM R24" };
                var destino = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "SILO DESTINO R24" };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.GetTable<LocalDeArmazenagemEntity>().InsertAllOnSubmit(new[] { origem, destino });
                db.SubmitChanges();
                // Builds a movement of the seeded item on day dia of March 2026, with its value
                // equal to its quantity and a multiple of 1.
                Func<int, string, string, decimal, int, MovimentoDeEstoque> movimento = (local, natureza, nomeDaOrigem, quantidade, dia) => new MovimentoDeEstoque
                {
                    IdLocal = local, IdItem = item.Id, Natureza = natureza, Quantidade = quantidade, Valor = quantidade, Origem = nomeDaOrigem, IdOrigem = idCusto,
                    DataEHora = new DateTime(2026, 3, dia), DataReferencia = new DateTime(2026, 3, dia), Multiplo = 1
                };
                // Kept in a variable so that its id can be checked after the refused deletion.
                var entrada = movimento(destino.Id, "ENTRADA", "Retenção recepção entrada", 100m, 2);
                // At the origin, 100 comes in on day 1 and goes out on day 2. At the destination,
                // 100 comes in on day 2 and 60 goes out on day 5, leaving 40; without the entry,
                // the destination would stand at 0 − 60 = −60.
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[]
                {
                    movimento(origem.Id, "ENTRADA", "Compra", 100m, 1), movimento(origem.Id, "SAIDA", "Retenção recepção saída", 100m, 2),
                    entrada, movimento(destino.Id, "SAIDA", "Expedição", 60m, 5)
                });
                db.SubmitChanges();
                return entrada.Id;
            });

            // The 60 sent out of the destination would leave it at -60 once the transfer is gone.
            var resposta = new global::VeldeVik.services.GraosAPIService().ExcluiTransferenciaDeRetencoes(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes("[" + idCusto + "]")));

            // The service reports the refusal in its response instead of throwing. The entry still
            // existing afterwards shows that no part of the transfer was removed.
            Assert.False(resposta.IsSucesso);
            Assert.Contains("Estoque insuficiente", resposta.Mensagem);
            Assert.True(Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Any(m => m.Id == idEntrada)));
        }

        /// <summary>
        /// Saving a pallet consumes packaging as the technical sheet lists it. With no boxes in
        /// stock, the save must fail and leave neither the pallet nor any box movement behind.
        /// </summary>
        [Fact]
        public void APalletWhosePackagingIsShortLeavesNothingSaved()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var unidade = new UnidadeDeMedidaEntity { Abreviatura = "UN", IsAtiva = true, Multiplo = 1 };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "ALMOXARIFADO P24", ArmazenaInsumos = true };
                db.GetTable<UnidadeDeMedidaEntity>().InsertOnSubmit(unidade);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                db.SubmitChanges();
                var produto = new ItemDeEstoqueEntity { Nome = "MANGA P24", Ativo = true, IdUnidade = unidade.Id };
                var caixa = new ItemDeEstoqueEntity { Nome = "CAIXA P24", Ativo = true, IdUnidade = unidade.Id };
                // The packing house stores in the seeded location, the only location the box item
                // could draw from.
                var packing = new PackingHouseEntity { Nome = "PACKING P24", Sigla = "P24", Ativa = true, IdEmpresa = 1, IdUnidadeDeNegocio = 1, IdLocalDeArmazenagem = local.Id };
                db.GetTable<ItemDeEstoqueEntity>().InsertAllOnSubmit(new[] { produto, caixa });
                db.GetTable<PackingHouseEntity>().InsertOnSubmit(packing);
                db.SubmitChanges();
                var ficha = new FichaTecnicaPackingEntity { Descricao = "CAIXA 4KG P24", IdProduto = produto.Id, PesoLiquido = 4m };
                var ordem = new OrdemDeProducaoPackingEntity { DataDeLancamento = new DateTime(2026, 3, 10), IdPackingHouse = packing.Id, IdProduto = produto.Id };
                db.GetTable<FichaTecnicaPackingEntity>().InsertOnSubmit(ficha);
                db.GetTable<OrdemDeProducaoPackingEntity>().InsertOnSubmit(ordem);
                db.SubmitChanges();
                // One box per packed unit, so the request for 10 boxes needs 10 boxes of packaging
                // against a balance of 0.
                db.GetTable<ItemDeFichaTecnicaPackingEntity>().InsertOnSubmit(new ItemDeFichaTecnicaPackingEntity { IdFichaTecnica = ficha.Id, IdItemDeEstoque = caixa.Id, Quantidade = 1m });
                return new { Ordem = ordem.Id, Ficha = ficha.Id, Caixa = caixa.Id };
            });

            // No box is in stock, so packing 10 boxes drives the balance of boxes to -10.
            var resposta = new global::VeldeVik.services.PackingAPIService().SalvaPalletDaProducao(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes($"{{\"IdOrdemDeProducao\":{ids.Ordem},\"IdFichaTecnica\":{ids.Ficha},\"Caixas\":10}}")));

            // The sum is 0 only if neither the pallet row nor a movement of the box item was
            // written. A pallet saved without its consumption, or the reverse, would fail this
            // check.
            Assert.False(resposta.IsSucesso);
            Assert.Contains("Estoque insuficiente", resposta.Mensagem);
            Assert.Equal(0, Ambiente.NoBanco(db => db.GetTable<PalletDaProducaoPackingEntity>().Count(p => p.IdOrdemDeProducao == ids.Ordem)
                                                   + db.GetTable<MovimentoDeEstoque>().Count(m => m.IdItem == ids.Caixa)));
        }

        /// <summary>
        /// A dispatch is saved through the API and then read back. The JSON is expected to use
        /// short property names, which ExpedicaoPackingDTO maps back to its own fields.
        /// </summary>
        [Fact]
        public void ADispatchIsReadBackWithItsPalletsUnderTheirShortNames()
        {
            var packing = new global::VeldeVik.services.PackingAPIService();
            // The save returns the new id as JSON in Dados, which is read through
            // IdentificadorDTO. The request relies on a production order with id 1 already being
            // in the database.
            var id = Newtonsoft.Json.JsonConvert.DeserializeObject<IdentificadorDTO>(packing.SalvaExpedicao(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes("{\"IdOrdemDeProducao\":1,\"DataDeEmissao\":\"2026-03-11T00:00:00\",\"PlacaDoVeiculo\":\"EXP2026\"}"))).Dados).Id;
            Ambiente.NoBanco(db =>
            {
                // The pallet is inserted directly with number 7 and 40 boxes, so that its values
                // can be recognised in the reply.
                db.GetTable<PalletDaExpedicaoPackingEntity>().InsertOnSubmit(new PalletDaExpedicaoPackingEntity { IdExpedicao = id, NumeroDoPallet = 7, DescricaoDoProduto = "MANGA E24", NumeroDeCaixas = 40 });
                return 0;
            });

            var dados = packing.ConsultaExpedicao(SessaoDeTestes.Id, id.ToString()).Dados;

            // The pallet number 7 appears under the key C and no E key appears. Deserializing
            // through the DTO still yields the 40 boxes in Caixas, so the short names round-trip.
            Assert.Contains("\"C\":7", dados);
            Assert.DoesNotContain("\"E\"", dados);
            Assert.Equal(40, Newtonsoft.Json.JsonConvert.DeserializeObject<ExpedicaoPackingDTO>(dados).Pallets.Single().Caixas);
        }

        /// <summary>
        /// The order's product has an estimated unit cost of 1.5, and the order has no source
        /// field. The 1000 kg receipt is expected to fail with the message naming the
        /// unparameterised crop account.
        /// </summary>
        [Fact]
        public void ARawMaterialReceiptOfAnOrderWithoutASourceFieldReportsTheMissingCropAccount()
        {
            var idOrdem = Ambiente.NoBanco(db =>
            {
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "RECEPCAO R66", ArmazenaInsumos = true };
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                db.SubmitChanges();
                var manga = new ItemDeEstoqueEntity { Nome = "MANGA R66", Ativo = true, IdUnidade = 1, CustoUnitarioEstimado = 1.5m };
                var packing = new PackingHouseEntity { Nome = "PACKING R66", Sigla = "R66", Ativa = true, IdEmpresa = 1, IdUnidadeDeNegocio = 1, IdLocalDeArmazenagem = local.Id };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(manga);
                db.GetTable<PackingHouseEntity>().InsertOnSubmit(packing);
                db.SubmitChanges();
                var ordem = new OrdemDeProducaoPackingEntity { DataDeLancamento = new DateTime(2026, 3, 10), IdPackingHouse = packing.Id, IdProduto = manga.Id };
                db.GetTable<OrdemDeProducaoPackingEntity>().InsertOnSubmit(ordem);
                db.SubmitChanges();
                return ordem.Id;
            });

            // The order names no source field, so there is no crop whose account the receipt could credit.
            var resposta = new global::VeldeVik.services.PackingAPIService().SalvaEntrada(SessaoDeTestes.Id,
                new MemoryStream(Encoding.UTF8.GetBytes($"{{\"IdOrdemDeProducao\":{idOrdem},\"PesoLiquidoTotal\":1000,\"DataDeLancamento\":\"2026-03-10T00:00:00\"}}")));

            Assert.False(resposta.IsSucesso);
            Assert.Contains("Conta contábil de culturas em formação não parametrizada!", resposta.Mensagem);
        }

        /// <summary>
        /// A mating tied to a weighing through IdPesagemVacinacao must go with it when the weighing
        /// is deleted.
        /// </summary>
        [Fact]
        public void DeletingAWeighingDeletesItsMatings()
        {
            var idPesagem = Ambiente.NoBanco(db =>
            {
                // Queued here and written by the SubmitChanges that also saves the weighing.
                fechamentoContabil(db);
                var pesagem = new PesagemVacinacaoEntity { DataRealizacao = new DateTime(2026, 3, 10), IdLocalDePecuaria = 1 };
                db.GetTable<PesagemVacinacaoEntity>().InsertOnSubmit(pesagem);
                db.SubmitChanges();
                // The mating relies on an animal with id 1 existing in the database, as the
                // weighing relies on livestock location 1.
                db.GetTable<CoberturaEntity>().InsertOnSubmit(new CoberturaEntity { IdAnimal = 1, DataDaCobertura = new DateTime(2026, 3, 10), NomeDoTouro = "TOURO C24", IdPesagemVacinacao = pesagem.Id });
                return pesagem.Id;
            });

            new global::VeldeVik.services.PecuariaService().ExcluiPesagemVacinacao(SessaoDeTestes.Id, idPesagem);

            // The check filters by the weighing id, so matings left by other tests do not affect
            // it.
            Assert.False(Ambiente.NoBanco(db => db.GetTable<CoberturaEntity>().Any(c => c.IdPesagemVacinacao == idPesagem)));
        }

        /// <summary>
        /// A field-work record with fuel, belonging to a period before the closing date, must not
        /// be deleted. The refusal surfaces as an exception, and the record stays in place.
        /// </summary>
        [Fact]
        public void DeletingAFuelledLabourRecordOfAClosedPeriodIsRefused()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                fechamentoContabil(db);
                // Every date of the order and its record lies in June 1999. That is before
                // 31/12/2025, the date fechamentoContabil sets when the parameter is absent.
                var ordem = new OrdemDeServicoEntity { Numero = 2401, DataDeEmissao = new DateTime(1999, 6, 1), DataExecucaoInicial = new DateTime(1999, 6, 1), DataExecucaoFinal = new DateTime(1999, 6, 30),
                    IdAnoAgricola = 1, Safra = "1999", IdFazenda = 1, IdCultura = 1, IdOperacaoAgricola = 1, Situacao = "ABERTA", IdUsuario = 1 };
                db.GetTable<OrdemDeServicoEntity>().InsertOnSubmit(ordem);
                db.SubmitChanges();
                var apontamento = new ApontamentoDeOrdemDeServicoEntity { IdOrdemDeServico = ordem.Id, DataEHoraInicio = new DateTime(1999, 6, 10, 7, 0, 0), DataEHoraTermino = new DateTime(1999, 6, 10, 17, 0, 0),
                    IdCombustivel = 1, IdLocalDeAbastecimento = 1, QuantidadeDeCombustivel = 40m };
                db.GetTable<ApontamentoDeOrdemDeServicoEntity>().InsertOnSubmit(apontamento);
                db.SubmitChanges();
                return new { Ordem = ordem.Id, Apontamento = apontamento.Id };
            });

            // The record ended in 1999, before any closing date the tests set.
            var erro = Assert.Throws<Exception>(() =>
                new global::VeldeVik.services.ControleAgricolaService().ExcluiApontamentosDeOrdemDeServico(SessaoDeTestes.Id, ids.Ordem, new[] { ids.Apontamento }));

            // Assert.Throws matches the exact Exception type, not a subclass. The record still
            // existing shows the refusal came before anything was removed.
            Assert.Contains("já está encerrada", erro.Message);
            Assert.True(Ambiente.NoBanco(db => db.GetTable<ApontamentoDeOrdemDeServicoEntity>().Any(a => a.Id == ids.Apontamento)));
        }

        /// <summary>
        /// Queues DATA_FECHAMENTO_CONTABIL in day/month/year form only when no such parameter
        /// exists, so any value already stored is kept. Nothing reaches the database until the
        /// caller's SubmitChanges.
        /// </summary>
        private static void fechamentoContabil(AppDataContext db)
        {
            if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
        }
    }
}
