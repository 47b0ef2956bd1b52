/*
 * Checks three service paths against rows seeded through Ambiente.NoBanco. The first is a blank
 * service invoice from ServicosAPIService. The second is a billing from VendasService that posts
 * an accounting entry for a saved sales invoice. The third is two listings of VendasAPIService
 * that read JSON request bodies and return JSON text. Each test seeds its rows, calls the service
 * with the test session, and asserts on the returned text or on the saved entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Vendas;
using Tests.BusinessObjects;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The company's head office reaches the blank service invoice, a sales invoice's item
    /// accounts reach its billing, and the JSON operations read and write DTOBase's DTOs.
    /// </summary>
    [Collection("MariaDB")]
    public class EmpresaNotasEJsonTests
    {
        /// <summary>
        /// Wraps literal JSON text as UTF-8 in a stream for the API operations.
        /// </summary>
        private static Stream json(string texto) => new MemoryStream(Encoding.UTF8.GetBytes(texto));

        [Fact]
        public void BlankServiceInvoiceTakesTheMunicipalityOfTheHeadOffice()
        {
            var idEmpresa = Ambiente.NoBanco(db =>
            {
                var uf = new UnidadeDaFederacaoEntity { Sigla = "PR", Nome = "PARANA" };
                db.GetTable<UnidadeDaFederacaoEntity>().InsertOnSubmit(uf);
                // MunicipioNFSe holds the same IBGE code as the municipality created below.
                var empresa = new EmpresaEntity { Nome = "EMPRESA NFSE", Natureza = "JURIDICA", Ativa = true, MunicipioNFSe = "4106902" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<CfopEntity>().InsertOnSubmit(new CfopEntity { Nome = "PRESTACAO DE SERVICO", UtilizavelEmNFSe = true });
                db.SubmitChanges();
                var municipio = new MunicipioEntity { Nome = "CURITIBA", CodigoIBGE = "4106902", IdEstado = uf.Id };
                db.GetTable<MunicipioEntity>().InsertOnSubmit(municipio);
                db.SubmitChanges();
                // The head-office address (IsSede) links the company to that municipality.
                db.GetTable<EnderecoDeEmpresaEntity>().InsertOnSubmit(new EnderecoDeEmpresaEntity { IdEmpresa = empresa.Id, IdMunicipio = municipio.Id, Logradouro = "RUA XV", IsSede = true });
                return empresa.Id;
            });

            // The body carries only the company Id; everything else comes from the seeded rows.
            var resposta = new global::VeldeVik.services.ServicosAPIService().CriaNotaFiscalDeServicos(SessaoDeTestes.Id, json("{\"IdEmpresa\":" + idEmpresa + "}"));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The returned text must hold the municipality name and the state abbreviation joined
            // by a hyphen.
            Assert.Contains("CURITIBA - PR", resposta.Dados);
        }

        [Fact]
        public void SalesInvoiceIsBilledWithTheRevenueAccountOfItsItems()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA FATURA", Natureza = "JURIDICA", Ativa = true };
                // The revenue account that the invoice item credits; the clients account is tied
                // to the client through IdContaCliente.
                var conta = new ContaContabilEntity { CodigoReduzido = 3101, Classificacao = "3.1.01", Nome = "RECEITA DE VENDAS", Natureza = "C", Grau = 3, Ativa = true };
                var contaCliente = new ContaContabilEntity { CodigoReduzido = 1121, Classificacao = "1.1.21", Nome = "CLIENTES", Natureza = "D", Grau = 3, Ativa = true };
                var unidade = new UnidadeDeNegocioEntity { Nome = "FAZENDA" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { conta, contaCliente });
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE FATURA", Juridica = true, IsCliente = true, Ativo = true, IdContaCliente = contaCliente.Id };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();

                // Saved as the service saves a sales invoice: through its repository.
                var repositorio = new Repositorio();
                // One item of 100 whose credit coding is the revenue account and business unit.
                var nota = new NotaFiscalDeSaidaBO { IdEmpresa = empresa.Id, IdCliente = cliente.Id, NumeroNotaFiscal = "501", DataDeEmissao = new DateTime(2026, 3, 10), TipoDeNotaFiscal = 1, ValorLiquido = 100m, Repositorio = repositorio };
                nota.AdicionaItem(new NotaFiscalDeSaidaBO.Item { Quantidade = 1m, ValorTotal = 100m, ValorLiquido = 100m, CodificacaoDoCredito = new CodificacaoContabilBO { IdContaContabil = conta.Id, IdUnidadeDeNegocio = unidade.Id } });
                repositorio.NotasFiscaisDeSaida.Salva(nota);
                repositorio.SubmitChanges();
                return new { Empresa = empresa.Id, Cliente = cliente.Id, Nota = nota.Id, Conta = conta.Id };
            });

            // A billing of 100 with one item pointing at the saved invoice by TipoDeOrigem and
            // IdOrigem.
            var fatura = new FaturaDTO { IdEmpresa = ids.Empresa, IdCliente = ids.Cliente, DataDeEmissao = new DateTime(2026, 3, 10), TipoDeFatura = "Vendas", ValorTotalBruto = 100m, ValorTotalLiquido = 100m, ValorLiquidoDosItens = 100m };
            fatura.Itens.Add(new FaturaDTO.Item { TipoDeOrigem = "NF DE SAÍDA", IdOrigem = ids.Nota, Especificacao = "NF 501", Quantidade = 1m, ValorBruto = 100m, ValorLiquido = 100m });
            var idFatura = new global::VeldeVik.services.VendasService().SalvaFatura(SessaoDeTestes.Id, fatura).Id;

            // Joins the billing's entries with their partidas on the revenue account, then formats
            // nature and value in memory after ToList. Exactly one credit of 100 yields
            // CREDITO100.
            var creditos = Ambiente.NoBanco(db => (from l in db.GetTable<LancamentoContabilEntity>()
                                                   join p in db.GetTable<PartidaContabilEntity>() on l.Id equals p.IdLancamento
                                                   where l.Origem == "Fatura" && l.IdOrigem == idFatura && p.IdContaContabil == ids.Conta
                                                   select new { p.Natureza, p.Valor }).ToList().Select(p => p.Natureza + p.Valor.ToString("0")).ToList());
            Assert.Equal(new[] { "CREDITO100" }, creditos);
        }

        [Fact]
        public void JsonOperationsReadThePeriodAndWriteTheOrders()
        {
            // The session's user is granted access to the new company so its order can appear in
            // the listing.
            var idUsuario = SessionController.GetSession(SessaoDeTestes.Id).Usuario.Id;
            Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "EMPRESA JSON", Natureza = "JURIDICA", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE JSON", Juridica = true, IsCliente = true, Ativo = true };
                var natureza = new NaturezaDeOperacaoEntity { Descricao = "VENDA" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<NaturezaDeOperacaoEntity>().InsertOnSubmit(natureza);
                db.SubmitChanges();
                db.GetTable<PermissaoDeAcessoAEmpresaEntity>().InsertOnSubmit(new PermissaoDeAcessoAEmpresaEntity { IdUsuario = idUsuario, IdEmpresa = empresa.Id });
                // The order and the invoice are dated inside the month the period filter covers.
                var pedido = new PedidoDeVendaEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, DataDeEmissao = new DateTime(2026, 5, 4), NumeroDoPedido = "PV-77" };
                db.GetTable<PedidoDeVendaEntity>().InsertOnSubmit(pedido);
                db.GetTable<NotaFiscalDeSaidaEntity>().InsertOnSubmit(new NotaFiscalDeSaidaEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, NumeroNotaFiscal = "NF-JSON-88", IdNaturezaDeOperacao = natureza.Id, DataDeEmissao = new DateTime(2026, 5, 6), DataDeSaida = new DateTime(2026, 5, 6), IdTipo = 2, TipoDeNotaFiscal = 1 });
                // The returned value is not used.
                return 0;
            });
            var vendas = new global::VeldeVik.services.VendasAPIService();

            // Empty body, so no filter is applied.
            var pedidos = vendas.ListaPedidosDeVenda(SessaoDeTestes.Id, json("{}"));
            // Period with both bounds marked as considered.
            var notas = vendas.ListaNotasFiscaisDeSaida(SessaoDeTestes.Id, json("{\"Periodo\":{\"DataInicial\":\"2026-05-01T00:00:00\",\"DataFinal\":\"2026-05-31T00:00:00\",\"ConsiderarDataInicial\":true,\"ConsiderarDataFinal\":true}}"));

            Assert.True(pedidos.IsSucesso, pedidos.Mensagem);
            // Matches the exact JSON key and value text of the order number.
            Assert.Contains("\"NumeroDoPedido\":\"PV-77\"", pedidos.Dados);
            Assert.True(notas.IsSucesso, notas.Mensagem);
            Assert.Contains("NF-JSON-88", notas.Dados);
        }
    }
}
