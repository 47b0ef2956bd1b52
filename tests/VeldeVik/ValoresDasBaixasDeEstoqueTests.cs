/*
 * Checks that four services, when they take stock out, store the value of that exit on their own
 * saved row. Each test seeds a stock through criaEstoque: 100 units worth 1000.00, so 10.00 a
 * unit. It then calls one service in-process with the test session and reads back both the posted
 * SAIDA movement and the service's row. The expected values are the quantity taken out times that
 * unit cost: 30 → 300, 20 → 200 and 40 → 400, and the fuel advance expects an average cost of 10.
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
    /// A value that a job sets on a saved object when it lowers the stock, before it
    /// submits, reaches the object's row.
    /// </summary>
    [Collection("MariaDB")]
    public class ValoresDasBaixasDeEstoqueTests
    {
        /// <summary>
        /// An active year, a location of company 1, a stock item whose group has a stock and a cost
        /// account, 100 units of it in stock for 1000.00 and the closing date; gives the year's,
        /// location's, item's and stock account's ids. <paramref name="extras"/> adds rows once
        /// the accounts are written.
        /// </summary>
        private static int[] criaEstoque(int codigo, Func<global::DataAccess.Context.AppDataContext, int> extras = null)
        {
            // Ambiente.NoBanco runs the lambda against the test database and hands back what it
            // returns, here the five-element id array.
            var ids = Ambiente.NoBanco(db =>
            {
                // The stock and cost accounts take codigo and codigo + 1 as short codes. Each test
                // passes its own base (19200, 19300, 19400, 19500) so codes and names stay apart
                // in the shared database. The tests also rely on this pairing, for example by
                // looking up 19501 as the cost account of base 19500.
                var estoque = new ContaContabilEntity { CodigoReduzido = codigo, Classificacao = "1.9." + codigo, Nome = "ESTOQUE " + codigo, Natureza = "DEBITO", Grau = 3, Ativa = true };
                var custo = new ContaContabilEntity { CodigoReduzido = codigo + 1, Classificacao = "1.9." + (codigo + 1), Nome = "CUSTO " + codigo, Natureza = "DEBITO", Grau = 3, Ativa = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "LOCAL " + codigo, IdUnidadeDeNegocio = 1 };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { estoque, custo });
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                // The closing-date parameter is added only when no row has it yet, because every
                // seed runs against the same database. Its value lies before the seeded year, so
                // the movements here fall after the closing.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                // This submit gives the two accounts their ids, which the group needs. The next
                // submits give the group and then the item their ids in the same way, so the three
                // steps cannot be merged.
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO " + codigo, Ativo = true, IdContaContabil = estoque.Id, IdCustoDespesa = custo.Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = "ITEM " + codigo, Ativo = true, IdGrupo = grupo.Id, IdUnidade = 1 };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // One entry of 100 units for 1000 at the new location gives the item an average
                // cost of 1000 / 100 = 10. Every expected exit value in this class is built on
                // that number.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdItem = item.Id, IdLocal = local.Id, Natureza = "ENTRADA", Quantidade = 100m, Valor = 1000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                db.SubmitChanges();
                // The order is fixed: [0] year, [1] location, [2] item, [3] stock account, [4]
                // whatever extras returns, or 0 without extras. extras runs only after all
                // submits, so it can query the accounts by short code.
                return new[] { ano.Id, local.Id, item.Id, estoque.Id, extras == null ? 0 : extras(db) };
            });
            // Drops whatever is cached under the test database's name after the seed, so that
            // later reads do not reuse values cached before these rows existed.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            return ids;
        }

        /// <summary> The value of the stock exit that the job posted for the item. </summary>
        private static decimal valorDaSaida(int idItem)
        {
            // Single throws when the item has no SAIDA movement or more than one. Each use
            // therefore also proves that exactly one exit was posted.
            return Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Single(m => m.IdItem == idItem && m.Natureza == "SAIDA").Valor);
        }

        /// <summary>
        /// Farm feed inventory: a consumption of 30 units at 10.00 a unit must be valued at 300 on
        /// both the exit and the inventory item.
        /// </summary>
        [Fact]
        public void OInventarioDeRacoesGravaOValorDoConsumoDeCadaItem()
        {
            // Adds a farm, a cost center and the link between them. It also sets
            // RACOES_CONTA_ESTOQUE_GRANJA to 19200, the short code of this seed's stock account.
            // The farm id comes back as ids[4].
            var ids = criaEstoque(19200, db =>
            {
                var granja = new Granja { Nome = "GRANJA 19", Situacao = "Ativa" };
                var centro = new CentroDeCustoEntity { Nome = "GRANJA 19", Ativo = true, IdUnidadeDeNegocio = 1 };
                db.GetTable<Granja>().InsertOnSubmit(granja);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "RACOES_CONTA_ESTOQUE_GRANJA", Valor = "19200" });
                // The farm and the cost center need their ids before the link row can refer to
                // them.
                db.SubmitChanges();
                db.GetTable<CentroDeCustoEmGranja>().InsertOnSubmit(new CentroDeCustoEmGranja { IdGranja = granja.Id, IdCentroDeCusto = centro.Id });
                db.SubmitChanges();
                return granja.Id;
            });
            // The body is written by hand. Doubled braces and doubled quotes are the escapes of an
            // interpolated verbatim string. The year and month match the seeded entry.
            var inventario = $@"{{""IdAnoAgricola"":{ids[0]},""IdLocalDeArmazenagem"":{ids[1]},""IdGranja"":{ids[4]},""Ano"":2026,""Mes"":3,""Itens"":[{{""IdItemDeEstoque"":{ids[2]},""Consumo"":30}}]}}";

            // The service reads the JSON body from a stream, so the test wraps the text in a UTF-8
            // MemoryStream.
            var resposta = new global::VeldeVik.services.RacoesAPIService().SalvaInventarioEmGranja(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(inventario)));

            // Passing Mensagem makes a failed save show the service's own message.
            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(300m, valorDaSaida(ids[2]));
            Assert.Equal(300m, Ambiente.NoBanco(db => db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>().Single(i => i.IdItemDeEstoque == ids[2]).Valor));
        }

        /// <summary>
        /// Livestock feed use: 10 head at 2 units each makes 20 units in total, and 20 × 10.00
        /// gives 200.
        /// </summary>
        [Fact]
        public void OConsumoDeRacoesDaPecuariaGravaOValorDeCadaItem()
        {
            var ids = criaEstoque(19300, db =>
            {
                var pasto = new LocalDePecuariaEntity { IdEmpresa = 1, IdUnidadeDeNegocio = 1, Nome = "PASTO 19", Ativo = true };
                db.GetTable<LocalDePecuariaEntity>().InsertOnSubmit(pasto);
                db.SubmitChanges();
                // The cost center points back at the pasture through Origem and IdOrigem rather
                // than through a link table.
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(new CentroDeCustoEntity { Nome = "PASTO 19", Ativo = true, IdUnidadeDeNegocio = 1, Origem = "Local de pecuária", IdOrigem = pasto.Id });
                db.SubmitChanges();
                return pasto.Id;
            });
            var consumo = $@"{{""IdLocalDePecuaria"":{ids[4]},""DataDeReferencia"":""2026-03-10T00:00:00"",""NumeroDeBois"":10,
                ""Itens"":[{{""IdItemDeEstoque"":{ids[2]},""IdLocalDeArmazenagem"":{ids[1]},""ConsumoPorBoi"":2,""ConsumoTotal"":20}}]}}";

            // Each feed item names its own storage location, here the seeded one, so the exit is
            // taken from that stock.
            var resposta = new global::VeldeVik.services.PecuariaAPIService().SalvaConsumoDeRacoes(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(consumo)));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(200m, valorDaSaida(ids[2]));
            Assert.Equal(200m, Ambiente.NoBanco(db => db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>().Single(i => i.IdItemDeEstoque == ids[2]).Valor));
        }

        /// <summary>
        /// A sale of 40 units at 20.00 (value 800) must lower the stock at cost, 40 × 10.00 = 400,
        /// not at the sale price.
        /// </summary>
        [Fact]
        public void OPedidoDeVendaGravaOValorDaBaixaDeEstoqueDeCadaItem()
        {
            var ids = criaEstoque(19400, db =>
            {
                // CONTA_CONTABIL_CMV is set to 19401, the short code of this seed's cost account.
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "CONTA_CONTABIL_CMV", Valor = "19401" });
                return 0;
            });

            // The returned value is not checked; the result is read back from the exit movement
            // and the order item row.
            new global::VeldeVik.services.VendasService().SalvaPedidoDeVenda(SessaoDeTestes.Id, new PedidoDeVendaDTO
            {
                DataDeEmissao = new DateTime(2026, 3, 10), NumeroDoPedido = "PV19", InfoEmpresa = new PedidoDeVendaDTO.Empresa { Id = 1 }, InfoCliente = new PedidoDeVendaDTO.Cliente { Id = 1 },
                Itens = new System.Collections.Generic.List<PedidoDeVendaDTO.Item> { new PedidoDeVendaDTO.Item { InfoItemDeEstoque = new PedidoDeVendaDTO.ItemDeEstoque { Id = ids[2] },
                    InfoLocalDeArmazenagem = new PedidoDeVendaDTO.LocalDeArmazenagem { Id = ids[1] }, Quantidade = 40m, PrecoUnitario = 20m, Valor = 800m } }
            });

            Assert.Equal(400m, valorDaSaida(ids[2]));
            Assert.Equal(400m, Ambiente.NoBanco(db => db.GetTable<ItemDePedidoDeVendaEntity>().Single(i => i.IdItemDeEstoque == ids[2]).ValorDaBaixaDeEstoque));
        }

        /// <summary>
        /// A fuel advance of 10 units taken from stock must record the stock's average cost, 1000 /
        /// 100 = 10, on the advance row.
        /// </summary>
        [Fact]
        public void OAdiantamentoEmCombustivelGravaOCustoMedio()
        {
            var ids = criaEstoque(19500, db =>
            {
                // The advance account uses the seed's cost account, found by its short code 19501.
                // This works because extras runs after the accounts are submitted.
                var conta = new ContaDeAdiantamentoEntity { IdTitular = 1, Nome = "ADIANTAMENTOS 19", IdEmpresa = 1, IdContaContabil = db.GetTable<ContaContabilEntity>().Single(c => c.CodigoReduzido == 19501).Id, Ativa = true };
                db.GetTable<ContaDeAdiantamentoEntity>().InsertOnSubmit(conta);
                db.SubmitChanges();
                return conta.Id;
            });

            var id = new global::VeldeVik.services.FinanceiroService2().SalvaAdiantamentoAFornecedor(SessaoDeTestes.Id, new AdiantamentoAFornecedorDTO
            {
                IdContaDeAdiantamento = ids[4], IdAnoAgricola = ids[0], Data = new DateTime(2026, 3, 10), DataEHora = new DateTime(2026, 3, 10), Historico = "ADIANTAMENTO 19", NumeroDocumento = "AD19",
                Natureza = "DEBITO", Tipo = "Combustível", IdLocalArmazenagem = ids[1], IdItemDeEstoque = ids[2], Quantidade = 10m, PrecoUnitario = 10m, Valor = 100m, IdUnidadeDeNegocio = 1
            }).Id;

            Assert.Equal(10m, Ambiente.NoBanco(db => db.GetTable<Adiantamento>().Single(a => a.Id == id).CustoMedio));
        }
    }
}
