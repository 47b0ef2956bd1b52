/*
 * Checks that the services saving application sheets, fuel supplies, feed inventories and stock
 * transfers leave stock cards unlocked when they finish, whether they succeed or fail for lack of
 * stock, and that a mobile deletion refused a lock does not free another holder's lock.
 * criaEstoque seeds 100 units of an item with its accounts, year and location, plus whatever each
 * test's extras add, then drops the cache kept for the test database. Each test calls a service
 * with SessaoDeTestes.Id and then uses fichaLivre to try the lock on the card: true means nothing
 * still holds it. Each test uses its own code, so names and accounts do not clash in the shared
 * database.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Cache;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// A save releases the stock cards it locked, also when it fails after locking them, and a request
    /// that could not lock a card leaves the holder's lock alone.
    /// </summary>
    [Collection("MariaDB")]
    public class BloqueiosDeFichasTests
    {
        /// <summary>
        /// An active year, a location of company 1, a stock item whose group has a stock and a cost
        /// account, 100 units of it in stock for 1000.00 and the closing date; gives the year's,
        /// location's and item's ids and those <paramref name="extras"/> adds, given the year's id.
        /// </summary>
        private static int[] criaEstoque(int codigo, Func<global::DataAccess.Context.AppDataContext, int, int[]> extras)
        {
            // All rows go in one NoBanco call; accounts, year and location are submitted first
            // because the group needs the accounts' ids, the item needs the group's, and the
            // movement needs the item's and location's.
            var ids = Ambiente.NoBanco(db =>
            {
                var estoque = new ContaContabilEntity { CodigoReduzido = codigo, Classificacao = "2.4." + codigo, Nome = "ESTOQUE " + codigo, Natureza = "DEBITO", Grau = 3, Ativa = true };
                var custo = new ContaContabilEntity { CodigoReduzido = codigo + 1, Classificacao = "2.4." + (codigo + 1), Nome = "CUSTO " + codigo, Natureza = "DEBITO", Grau = 3, Ativa = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "LOCAL " + codigo, IdUnidadeDeNegocio = 1 };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { estoque, custo });
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                // The closing date parameter is shared by the whole database, so it is added only
                // once; 31/12/2025 lies before every 2026 date the tests post.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO " + codigo, Ativo = true, IdContaContabil = estoque.Id, IdCustoDespesa = custo.Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = "ITEM " + codigo, Ativo = true, IdGrupo = grupo.Id, IdUnidade = 1 };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // 100 units for 1000.00 in total, that is 10.00 each; tests that want a shortage
                // ask for 500.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdItem = item.Id, IdLocal = local.Id, Natureza = "ENTRADA", Quantidade = 100m, Valor = 1000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                db.SubmitChanges();
                // Ids are laid out as year [0], location [1], item [2], then the extras from [3]
                // on; the tests and salvaFicha index the array by these positions.
                return new[] { ano.Id, local.Id, item.Id }.Concat(extras(db, ano.Id)).ToArray();
            });
            // Drops the cache kept under the test database's name once the rows are in, so later
            // service calls do not work from data cached before these rows existed.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            return ids;
        }

        /// <summary> A farm, a field and a crop of the year; gives the farm's and the crop's ids. </summary>
        private static int[] criaLavoura(global::DataAccess.Context.AppDataContext db, int idAno, int codigo)
        {
            // Farm, crop and cost centre go first, then the field, which needs the farm's id, then
            // the crop entry, which needs all of them; each SubmitChanges makes those ids
            // available.
            var fazenda = new Fazenda { IdEmpresa = 1, Nome = "FAZENDA " + codigo };
            var cultura = new CulturaEntity { Nome = "SOJA", Ativo = true };
            var centro = new CentroDeCustoEntity { Nome = "LAVOURA " + codigo, Ativo = true };
            db.GetTable<Fazenda>().InsertOnSubmit(fazenda);
            db.GetTable<CulturaEntity>().InsertOnSubmit(cultura);
            db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
            db.SubmitChanges();
            var talhao = new Talhao { IdFazenda = fazenda.Id, IdAnoAgricola = idAno, Codigo = "T" + codigo, Nome = "T" + codigo };
            db.GetTable<Talhao>().InsertOnSubmit(talhao);
            db.SubmitChanges();
            var lavoura = new Lavoura { IdAnoAgricola = idAno, IdFazenda = fazenda.Id, IdTalhao = talhao.Id, IdCultura = cultura.Id, IdCentroDeCusto = centro.Id, IdEmpresa = 1, Area = 10m };
            db.GetTable<Lavoura>().InsertOnSubmit(lavoura);
            db.SubmitChanges();
            // The farm and crop land at [3] and [4] of the array criaEstoque returns.
            return new[] { fazenda.Id, lavoura.Id };
        }

        /// <summary> An application sheet of the year, farm and crop at the location, as the client sends it. </summary>
        private static ApiResponseDTO salvaFicha(int[] ids, int quantidade)
        {
            // JSON as the client posts it: year, farm, location and one application of the item on
            // the crop, with QuantidadeTotal set by the caller.
            var ficha = $@"{{""IdAnoAgricola"":{ids[0]},""IdFazenda"":{ids[3]},""IdLocalDeArmazenagem"":{ids[1]},""DataDaAplicacao"":""2026-03-05T00:00:00"",""NomeDoAutor"":""SERVICO"",
                ""Aplicacoes"":[{{""IdItemDeEstoque"":{ids[2]},""IdLavoura"":{ids[4]},""Dose"":0.5,""Area"":10,""QuantidadeTotal"":{quantidade}}}]}}";
            return new global::VeldeVik.services.ControleAgricolaAPIService().SalvaFichaDeAplicacaoDeInsumos(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(ficha)));
        }

        /// <summary> Whether the card of the lot (none by default) can be locked now; a lock taken here is released at once. </summary>
        private static bool fichaLivre(int idLocal, int idItem, int? idLote = null)
        {
            var bloqueio = new global::VeldeVik.services.FichaDeEstoqueLockControl();
            // Failing to lock means something else holds the card; on success the lock is released
            // at once, so the check leaves nothing behind.
            if (!bloqueio.BloqueiaFicha(idLocal, idItem, idLote)) return false;
            bloqueio.DesbloqueiaFicha(idLocal, idItem, idLote);
            return true;
        }

        [Fact]
        public void UmaFichaDeAplicacaoSemEstoqueLiberaAFichaDeEstoque()
        {
            // Asks for 500 units against 100 in stock.
            var ids = criaEstoque(24100, (db, ano) => criaLavoura(db, ano, 24100));

            var resposta = salvaFicha(ids, 500);

            Assert.False(resposta.IsSucesso);
            Assert.Contains("insuficiente", resposta.Mensagem);
            // The save failed on the shortage, yet the card of the item at the location must be
            // free again.
            Assert.True(fichaLivre(ids[1], ids[2]));
        }

        [Fact]
        public void UmAbastecimentoSemEstoqueLiberaAFichaDeEstoque()
        {
            var ids = criaEstoque(24200, (db, ano) =>
            {
                // A fleet vehicle for the supply; its id lands at [3].
                var trator = new ItemDeImobilizadoEntity { Codigo = "IMB-24", CodigoDeFrota = "F-24", Descricao = "TRATOR 24", Ativo = true, DataDeAquisicao = new DateTime(2026, 1, 1) };
                db.GetTable<ItemDeImobilizadoEntity>().InsertOnSubmit(trator);
                db.SubmitChanges();
                return new[] { trator.Id };
            });

            // This service throws on the shortage instead of returning a failed response, so the
            // message is read from the exception.
            var erro = Assert.ThrowsAny<Exception>(() => new global::VeldeVik.services.FrotaService().SalvaAbastecimentoDeCombustivel(SessaoDeTestes.Id, new AbastecimentoDeCombustivelDTO
            {
                IdAnoAgricola = ids[0], IdLocalDeArmazenagem = ids[1], IdItemDeEstoque = ids[2], IdItemDeImobilizado = ids[3], DataReferencia = new DateTime(2026, 3, 10), Quantidade = 500m, Origem = "Frota"
            }));

            Assert.Contains("insuficiente", erro.Message);
            Assert.True(fichaLivre(ids[1], ids[2]));
        }

        [Fact]
        public void UmInventarioDeRacoesSemEstoqueLiberaAFichaDeEstoque()
        {
            var ids = criaEstoque(24300, (db, ano) =>
            {
                // The farm needs a cost centre linked to it; the link row is inserted after both
                // ids exist.
                var granja = new Granja { Nome = "GRANJA 24", Situacao = "Ativa" };
                var centro = new CentroDeCustoEntity { Nome = "GRANJA 24", Ativo = true, IdUnidadeDeNegocio = 1 };
                db.GetTable<Granja>().InsertOnSubmit(granja);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                db.SubmitChanges();
                db.GetTable<CentroDeCustoEmGranja>().InsertOnSubmit(new CentroDeCustoEmGranja { IdGranja = granja.Id, IdCentroDeCusto = centro.Id });
                db.SubmitChanges();
                return new[] { granja.Id };
            });
            // Consumption of 500 against 100 in stock, for March 2026 at the farm.
            var inventario = $@"{{""IdAnoAgricola"":{ids[0]},""IdLocalDeArmazenagem"":{ids[1]},""IdGranja"":{ids[3]},""Ano"":2026,""Mes"":3,""Itens"":[{{""IdItemDeEstoque"":{ids[2]},""Consumo"":500}}]}}";

            var resposta = new global::VeldeVik.services.RacoesAPIService().SalvaInventarioEmGranja(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(inventario)));

            Assert.False(resposta.IsSucesso);
            Assert.Contains("insuficiente", resposta.Mensagem);
            Assert.True(fichaLivre(ids[1], ids[2]));
        }

        [Fact]
        public void ATransferOfALotReleasesTheCardsOfBothLocations()
        {
            // A destination location and a lot of 10 units at the origin are added, so the
            // transfer of 4 units of the lot is within stock.
            var ids = criaEstoque(24500, (db, ano) =>
            {
                var destino = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "DESTINO 24500", IdUnidadeDeNegocio = 1 };
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(destino);
                db.SubmitChanges();
                var item = db.GetTable<ItemDeEstoqueEntity>().Single(i => i.Nome == "ITEM 24500");
                var lote = new LoteDeEstoqueEntity { IdItemDeEstoque = item.Id, Numero = "L-24500" };
                db.GetTable<LoteDeEstoqueEntity>().InsertOnSubmit(lote);
                db.SubmitChanges();
                var origem = db.GetTable<MovimentoDeEstoque>().Single(m => m.IdItem == item.Id);
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdItem = item.Id, IdLocal = origem.IdLocal, IdLote = lote.Id, Natureza = "ENTRADA", Quantidade = 10m, Valor = 100m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                db.SubmitChanges();
                return new[] { destino.Id, lote.Id };
            });
            var transferencia = $@"{{""Id"":0,""DataReferencia"":""2026-03-10T00:00:00"",""IdLocalDeOrigem"":{ids[1]},""IdLocalDeDestino"":{ids[3]},""IdItemDeEstoque"":{ids[2]},
                ""Lote"":{{""Id"":{ids[4]},""Numero"":""L-24500""}},""NumeroDocumento"":""T-24500"",""Quantidade"":4}}";

            var resposta = new global::VeldeVik.services.EstoquesAPIService().SalvaTransferenciaDeEstoque(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(transferencia)));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Both the origin's and the destination's card of the lot must be free after a
            // successful transfer.
            Assert.True(fichaLivre(ids[1], ids[2], ids[4]));
            Assert.True(fichaLivre(ids[3], ids[2], ids[4]));
        }

        [Fact]
        public void AExclusaoDeUmaAplicacaoPeloMobileNaoLiberaOBloqueioDeOutraRequisicao()
        {
            var ids = criaEstoque(24400, (db, ano) => criaLavoura(db, ano, 24400));
            // A small application of 5 units succeeds, giving the mobile service an application to
            // delete.
            var salva = salvaFicha(ids, 5);
            Assert.True(salva.IsSucesso, salva.Mensagem);
            var uid = Ambiente.NoBanco(db => db.GetTable<AplicacaoDeInsumoEntity>().Single(a => a.IdLavoura == ids[4]).Uid);

            // The test holds the item's lot-less card before calling the service, acting as
            // another request.
            var bloqueio = new global::VeldeVik.services.FichaDeEstoqueLockControl();
            Assert.True(bloqueio.BloqueiaFicha(ids[1], ids[2], null));
            try
            {
                var resposta = new global::VeldeVik.services.MobileAPIService().ExcluiAplicacaoDeInsumo(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes($@"{{""UidAplicacao"":""{uid}""}}")));

                Assert.False(resposta.IsSucesso);
                // The deletion is refused because the card is in use.
                Assert.Contains("em uso", resposta.Mensagem);
                // Locking again still fails, so the refused request did not release the lock the
                // test holds.
                Assert.False(bloqueio.BloqueiaFicha(ids[1], ids[2], null));
            }
            finally
            {
                // Released in finally so a failed assertion does not leave the card locked for
                // later tests in the shared database.
                bloqueio.DesbloqueiaFicha(ids[1], ids[2], null);
            }
        }
    }
}
