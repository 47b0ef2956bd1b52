/*
 * Four database tests, each against a different piece of the business layer: a service-invoice
 * exporter, the posting of service receipts on an invoice, the stock-movement manager and the
 * finance API service. Each test seeds rows inside one Ambiente.NoBanco call, runs the code under
 * test, and then reads the outcome back, either from the returned object or in a later NoBanco
 * call. After seeding, the receipt and payment tests clear the test database's entry in
 * CacheProvider before the code under test runs. The closing-date parameter is inserted only when
 * no row with that name exists yet, so the tests share it with whatever else ran first in the
 * collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BusinessObjects.exportador;
using BusinessObjects.manager;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using Infra.Type;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The exporter, managers and jobs of BusinessObjects export, post and refuse what
    /// their input gives.
    /// </summary>
    [Collection("MariaDB")]
    public class ExportadorManagersEJobsTests
    {
        /// <summary>
        /// Pads to ten integer digits and two decimals. Under a culture whose decimal separator is
        /// a comma, 10m becomes "0000000010,00" and then "000000001000", twelve digits with implied
        /// cents. Under a culture with a period separator, the Replace does nothing and the point
        /// stays.
        /// </summary>
        private static string valor(decimal v)
        {
            return v.ToString("0000000000.00").Replace(",", "");
        }

        [Fact]
        public void OExportadorCordilheiraGravaACsllRetidaDaPropriaCsll()
        {
            var exportacao = Ambiente.NoBanco(db =>
            {
                var empresa = new EmpresaEntity { Nome = "FAZENDA CORDILHEIRA 22" };
                var cliente = new ClienteFornecedorEntity { Nome = "TOMADOR 22", Cnpj = "12.345.678/0001-95", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                // Generated keys are read only after SubmitChanges, so empresa.Id and cliente.Id
                // must be submitted before the taxes and the invoice that refer to them are built.
                db.SubmitChanges();
                var csll = new ImpostoEntity { Nome = "CSLL", Ativo = true, IdEmpresa = empresa.Id };
                var irpj = new ImpostoEntity { Nome = "IRPJ", Ativo = true, IdEmpresa = empresa.Id };
                var nota = new NotaFiscalDeServicosEntity { IdEmpresa = empresa.Id, IdCliente = cliente.Id, Serie = "A", NumeroDaNota = 2201, DataDeEmissao = new DateTime(2026, 5, 15), ValorTotalDosServicos = 1000m };
                db.GetTable<ImpostoEntity>().InsertAllOnSubmit(new[] { csll, irpj });
                db.GetTable<NotaFiscalDeServicosEntity>().InsertOnSubmit(nota);
                db.SubmitChanges();
                // The two retained amounts differ, 10 for CSLL and 15 for IRPJ, so the assertion
                // can tell whether the CSLL field took its own tax's amount rather than the other
                // one.
                db.GetTable<ImpostoDeNotaEntity>().InsertAllOnSubmit(new[]
                {
                    new ImpostoDeNotaEntity { TipoDeNota = "Serviços", IdNota = nota.Id, IdImposto = csll.Id, Aliquota = 1m, BaseDeCalculoDoImposto = 1000m, ValorRetido = 10m },
                    new ImpostoDeNotaEntity { TipoDeNota = "Serviços", IdNota = nota.Id, IdImposto = irpj.Id, Aliquota = 1.5m, BaseDeCalculoDoImposto = 1000m, ValorRetido = 15m }
                });
                db.SubmitChanges();

                // The reference month, May 2026, contains the invoice's issue date of 15 May 2026,
                // so the invoice falls inside the export.
                return new ExportadorDeNotasFiscaisDeServicosCordilheira().Exporta(new ExportacaoDeNotasFiscaisDeServicos { IdEmpresa = empresa.Id, AnoDeReferencia = 2026, MesDeReferencia = 5 });
            });

            // The retained CSLL field follows the (always zero) retained PIS field and comes before
            // the 50 blanks of the remarks.
            var linha = Assert.Single(exportacao.NotasFiscais);
            // Assert.Single above already requires exactly one exported line. Under a
            // comma-separator culture, the expected text is twelve zeros, then "000000001000",
            // then fifty spaces.
            Assert.Contains(new string('0', 12) + valor(10m) + new string(' ', 50), linha);
        }

        [Fact]
        public void ORestoDoRateioDoDescontoDoReciboVaiParaODebitoDeDesconto()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var contaCliente = new ContaContabilEntity { CodigoReduzido = 22111, Classificacao = "1.22.101", Nome = "CLIENTES 22", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var contaDesconto = new ContaContabilEntity { CodigoReduzido = 22112, Classificacao = "3.22.102", Nome = "DESCONTOS CONCEDIDOS 22", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var contaReceita = new ContaContabilEntity { CodigoReduzido = 22113, Classificacao = "4.22.103", Nome = "RECEITA DE SERVICOS 22", Natureza = "CREDORA", Grau = 3, Ativa = true };
                var unidade = new UnidadeDeNegocioEntity { Nome = "FAZENDA 22" };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { contaCliente, contaDesconto, contaReceita });
                db.GetTable<UnidadeDeNegocioEntity>().InsertOnSubmit(unidade);
                // Guarded because another test in the shared collection may already have inserted
                // the closing date; a second row with the same name is never added.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                // The parameter holds "22112", the reduced code of contaDesconto. The assertion on
                // the discount debits therefore looks up that account by its Id.
                new ParametroDeSistemaRepository().AtualizaParametro("CONTA_CONTABIL_DESCONTOS_CONCEDIDOS", "22112");
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE DO RECIBO 22", Juridica = true, IsCliente = true, Ativo = true, IdContaCliente = contaCliente.Id };
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.SubmitChanges();
                var recibo = new ReciboDeServicosEntity { IdEmpresa = 1, IdCliente = cliente.Id, DataDeEmissao = new DateTime(2026, 6, 10), DataDeVencimento = new DateTime(2026, 6, 20), ValorDoDesconto = 10m };
                db.GetTable<ReciboDeServicosEntity>().InsertOnSubmit(recibo);
                db.SubmitChanges();
                // 10.00 over three items of 100.00 gives 3.33 each, leaving 0.01 to place.
                foreach (var descricao in new[] { "PLANTIO", "COLHEITA", "TRANSPORTE" })
                    db.GetTable<ItemDeReciboDeServicosEntity>().InsertOnSubmit(new ItemDeReciboDeServicosEntity { IdRecibo = recibo.Id, IdContaCredito = contaReceita.Id, IdUnidadeDeNegocio = unidade.Id, Descricao = descricao, Valor = 100m });
                return new[] { cliente.Id, recibo.Id, contaDesconto.Id };
            });
            // Drops the cached state for the test database after seeding, before the posting code
            // reads accounts and parameters.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);

            // An invoice with one item whose origin type and IdOrigem point the posting code at
            // the seeded receipt.
            var fatura = new FaturaDTO { IdEmpresa = 1, IdCliente = ids[0], NomeDoCliente = "CLIENTE DO RECIBO 22", DataDeEmissao = new DateTime(2026, 6, 10) };
            fatura.Itens.Add(new FaturaDTO.Item { TipoDeOrigem = "RECIBO DE SERVIÇOS", IdOrigem = ids[1] });
            Ambiente.NoBanco(db =>
            {
                // The posting runs inside NoBanco; the lambda returns 0 only because NoBanco
                // expects a function with a result.
                new ContabilizadorDeFaturas(new Repositorio()).ContabilizaRecibosDeServicos(fatura);
                return 0;
            });

            // Single() fails unless exactly one entry is listed for the receipt's origin and id.
            var lancamento = Ambiente.NoBanco(db => new LancamentoContabilRepository().Lista("Recibo de Serviços", ids[1]).Single());
            // Both sides total the gross 300 of the three items. With 10 on the discount account,
            // 290 of the debit side is left for the other debits.
            Assert.Equal(300m, lancamento.Debitos.Sum(p => p.ValorDebito.Value));
            Assert.Equal(300m, lancamento.Creditos.Sum(p => p.ValorCredito.Value));
            // The shares of 3.33 sum to only 9.99, so the discount debits reach 10.00 only if the
            // leftover 0.01 is placed on the discount account.
            Assert.Equal(10m, lancamento.Debitos.Where(p => p.IdContaContabil == ids[2]).Sum(p => p.ValorDebito.Value));
            // Every credit keeps its item's full 100, so the discount is not taken off the revenue
            // side.
            Assert.All(lancamento.Creditos, p => Assert.Equal(100m, p.ValorCredito.Value));
        }

        [Fact]
        public void ExcluirAEntradaDeQueUmaSaidaDependeERecusado()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var estoque = new ContaContabilEntity { CodigoReduzido = 22201, Classificacao = "1.22.201", Nome = "ESTOQUE 22", Natureza = "DEBITO", Grau = 3, Ativa = true };
                var custo = new ContaContabilEntity { CodigoReduzido = 22202, Classificacao = "1.22.202", Nome = "CUSTO 22", Natureza = "DEBITO", Grau = 3, Ativa = true };
                var local = new LocalDeArmazenagemEntity { IdEmpresa = 1, Nome = "LOCAL 22", IdUnidadeDeNegocio = 1 };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { estoque, custo });
                db.GetTable<LocalDeArmazenagemEntity>().InsertOnSubmit(local);
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "GRUPO 22", Ativo = true, IdContaContabil = estoque.Id, IdCustoDespesa = custo.Id };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = "ITEM 22", Ativo = true, IdGrupo = grupo.Id, IdUnidade = 1 };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.SubmitChanges();
                // Entry of 100 on 1 March, then an exit of 60 on 5 March, for the same item and
                // location.
                var entrada = new MovimentoDeEstoque { IdItem = item.Id, IdLocal = local.Id, Natureza = "ENTRADA", Quantidade = 100m, Valor = 1000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 };
                var saida = new MovimentoDeEstoque { IdItem = item.Id, IdLocal = local.Id, Natureza = "SAIDA", Quantidade = 60m, Valor = 600m, Origem = "Requisição", DataReferencia = new DateTime(2026, 3, 5), DataEHora = new DateTime(2026, 3, 5), Multiplo = 1 };
                db.GetTable<MovimentoDeEstoque>().InsertAllOnSubmit(new[] { entrada, saida });
                db.SubmitChanges();
                return entrada.Id;
            });

            // The exit of 60 would leave the balance at -60 once the entry of 100 is gone.
            var erro = Assert.Throws<Exception>(() => Ambiente.NoBanco(db =>
                new MovimentoDeEstoqueManager().Salva(new MovimentoDeEstoque { Id = ids, State = State.Removed })));
            Assert.Contains("Estoque insuficiente", erro.Message);
            // A fresh NoBanco call confirms that the refused removal left the entry row in place.
            Assert.True(Ambiente.NoBanco(db => db.GetTable<MovimentoDeEstoque>().Any(m => m.Id == ids)));
        }
        [Fact]
        public void CadaParcelaDeUmLoteNaoConsolidadoGravaOProprioFornecedor()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                // The codes are 22301 and 22302, with classifications "1.22.300" and "1.22.301".
                // The first account backs the bank account; the second receives the interest.
                var contabeis = Enumerable.Range(0, 2).Select(i => new ContaContabilEntity { CodigoReduzido = 22301 + i, Classificacao = "1.22.30" + i, Nome = "CONTA " + (22301 + i), Natureza = "DEBITO", Grau = 3, Ativa = true }).ToList();
                var fornecedores = new[] { "FORNECEDOR A 22", "FORNECEDOR B 22" }.Select(n => new ClienteFornecedorEntity { Nome = n, Juridica = true, IsFornecedor = true, Ativo = true }).ToList();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contabeis);
                db.GetTable<ClienteFornecedorEntity>().InsertAllOnSubmit(fornecedores);
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                // The payment history template carries the [NomeDoFornecedor] placeholder.
                new ParametroDeSistemaRepository().AtualizaParametro("HISTORICO_PAGAMENTOS_DE_TITULOS", "PAGAMENTO [NomeDoFornecedor]");
                var banco = new ContaCorrenteEntity { IdEmpresa = 1, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = "BANCO 22", IdContaContabil = contabeis[0].Id, Situacao = "ATIVA" };
                // One payable of 50 per supplier, in the same order as the suppliers list.
                var titulos = fornecedores.Select(f => new ContaAPagar { IdEmpresa = 1, IdFornecedor = f.Id, IdMoeda = 1, Valor = 50m, DataVencimento = new DateTime(2026, 3, 2), DataFluxoDeCaixa = new DateTime(2026, 3, 2) }).ToList();
                db.GetTable<ContaCorrenteEntity>().InsertOnSubmit(banco);
                db.GetTable<ContaAPagar>().InsertAllOnSubmit(titulos);
                db.SubmitChanges();
                // The layout is bank, interest account, payable A, payable B, supplier A, supplier
                // B. The pagamento lambda indexes ids[2 + i] and ids[4 + i] on that order.
                return new[] { banco.Id, contabeis[1].Id, titulos[0].Id, titulos[1].Id, fornecedores[0].Id, fornecedores[1].Id };
            });
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            // Builds the i-th payment's JSON. "AB"[i] picks the letter so the name matches the
            // seeded supplier. In this verbatim interpolated string, doubled quotes and doubled
            // braces come out as literal characters.
            Func<int, string> pagamento = i => $@"{{""IdContaAPagar"":{ids[2 + i]},""IdMoeda"":1,""IdFornecedor"":{ids[4 + i]},""NomeDoFornecedor"":""FORNECEDOR {"AB"[i]} 22"",""ValorDosJuros"":50,""DataVencimento"":""2026-03-02T00:00:00""}}";
            // A non-consolidated lot that pays both payables from the seeded bank account, with
            // the interest classified on the second ledger account and one installment.
            var lote = $@"{{""IsConsolidado"":false,""IdEmpresa"":1,""IdEmpresaPagadora"":1,""IdContaSacada"":{ids[0]},""DataDePagamento"":""2026-03-02T00:00:00"",
                ""FormaDePagamento"":""TRANSFERENCIA"",""NumeroDoComprovante"":""P22"",""ClassificacaoJuros"":{{""IdConta"":{ids[1]}}},""ClassificacaoDesconto"":{{}},""ClassificacaoMulta"":{{}},
                ""ClassificacaoOutrosAcrescimos"":{{}},""ClassificacaoVariacaoCambial"":{{}},""TitulosPagos"":[{{""Id"":{ids[2]}}},{{""Id"":{ids[3]}}}],
                ""Parcelamento"":{{""NumeroDeParcelas"":""1"",""ValorTotal"":100,""Parcelas"":[{{""Numero"":1,""Valor"":100,""Vencimento"":""2026-04-02T00:00:00""}}]}},
                ""Pagamentos"":[{pagamento(0)},{pagamento(1)}]}}";

            // The service takes the session id and the request body as a UTF-8 stream, the way a
            // host would pass it.
            var resposta = new global::VeldeVik.services.FinanceiroAPIService().SalvaPagamentoDeTitulos(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(lote)));

            // The service's message is passed along so that a failure reports why the save was
            // refused.
            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The movements are ordered by Id, so the expected order, A then B, also requires the
            // movements to be stored in payment order.
            var movimentacoes = Ambiente.NoBanco(db => db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.NumeroDoDocumento == "P22").OrderBy(m => m.Id).ToList()
                .Select(m => m.IdClienteFornecedor + ":" + m.NomeFavorecido).ToList());
            Assert.Equal(new[] { ids[4] + ":FORNECEDOR A 22", ids[5] + ":FORNECEDOR B 22" }, movimentacoes);
        }
    }
}
