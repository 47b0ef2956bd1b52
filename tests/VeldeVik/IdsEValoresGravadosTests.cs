/*
 * Three tests drive finance and agricultural jobs through the service classes, then read the
 * stored rows back. They check that keys generated during a save were written into the rows that
 * refer to them, and that a value computed during the save was stored. criaContas seeds ledger and
 * bank accounts plus one parameter, then clears the test database's cache. fechamentoContabil adds
 * the closing-date parameter only when it is absent. Each test seeds, calls the service outside
 * NoBanco, and verifies in a separate NoBanco call.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Constants.VO;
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
    /// The ids of new rows and the values computed after a save reach the stored rows
    /// when the jobs run through the services.
    /// </summary>
    [Collection("MariaDB")]
    public class IdsEValoresGravadosTests
    {
        /// <summary>
        /// Three ledger accounts, bank accounts of company 1 on the first two, a parameter and the
        /// closing date; gives the bank accounts' ids and the third ledger account's.
        /// </summary>
        private static int[] criaContas(int codigo, string parametro, string valor)
        {
            // The three accounts get reduced codes codigo, codigo + 1 and codigo + 2.
            var ids = Ambiente.NoBanco(db =>
            {
                // "1.6." + codigo + i is string concatenation from left to right, so codigo 16100
                // with i 1 gives "1.6.161001". The parenthesised sum in Nome is numeric and gives
                // "CONTA 16101".
                var contabeis = Enumerable.Range(0, 3).Select(i => new ContaContabilEntity { CodigoReduzido = codigo + i, Classificacao = "1.6." + codigo + i, Nome = "CONTA " + (codigo + i), Natureza = "DEBITO", Grau = 3, Ativa = true }).ToList();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contabeis);
                // When valor is null, the parameter stores the third account's reduced code, for
                // example "16102" for codigo 16100.
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = parametro, Valor = valor ?? (codigo + 2).ToString() });
                // The closing date is queued before the same SubmitChanges that saves the accounts
                // and the parameter.
                fechamentoContabil(db);
                db.SubmitChanges();
                // Built only after the submit, so the bank accounts can take the generated ledger
                // account ids.
                var bancos = contabeis.Take(2).Select(c => new ContaCorrenteEntity { IdEmpresa = 1, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = c.Nome, IdContaContabil = c.Id, Situacao = "ATIVA" }).ToList();
                db.GetTable<ContaCorrenteEntity>().InsertAllOnSubmit(bancos);
                db.SubmitChanges();
                return new[] { bancos[0].Id, bancos[1].Id, contabeis[2].Id };
            });
            // Clears the cached state after seeding, so the services that follow read the new
            // accounts and parameter.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            return ids;
        }

        /// <summary> The entries' checks ask for the accounting closing date. </summary>
        private static void fechamentoContabil(global::DataAccess.Context.AppDataContext db)
        {
            // The shared database may already hold the closing date from another test; a duplicate
            // is never inserted.
            if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
        }

        [Fact]
        public void ATransferenciaEntreContasLigaSuasMovimentacoesELancamentos()
        {
            // Passing null makes CONTA_CONTABIL_TRANSFERENCIAS hold 16102, the third account's
            // code.
            var contas = criaContas(16100, "CONTA_CONTABIL_TRANSFERENCIAS", null);

            // The assertions take the returned ids positionally: the transfer, then the origin
            // movement, then the destination movement.
            var ids = new global::VeldeVik.services.FinanceiroService().SalvaTransferenciaEntreContas(SessaoDeTestes.Id, new TransferenciaEntreContasDTO
            {
                Data = new DateTime(2026, 3, 2), Descricao = "TRANSFERENCIA 16", NumeroDoDocumento = "T16", Valor = 100m,
                IdTipoDeTransferencia = TipoDeTransferenciaEntreContasVO.TransferenciaMesmaEmpresa.Id,
                MovimentacaoDeOrigem = new MovimentacaoFinanceiraDTO { IdContaCorrente = contas[0] },
                MovimentacaoDeDestino = new MovimentacaoFinanceiraDTO { IdContaCorrente = contas[1] }
            }).Select(i => i.Id).ToList();

            Ambiente.NoBanco(db =>
            {
                var transferencia = db.GetTable<TransferenciaEntreContasEntity>().Single(t => t.Id == ids[0]);
                // The transfer must carry the keys of both movements created in the same save.
                Assert.Equal(new int?[] { ids[1], ids[2] }, new[] { transferencia.IdMovimentacaoFinanceiraDeOrigem, transferencia.IdMovimentacaoFinanceiraDeDestino });
                // Each movement must carry the transfer's key back.
                Assert.Equal(new int?[] { ids[0], ids[0] }, db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.Id == ids[1] || m.Id == ids[2]).Select(m => m.IdTransferencia).ToArray());
                // Sorted, because the query gives no order; each movement must have its own
                // accounting entry under document T16.
                Assert.Equal(new[] { ids[1], ids[2] }, db.GetTable<LancamentoContabilEntity>().Where(l => l.NumeroDocumento == "T16").Select(l => l.IdOrigem).OrderBy(i => i).ToArray());
                return 0;
            });
        }

        [Fact]
        public void OPagamentoDeTitulosLigaOPagamentoEOLancamentoAMovimentacao()
        {
            var contas = criaContas(16200, "HISTORICO_PAGAMENTOS_DE_TITULOS", "PAGAMENTO [NomeDoFornecedor]");
            var idTitulo = Ambiente.NoBanco(db =>
            {
                // A payable of 50 for supplier 1, due on the payment date.
                var titulo = new ContaAPagar { IdEmpresa = 1, IdFornecedor = 1, IdMoeda = 1, Valor = 50m, DataVencimento = new DateTime(2026, 3, 2), DataFluxoDeCaixa = new DateTime(2026, 3, 2) };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                return titulo.Id;
            });
            // A consolidated lot paying the single payable from the first bank account, with 50 of
            // interest classified on the third ledger account.
            var lote = $@"{{""IsConsolidado"":true,""IdEmpresa"":1,""IdEmpresaPagadora"":1,""IdContaSacada"":{contas[0]},""DataDePagamento"":""2026-03-02T00:00:00"",
                ""FormaDePagamento"":""TRANSFERENCIA"",""NumeroDoComprovante"":""P16"",""ClassificacaoJuros"":{{""IdConta"":{contas[2]}}},""ClassificacaoDesconto"":{{}},""ClassificacaoMulta"":{{}},
                ""ClassificacaoOutrosAcrescimos"":{{}},""ClassificacaoVariacaoCambial"":{{}},""TitulosPagos"":[{{""Id"":{idTitulo}}}],
                ""Pagamentos"":[{{""IdContaAPagar"":{idTitulo},""IdMoeda"":1,""IdFornecedor"":1,""NomeDoFornecedor"":""FORNECEDOR"",""ValorDosJuros"":50,""DataVencimento"":""2026-03-02T00:00:00""}}]}}";

            var resposta = new global::VeldeVik.services.FinanceiroAPIService().SalvaPagamentoDeTitulos(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(lote)));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Ambiente.NoBanco(db =>
            {
                var pagamento = db.GetTable<PagamentoDeTitulo>().Single(p => p.IdContaAPagar == idTitulo);
                var movimentacao = db.GetTable<MovimentacaoFinanceiraEntity>().Single(m => m.NumeroDoDocumento == "P16");
                // The payment row and the accounting entry must both point at the single movement
                // stored under P16.
                Assert.Equal(movimentacao.Id, pagamento.IdMovimentacaoFinanceira);
                Assert.Equal(movimentacao.Id, db.GetTable<LancamentoContabilEntity>().Single(l => l.NumeroDocumento == "P16").IdOrigem);
                return 0;
            });
        }
        [Fact]
        public void AFichaDeAplicacaoDeInsumosGravaOValorDeCadaAplicacao()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var estoque = new ContaContabilEntity { CodigoReduzido = 16300, Classificacao = "1.6.300", Nome = "ESTOQUE", Natureza = "DEBITO", Grau = 3, Ativa = true };
                var custo = new ContaContabilEntity { CodigoReduzido = 16301, Classificacao = "1.6.301", Nome = "CUSTO", Natureza = "DEBITO", Grau = 3, Ativa = true };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                var fazenda = new Fazenda { IdEmpresa = 1, Nome = "FAZENDA 16" };
                var cultura = new CulturaEntity { Nome = "SOJA", Ativo = true };
                var centro = new CentroDeCustoEntity { Nome = "LAVOURA 16", Ativo = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { estoque, custo });
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<Fazenda>().InsertOnSubmit(fazenda);
                db.GetTable<CulturaEntity>().InsertOnSubmit(cultura);
                db.GetTable<CentroDeCustoEntity>().InsertOnSubmit(centro);
                fechamentoContabil(db);
                db.SubmitChanges();
                var grupo = new GrupoDeEstoqueEntity { Nome = "DEFENSIVOS 16", Ativo = true, IdContaContabil = estoque.Id, IdCustoDespesa = custo.Id };
                var talhao = new Talhao { IdFazenda = fazenda.Id, IdAnoAgricola = ano.Id, Codigo = "T16", Nome = "T16" };
                db.GetTable<GrupoDeEstoqueEntity>().InsertOnSubmit(grupo);
                db.GetTable<Talhao>().InsertOnSubmit(talhao);
                db.SubmitChanges();
                var item = new ItemDeEstoqueEntity { Nome = "HERBICIDA 16", Ativo = true, IdGrupo = grupo.Id, IdUnidade = 1 };
                // The field's area of 10 matches the area sent in the application sheet.
                var lavoura = new Lavoura { IdAnoAgricola = ano.Id, IdFazenda = fazenda.Id, IdTalhao = talhao.Id, IdCultura = cultura.Id, IdCentroDeCusto = centro.Id, IdEmpresa = 1, Area = 10m };
                db.GetTable<ItemDeEstoqueEntity>().InsertOnSubmit(item);
                db.GetTable<Lavoura>().InsertOnSubmit(lavoura);
                db.SubmitChanges();
                // An entry of 100 units worth 1000 at location 16, which is 10 per unit.
                db.GetTable<MovimentoDeEstoque>().InsertOnSubmit(new MovimentoDeEstoque { IdItem = item.Id, IdLocal = 16, Natureza = "ENTRADA", Quantidade = 100m, Valor = 1000m, Origem = "Compra", DataReferencia = new DateTime(2026, 3, 1), DataEHora = new DateTime(2026, 3, 1), Multiplo = 1 });
                return new[] { ano.Id, fazenda.Id, item.Id, lavoura.Id };
            });
            // Dose 0.5 over an area of 10 gives the total quantity of 5 that is sent.
            var ficha = $@"{{""IdAnoAgricola"":{ids[0]},""IdFazenda"":{ids[1]},""IdLocalDeArmazenagem"":16,""DataDaAplicacao"":""2026-03-05T00:00:00"",""NomeDoAutor"":""SERVICO"",
                ""Aplicacoes"":[{{""IdItemDeEstoque"":{ids[2]},""IdLavoura"":{ids[3]},""Dose"":0.5,""Area"":10,""QuantidadeTotal"":5}}]}}";

            var resposta = new global::VeldeVik.services.ControleAgricolaAPIService().SalvaFichaDeAplicacaoDeInsumos(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(ficha)));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // The expected 50 is 5 units at the 10 per unit of the seeded entry.
            Assert.Equal(50m, Ambiente.NoBanco(db => db.GetTable<AplicacaoDeInsumoEntity>().Single(a => a.IdLavoura == ids[3]).ValorTotal));
        }
    }
}
