/*
 * Calls service methods the way the web API does, with JSON bodies in streams and a test session
 * Id, and checks the keys of the rows they create. Two quotation maps for different suppliers must
 * get distinct keys that their supplier rows carry. Two dispatches, two discards and two invoice
 * links on one packing order must each get their own key. A grain ticket is created, saved again
 * with a changed weight, and then deleted. The json and id helpers wrap the request body and
 * unwrap the Id of a successful answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Entity;
using DataTransfer.DTO;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Tests.VeldeVik;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Keys of new rows as the services save them: the tables whose key the database does not
    /// generate, and the grain tickets, whose BO has a getter-only Id.
    /// </summary>
    [Collection("MariaDB")]
    public class ChavesDeLinhasNovasTests
    {
        private static Stream json(object corpo)
        {
            // Serialises the body with Json.NET and hands it over as a UTF-8 stream positioned at
            // its start.
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(corpo)));
        }

        private static int id(ApiResponseDTO resposta)
        {
            // Fails with the service's own message when the call did not succeed, before Dados is
            // read.
            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Dados holds the JSON of an IdentificadorDTO.
            return JsonConvert.DeserializeObject<IdentificadorDTO>(resposta.Dados).Id;
        }

        [Fact]
        public void NewQuotationMapsTakeTheirOwnIdsAndTheirSuppliersCarryThem()
        {
            var compras = new global::VeldeVik.services.ComprasAPIService();
            // Maps each supplier to the Id returned for the map saved with it; supplier Ids 4101
            // and 4102 are what the rows are later read back by.
            var mapas = new[] { 4101, 4102 }.ToDictionary(fornecedor => fornecedor, fornecedor => id(compras.SalvaMapaDeCotacoes(SessaoDeTestes.Id, json(new MapaDeCotacoesDTO
            {
                DataDeCriacao = new DateTime(2071, 2, 3),
                Titulo = "MAPA " + fornecedor,
                Fornecedores = { new MapaDeCotacoesDTO.FornecedorDTO { IdFornecedor = fornecedor, Sequencia = 1 } }
            }))));

            // Two saves in a row must not share a key.
            Assert.NotEqual(mapas[4101], mapas[4102]);
            // The range 4100 < IdFornecedor < 4103 picks only this test's two supplier rows, each
            // mapped to the map it belongs to.
            var gravados = Ambiente.NoBanco(db => db.GetTable<FornecedorDeMapaDeCotacoesEntity>().Where(f => f.IdFornecedor > 4100 && f.IdFornecedor < 4103).ToDictionary(f => f.IdFornecedor, f => f.IdMapa));
            // Each supplier row carries the Id returned for its own map.
            Assert.Equal(mapas, gravados);
        }

        [Fact]
        public void NewPackingDispatchesDiscardsAndInvoiceLinksTakeTheirOwnIds()
        {
            var ordem = Ambiente.NoBanco(db =>
            {
                // No SubmitChanges is called in the lambda; the order's Id is read from the entity
                // after Ambiente.NoBanco returns.
                var entity = new OrdemDeProducaoPackingEntity { DataDeLancamento = new DateTime(2071, 4, 5) };
                db.GetTable<OrdemDeProducaoPackingEntity>().InsertOnSubmit(entity);
                return entity;
            }).Id;
            var packing = new global::VeldeVik.services.PackingAPIService();

            // One dispatch per plate; each call goes through id, so a failed save stops the test
            // there.
            var expedicoes = new[] { "AAA2071", "BBB2071" }.Select(placa => id(packing.SalvaExpedicao(SessaoDeTestes.Id, json(new ExpedicaoPackingDTO { IdOrdemDeProducao = ordem, DataDeEmissao = new DateTime(2071, 4, 6), PlacaDoVeiculo = placa })))).ToList();
            // Two discards on the same order, each with its own weight.
            var descartes = new[] { 1m, 2m }.Select(peso => id(packing.SalvaDescartes(SessaoDeTestes.Id, json(new DescarteDeMateriaPrimaPackingDTO { IdOrdemDeProducao = ordem, DescartePreLimpeza = peso })))).ToList();
            // Saving the order with two outgoing invoices writes its invoice links; only their
            // count is checked.
            id(packing.SalvaNota(SessaoDeTestes.Id, json(new OrdemDeProducaoPackingDTO
            {
                Id = ordem,
                DataDeLancamento = new DateTime(2071, 4, 5),
                NotasFiscaisDeSaida = { new OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO { IdNotaFiscalDeSaida = 801 }, new OrdemDeProducaoPackingDTO.NotaFiscalDeSaidaDTO { IdNotaFiscalDeSaida = 802 } }
            })));

            // A key of 0 would mean the row never got one.
            Assert.DoesNotContain(0, expedicoes.Concat(descartes));
            Assert.NotEqual(expedicoes[0], expedicoes[1]);
            Assert.NotEqual(descartes[0], descartes[1]);
            // Both invoice links exist for the order.
            Assert.Equal(2, Ambiente.NoBanco(db => db.GetTable<RelacaoNotaFiscalDeSaidaPackingEntity>().Count(r => r.IdOrdemDeProducao == ordem)));
        }

        [Fact]
        public void GrainTicketsAreCreatedChangedAndDeleted()
        {
            // The tuple carries the entities themselves, and their Ids are read after
            // Ambiente.NoBanco returns.
            var (item, local) = Ambiente.NoBanco(db =>
            {
                var soja = new ItemDeEstoqueEntity { Nome = "SOJA DO ROMANEIO", Ativo = true };
                var silo = new LocalDeArmazenagemEntity { Nome = "SILO DO ROMANEIO", ArmazenaGraos = true };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(soja);
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(silo);
                return (soja, silo);
            });
            // Net and clean-dry weights are equal, and the discounts are an empty list rather than
            // null.
            var romaneio = new RomaneioDeEntradaDTO
            {
                DataDaEntrada = new DateTime(2071, 3, 2),
                HoraDaEntrada = new DateTime(2071, 3, 2, 10, 0, 0),
                IdItemDeEstoque = item.Id,
                IdLocalDeArmazenagem = local.Id,
                TipoDeOrigem = "TERCEIROS",
                PesoLiquido = 1000,
                PesoLimpoESeco = 1000,
                Descontos = new List<RomaneioDeEntradaDTO.Desconto>()
            };
            var graos = new global::VeldeVik.services.GraosService();

            // The first save, with Id 0, creates the ticket; the object it returns carries the new
            // Id and TimeStamp.
            var criado = graos.SalvaRomaneioDeEntrada(SessaoDeTestes.Id, romaneio);
            romaneio.Id = criado.Id;
            // With the created ticket's Id and TimeStamp copied into the DTO, the second save
            // changes that row's weight to 1200.
            romaneio.TimeStamp = criado.TimeStamp;
            romaneio.PesoLiquido = 1200;
            graos.SalvaRomaneioDeEntrada(SessaoDeTestes.Id, romaneio);
            Assert.Equal(1200, Ambiente.NoBanco(db => db.GetTable<RomaneioDeEntradaEntity>().Single(r => r.Id == criado.Id).PesoLiquido));

            // The deletion goes through the API service, with the bare Id as the JSON body.
            var exclusao = new global::VeldeVik.services.GraosAPIService().ExcluiRomaneio(SessaoDeTestes.Id, json(criado.Id));
            Assert.True(exclusao.IsSucesso, exclusao.Mensagem);
            // No row with that Id remains.
            Assert.False(Ambiente.NoBanco(db => db.GetTable<RomaneioDeEntradaEntity>().Any(r => r.Id == criado.Id)));
        }
    }
}
