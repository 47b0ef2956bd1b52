/*
 * Calls the services' queries and saves on rows written through Ambiente.NoBanco, using a test
 * session Id and JSON bodies. One test saves a purchase order whose item comes from a requisition.
 * Another lists the service invoices of a bill that is linked to the invoice only through a bill
 * item. A third writes a manual entry with no origin and looks for it in the journal, the expenses
 * by cost centre and the annual income statement. The last saves the first account at a new
 * deepest grade and checks its reduced code; novoGrau makes that grade for the last two tests.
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
using Newtonsoft.Json;
using Tests.BusinessObjects;
using Tests.VeldeVik;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The services' queries with a query inside another, the
    /// reports that must show manual entries (no origin), and the reduced code of the first
    /// account at the deepest grade defined.
    /// </summary>
    [Collection("MariaDB")]
    public class ConsultasEGrausTests
    {
        private static Stream json(object valor)
        {
            // Serialises the value with Json.NET into a UTF-8 stream positioned at its start.
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(valor)));
        }

        /// <summary>A grade deeper than every grade defined and every account: a new chart's deepest.</summary>
        private static int novoGrau(AppDataContext db)
        {
            // The new grade is one past the larger of the deepest grade defined and the deepest
            // grade any account has, and empty tables count as 0; grades up to 4 and accounts up
            // to 5 give 6.
            var grau = Math.Max(db.GetTable<GrauDeContaContabil>().Select(g => (int?)g.Grau).Max() ?? 0, db.GetTable<ContaContabilEntity>().Select(c => (int?)c.Grau).Max() ?? 0) + 1;
            // The grade is defined with two digits and inserted without a submit here.
            db.GetTable<GrauDeContaContabil>().InsertOnSubmit(new GrauDeContaContabil { Grau = grau, Digitos = 2 });
            return grau;
        }

        [Fact]
        public void APurchaseOrderWhoseItemComesFromARequisitionIsSaved()
        {
            var ordem = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA ORDEM 2063" };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FORNECEDOR 2063", Juridica = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                // The company and the supplier, then the requisition, then its item are submitted
                // in turn, because each step needs Ids from the one before.
                db.SubmitChanges();
                var requisicao = new RequisicaoDeCompraEntity { Data = new DateTime(2063, 1, 3), IdEmpresa = empresa.Id, IdUsuario = 1, SituacaoDaRequisicao = "Aprovada", Titulo = "PECAS 2063" };
                db.GetTable<RequisicaoDeCompraEntity>().InsertOnSubmit(requisicao);
                db.SubmitChanges();
                var item = new ItemDeRequisicaoDeCompraEntity { IdRequisicaoDeCompra = requisicao.Id, NomeDoItem = "FILTRO", IdUnidadeDeMedida = 1, Quantidade = 10m, Prioridade = "Normal" };
                db.GetTable<ItemDeRequisicaoDeCompraEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // The origin names both the requisition and its item, for the full requested
                // quantity of 10.
                var origem = new OrdemDeCompraDTO.OrigemDeItem { IdItemDeRequisicao = item.Id, IdRequisicao = requisicao.Id, Quantidade = 10m, QuantidadeRequisitada = 10m };
                // Addresses are empty objects and the instalments an empty list, not null.
                return new OrdemDeCompraDTO
                {
                    Data = new DateTime(2063, 1, 5), TipoDeOrdem = "Compra", IdMoeda = 1,
                    Empresa = new OrdemDeCompraDTO.DadosDaEmpresa { Id = empresa.Id }, Fornecedor = new OrdemDeCompraDTO.DadosDoFornecedor { Id = fornecedor.Id },
                    EnderecoDeEntrega = new OrdemDeCompraDTO.Endereco(), EnderecoDeFaturamento = new OrdemDeCompraDTO.Endereco(), EnderecoDeCobranca = new OrdemDeCompraDTO.Endereco(),
                    Itens = new List<OrdemDeCompraDTO.Item> { new OrdemDeCompraDTO.Item { NomeDoItem = "FILTRO", IdUnidadeDeMedida = 1, Quantidade = 10m, PrecoUnitario = 2m, ValorBruto = 20m, ValorDaCompra = 20m, Origens = new List<OrdemDeCompraDTO.OrigemDeItem> { origem } } },
                    Parcelas = new List<OrdemDeCompraDTO.Parcela>()
                };
            });

            // The order goes in as JSON through the purchasing API service.
            var resposta = new global::VeldeVik.services.ComprasAPIService().SalvaOrdemDeCompra(SessaoDeTestes.Id, json(ordem));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
        }

        [Fact]
        public void TheServiceInvoicesOfABillIncludeThoseBilledThroughItsItems()
        {
            var idNota = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA FATURA 2063" };
                var cliente = new ClienteFornecedorEntity { Nome = "TOMADOR 2063", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                var nota = new NotaFiscalDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "A", NumeroDaNota = 2063, DataDeEmissao = new DateTime(2063, 3, 15), ValorTotalDosServicos = 100m };
                db.GetTable<NotaFiscalDeServicosEntity>().InsertOnSubmit(nota);
                db.SubmitChanges();
                // Bill 92063 is never written itself; only the bill item links it to the invoice,
                // through TipoDeOrigem and IdOrigem.
                db.GetTable<ItemDeFaturaEntity>().InsertOnSubmit(new ItemDeFaturaEntity { IdFatura = 92063, TipoDeOrigem = "NOTA FISCAL DE SERVIÇOS", IdOrigem = nota.Id, Quantidade = 1m, ValorLiquido = 100m });
                return nota.Id;
            });

            // The bill Ids are passed as a JSON array.
            var resposta = new global::VeldeVik.services.ServicosAPIService().ListaNotasDasFaturas(SessaoDeTestes.Id, json(new[] { 92063 }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The one invoice returned is the one the bill item points at.
            Assert.Equal(idNota, JsonConvert.DeserializeObject<List<NotaFiscalDeServicosDTO>>(resposta.Dados).Single().Id);
        }

        [Fact]
        public void TheJournalTheExpensesByCostCentreAndTheAnnualIncomeStatementShowAManualEntry()
        {
            var d = Ambiente.NoBanco(db =>
            {
                // The detail accounts sit at the new grade from novoGrau, and the group account
                // sits one grade above.
                var grau = novoGrau(db);
                var empresa = new EmpresaEntity { Nome = "FAZENDA MANUAL 2063" };
                var ano = new AnoAgricolaEntity { AnoInicial = 2063, AnoFinal = 2064, AnoFormatado = "2063/2064", Ativo = true, DataInicial = new DateTime(2063, 7, 1), DataFinal = new DateTime(2064, 6, 30) };
                var centro = new CentroDeCustoEntity { Nome = "OFICINA 2063", Ativo = true };
                // The group account carries GrupoDoDRE "DESPESAS", which is the name the income
                // statement row is looked up by.
                var sintetica = new ContaContabilEntity { CodigoReduzido = 92060, Classificacao = "9.2063", Nome = "DESPESAS 2063", Natureza = "DEVEDORA", Grau = grau - 1, Ativa = true, GrupoDoDRE = "DESPESAS" };
                var caixa = new ContaContabilEntity { CodigoReduzido = 92062, Classificacao = "9.2063.02", Nome = "CAIXA 2063", Natureza = "DEVEDORA", Grau = grau, Ativa = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { sintetica, caixa });
                db.SubmitChanges();
                // The expense account is written after the group account, whose Id it needs as
                // IdContaMae.
                var despesa = new ContaContabilEntity { CodigoReduzido = 92061, Classificacao = "9.2063.01", Nome = "PECAS 2063", Natureza = "DEVEDORA", Grau = grau, Ativa = true, GrupoDoDRE = "DESPESAS", IsEbitda = true, IdContaMae = sintetica.Id };
                // No Origem or IdOrigem is set, which makes this the manual entry that all three
                // reports must show.
                var lancamento = new LancamentoContabilEntity { IdEmpresa = empresa.Id, IdAnoAgricola = ano.Id, DataReferencia = new DateTime(2063, 9, 15), Historico = "MANUAL", Valor = 250m };
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(despesa);
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                // A debit of 250 on the expense with the cost centre and a credit of 250 on cash;
                // these parts are inserted without a submit in the lambda.
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = despesa.Id, Natureza = "DEBITO", Valor = 250m, IdCentroDeCusto = centro.Id },
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = caixa.Id, Natureza = "CREDITO", Valor = 250m }
                });
                return new { IdLancamento = lancamento.Id, IdEmpresa = empresa.Id, IdAno = ano.Id, IdCentro = centro.Id };
            });
            var sessao = SessaoDeTestes.Id;

            // The journal is asked for the entry's single day.
            var diario = new global::VeldeVik.services.ContabilidadeGerencialService().ConsultaDiario(sessao, new DateTime(2063, 9, 15), new DateTime(2063, 9, 15), false);
            // Expenses run up to the end of that month, for this company and cost centre only.
            var despesas = new global::VeldeVik.services.ContabilidadeGerencialService2().ConsultaRelatorioDeDespesasPorCentroDeCustos(sessao,
                new FiltroDeDespesasPorCentroDeCustosDTO { DataFinal = new DateTime(2063, 9, 30), IdsEmpresas = new List<int> { d.IdEmpresa }, IdsCentrosDeCustos = new List<int> { d.IdCentro } });
            // The income statement covers the whole agricultural year and includes entries without
            // a defined unit.
            var dre = new global::VeldeVik.services.ContabilidadeGerencialAPIService().GeraDemonstrativoDeResultadoAnual(sessao, json(new FiltroDoDemonstrativoDeResultadoAnualDTO
            {
                IdAnoAgricola = d.IdAno, IdsEmpresas = new List<int> { d.IdEmpresa }, IncluirLancamentosSemUnidadeDefinida = true, IdMoeda = 1,
                DataInicial = new DateTime(2063, 7, 1), DataFinal = new DateTime(2064, 6, 30), Grau = "Analítico", Ordem = "Classificação"
            }));

            Assert.Contains(diario.Lancamentos, l => l.Id == d.IdLancamento);
            // There is one group, one item and one value, and that value is the entry's 250.
            Assert.Equal(250m, despesas.Grupos.Single().Itens.Single().Valores.Single());
            Assert.True(dre.IsSucesso, dre.Mensagem);
            // The row is the one named after the group account, totalling 250.
            Assert.Equal(250m, JsonConvert.DeserializeObject<DemonstrativoDeResultadoAnualDTO>(dre.Dados).Detalhes.Single(l => l.NomeDaConta == "DESPESAS").ValorTotal);
        }

        [Fact]
        public void TheFirstAccountAtTheDeepestGradeOfANewChartTakesTheNextReducedCode()
        {
            // Codigo is one past the highest reduced code in use, or 1 when no account has one.
            var novo = Ambiente.NoBanco(db => new { Grau = novoGrau(db), Codigo = (db.GetTable<ContaContabilEntity>().Select(c => (int?)c.CodigoReduzido).Max() ?? 0) + 1 });

            // The account is sent with no CodigoReduzido, so the service has to give it one.
            var resposta = new global::VeldeVik.services.ContabilidadeGerencialAPIService().SalvaContaContabil(SessaoDeTestes.Id,
                json(new ContaContabilDTO { Nome = "PRIMEIRA ANALITICA", Classificacao = "9.9.2063", Natureza = "DEVEDORA", Grau = novo.Grau, Ativa = true }));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The code given is the next one past the highest in use.
            Assert.Equal(novo.Codigo, JsonConvert.DeserializeObject<ContaContabilDTO>(resposta.Dados).CodigoReduzido);
        }
    }
}
