/*
 * Calls several services' methods in-process with the shared test session and checks the results
 * through the services or directly in the database. Each test seeds what it needs through
 * Ambiente.NoBanco, a manager or a prior service call, and keys on ids or names that no other test
 * in this file uses. Bodies for the JSON APIs are UTF-8 streams built by corpo. The MariaDB
 * collection keeps these tests from running alongside the collection's other tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BusinessObjects.manager;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// Jobs of several services, called in-process through the service classes with a session on the test database.
    /// </summary>
    [Collection("MariaDB")]
    public class TrabalhosDosServicosTests
    {
        [Fact]
        public void ListaBancosIsReadAfterTheServiceReturns()
        {
            // Saved through the manager first; the result is matched by this name, not by the
            // code.
            Ambiente.NoBanco(db => new BancoManager().Salva(new Banco { Codigo = "997", Nome = "BANCO LISTADO" }));

            // The returned sequence is enumerated only by ToList below, after the service call has
            // ended, so it has to stay readable once the call has returned.
            var bancos = new global::VeldeVik.services.FinanceiroService().ListaBancos(SessaoDeTestes.Id);

            Assert.Contains(bancos.ToList(), b => b.Nome == "BANCO LISTADO");
        }

        [Fact]
        public void SalvaGrauDeContaContabilCreatesANewGrade()
        {
            var servico = new global::VeldeVik.services.ContabilidadeGerencialService();
            // The returned DTO carries the id the database assigned; reading it back by that id
            // checks that the 3 digits were stored.
            var grau = servico.SalvaGrauDeContaContabil(SessaoDeTestes.Id, new GrauDeContaContabilDTO { Grau = 9, Digitos = 3 });

            Assert.True(grau.Id > 0);
            Assert.Equal(3, servico.ConsultaGrauDeContaContabil(SessaoDeTestes.Id, grau.Id).Digitos);
        }

        [Fact]
        public void CalculaCustosDeArmazenagemReadsTheFortnightsOfTheRequest()
        {
            var servico = new global::VeldeVik.services.GraosAPIService();
            // The response's Dados is a JSON string holding the new table's Id, deserialized below
            // into IdentificadorDTO to build the next request.
            var tabela = servico.SalvaTabelaDeCustosDeRecepcao(SessaoDeTestes.Id, corpo("{\"A\":0,\"C\":1,\"D\":\"TABELA\",\"E\":true,\"F\":[]}"));

            // The request covers two fortnights within the year and month the assertion filters
            // on, so two cost rows are expected for that month.
            var resposta = servico.CalculaCustosDeArmazenagem(SessaoDeTestes.Id, corpo("{\"IdItemDeEstoque\":9142,\"IdsLocaisDeArmazenagem\":[9142],"
                + "\"QuinzenaInicial\":{\"A\":2024,\"B\":3,\"C\":1},\"QuinzenaFinal\":{\"A\":2024,\"B\":3,\"C\":2},"
                + "\"IdTabelaDeCustosDeRecepcao\":" + JsonConvert.DeserializeObject<IdentificadorDTO>(tabela.Dados).Id + ",\"TaxaDeArmazenagem\":1,\"FormaDeCobrancaDosCustosDeRecepcao\":\"Monetária\"}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(2, Ambiente.NoBanco(db => db.GetTable<CustoDeArmazenagemEntity>().Count(c => c.Ano == 2024 && c.Mes == 3)));
        }

        [Fact]
        public void AStockAdjustmentIsSavedAndDeleted()
        {
            var servico = new global::VeldeVik.services.EstoquesAPIService();
            // An inbound adjustment of 10 units worth 100 for item 9141, with a forecast posting
            // that debits account 1 and credits account 2 by 100.
            var salva = servico.SalvaAjusteDeEstoque(SessaoDeTestes.Id, corpo("{\"DataReferencia\":\"2024-03-05T00:00:00\",\"Historico\":\"AJUSTE\",\"IdItem\":9141,"
                + "\"IdLocal\":9141,\"IdUnidadeDeMedida\":1,\"Natureza\":\"ENTRADA\",\"NumeroDocumento\":\"AJ14\",\"Quantidade\":10,\"Valor\":100,"
                + "\"LancamentoContabil\":{\"DataReferencia\":\"2024-03-05T00:00:00\",\"Historico\":\"AJUSTE\",\"IdEmpresa\":1,\"IsPrevisao\":true,"
                + "\"Origem\":\"MovimentoDeEstoque\",\"Valor\":100,\"Partidas\":[{\"IdContaContabil\":1,\"ValorDebito\":100},{\"IdContaContabil\":2,\"ValorCredito\":100}]}}"));
            Assert.True(salva.IsSucesso, salva.Mensagem);
            // The save's reply isn't used for the id; the row is found by item 9141, and Single
            // also shows that only one was stored.
            var id = Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Single(m => m.IdItem == 9141).Id);

            // The delete body is just the id as JSON text.
            var exclui = servico.ExcluiAjusteDeEstoque(SessaoDeTestes.Id, corpo(id.ToString()));

            Assert.True(exclui.IsSucesso, exclui.Mensagem);
            Assert.False(Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Any(m => m.IdItem == 9141)));
        }

        [Fact]
        public void AnOrdinarySupplierInvoiceIsSavedPostedToPayablesAndDeleted()
        {
            var fornecedor = Ambiente.NoBanco(db =>
            {
                // A supplier account and an expense account, with the accounting closing date in
                // the same submit.
                var contas = new[] { new ContaContabilEntity { CodigoReduzido = 9401, Nome = "FORNECEDORES", Ativa = true }, new ContaContabilEntity { CodigoReduzido = 9402, Nome = "DESPESAS", Ativa = true } };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "2000-01-01" });
                db.SubmitChanges();
                // Submitted after the accounts, because IdContaFornecedor needs the first
                // account's assigned id.
                var entidade = new ClienteFornecedorEntity { Nome = "FORNECEDOR COMUM", Cnpj = "11222333000181", Juridica = true, IsFornecedor = true, Ativo = true, IdContaFornecedor = contas[0].Id };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(entidade);
                db.SubmitChanges();
                return new { entidade.Id, IdContaFornecedor = contas[0].Id, IdContaDespesa = contas[1].Id };
            });
            // An invoice of 80 whose one consumption item, also 80, is classified to the expense
            // account, so item and invoice totals agree.
            var nota = new NotaFiscalDeCompraDTO
            {
                DataDeEmissao = new DateTime(2024, 5, 2), DataDeEntrada = new DateTime(2024, 5, 2), IdAnoAgricola = 1, IdEmpresa = 1, IdFornecedor = fornecedor.Id,
                IdTipoDeEntrada = TipoDeEntradaVO.Compra.Id, NumeroNotaFiscal = 1414, SerieNotaFiscal = "1", SituacaoDeCompraSemOrdem = 1, ValorLiquido = 80m, ValorTotalDosProdutos = 80m,
                Retencoes = new NotaFiscalDeCompraDTO.RetencoesDeImpostos()
            };
            nota.Itens.Add(new NotaFiscalDeCompraDTO.Item
            {
                Destino = "Consumo", Especificacoes = "MATERIAL DE ESCRITORIO", Quantidade = 1m, ValorUnitario = 80m, Valor = 80m, ValorLiquido = 80m,
                ClassificacaoContabil = new ClassificacaoContabilDTO { IdEmpresa = 1, Itens = { new ClassificacaoContabilDTO.Item { IdContaContabil = fornecedor.IdContaDespesa, Valor = 80m } } }
            });
            var servico = new global::VeldeVik.services.ComprasService();

            // The save returns the stored invoice; its id is copied back so the later calls and
            // the final check refer to the stored row.
            nota.Id = servico.SalvaNotaFiscalDeCompra(SessaoDeTestes.Id, nota).Id;
            // Saving posts a partida carrying the supplier, and it has to land on the supplier's
            // own account, not the expense account the item was classified to.
            Assert.Equal(fornecedor.IdContaFornecedor, Ambiente.NoBanco(db => db.GetTable<PartidaContabilEntity>().Single(p => p.IdClienteFornecedor == fornecedor.Id).IdContaContabil));
            // Posts the invoice to payables as one instalment of the full 80, due a month after
            // issue.
            servico.LancaNotasFiscaisDeComprasEmContasAPagar(SessaoDeTestes.Id, new List<NotaFiscalDeCompraDTO> { nota }, new LancamentoDeContasAPagarDTO
            {
                DataEmissao = nota.DataDeEmissao, IdAnoAgricola = 1, IdEmpresa = 1, IdFornecedor = fornecedor.Id, ValorTotal = 80m, NumeroDocumento = "1414", NumeroDeParcelas = 1, IdMoeda = 1,
                Parcelas = new List<LancamentoDeContasAPagarDTO.ParcelaDTO> { new LancamentoDeContasAPagarDTO.ParcelaDTO { Numero = 1, DataVencimento = new DateTime(2024, 6, 2), ValorPrincipal = 80m } }
            });
            // Deleted after being posted to payables; the invoice row has to be gone even with
            // that posting in place.
            servico.ExcluiNotaFiscalDeCompra(SessaoDeTestes.Id, nota, false);

            Assert.False(Ambiente.NoBanco(db => db.GetTable<NotaFiscalDeCompraEntity>().Any(n => n.Id == nota.Id)));
        }

        private static Stream corpo(string json)
        {
            // Same wrapping as the json helper in ServicosFinanceirosTests: the literal's UTF-8
            // bytes in a memory stream.
            return new MemoryStream(Encoding.UTF8.GetBytes(json));
        }
    }
}
