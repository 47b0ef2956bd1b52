/*
 * Tests that a payment batch posted to FinanceiroAPIService, the bills read by ContasAPagarReader
 * and the budget report from ContabilidadeGerencialService2 give the stored rows and shown totals
 * that callers expect. The two payment tests share criaPagamento and paga. criaPagamento seeds
 * ledger accounts, bank accounts, system parameters, a year and one bill, then clears the cache.
 * paga builds the JSON batch and posts it to the service as a stream. Each test seeds its own rows
 * under distinct codes, and the MariaDB collection keeps these tests from running in parallel with
 * the rest of that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Cache;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Tests.BusinessObjects;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// A payment batch, the bills it reads back and the budget report give
    /// the stored and shown values that the services' callers expect.
    /// </summary>
    [Collection("MariaDB")]
    public class PagamentosEOrcamentoTests
    {
        /// <summary>
        /// Three ledger accounts, bank accounts of company 1 on the first two (the first with the
        /// given due day), the payments' history, the closing date, a year and a bill of 50.00 in
        /// it; gives the bank accounts', the third ledger account's and the bill's ids.
        /// </summary>
        private static int[] criaPagamento(int codigo, int? diaDeVencimento)
        {
            // The four ids the lambda returns come back through NoBanco, so the caller gets them
            // after the seeding is done.
            var ids = Ambiente.NoBanco(db =>
            {
                // For codigo 22731 the reduced codes are 22731, 22732 and 22733. The
                // classification is built by string concatenation from left to right, so it reads
                // "1.22.227310", "1.22.227311" and "1.22.227312", not a sum.
                var contabeis = Enumerable.Range(0, 3).Select(i => new ContaContabilEntity { CodigoReduzido = codigo + i, Classificacao = "1.22." + codigo + i, Nome = "CONTA " + (codigo + i), Natureza = "DEBITO", Grau = 3, Ativa = true }).ToList();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contabeis);
                // Each parameter is inserted only when no row with that name exists, so a second
                // call of criaPagamento adds no duplicate. The closing date of 31/12/2025 lies
                // before the bill's April 2026 dates.
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "HISTORICO_PAGAMENTOS_DE_TITULOS"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "HISTORICO_PAGAMENTOS_DE_TITULOS", Valor = "PAGAMENTO [NomeDoFornecedor]" });
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                // Submitting here assigns the ledger accounts' ids, which the bank accounts read
                // below.
                db.SubmitChanges();
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                // The year must be submitted before the bill is built, because the bill takes
                // ano.Id.
                db.SubmitChanges();
                // Only the first two ledger accounts become bank accounts. The third stays free to
                // serve as the interest classification.
                var bancos = contabeis.Take(2).Select(c => new ContaCorrenteEntity { IdEmpresa = 1, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = c.Nome, IdContaContabil = c.Id, Situacao = "ATIVA" }).ToList();
                // Only the paying account gets the due day. With null it has none, as in the first
                // test.
                bancos[0].DiaDeVencimento = diaDeVencimento;
                db.GetTable<ContaCorrenteEntity>().InsertAllOnSubmit(bancos);
                var titulo = new ContaAPagar { IdEmpresa = 1, IdFornecedor = 1, IdAnoAgricola = ano.Id, IdMoeda = 1, Valor = 50m, DataVencimento = new DateTime(2026, 4, 30), DataFluxoDeCaixa = new DateTime(2026, 4, 30) };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                // The order of the ids is fixed: [0] paying bank, [1] second bank, [2] interest
                // ledger account, [3] bill. paga and the tests index by it.
                return new[] { bancos[0].Id, bancos[1].Id, contabeis[2].Id, titulo.Id };
            });
            // The cache of the test database is dropped after seeding, so later service calls do
            // not work from entries cached before these rows existed.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            return ids;
        }

        /// <summary>
        /// Pays the bill's 50.00 of interest from the first bank account on the date, as the
        /// screen posts it, with the given classifications.
        /// </summary>
        private static ApiResponseDTO paga(int[] ids, string data, string documento, string classificacoes)
        {
            // Doubled braces are literal JSON braces inside the interpolated string.
            // classificacoes is spliced in raw, so it must be comma-separated JSON members without
            // outer braces. data must be yyyy-MM-dd, because "T00:00:00" is appended to it.
            var lote = $@"{{""IsConsolidado"":true,""IdEmpresa"":1,""IdEmpresaPagadora"":1,""IdContaSacada"":{ids[0]},""DataDePagamento"":""{data}T00:00:00"",
                ""FormaDePagamento"":""TRANSFERENCIA"",""NumeroDoComprovante"":""{documento}"",{classificacoes},""TitulosPagos"":[{{""Id"":{ids[3]}}}],
                ""Pagamentos"":[{{""IdContaAPagar"":{ids[3]},""IdMoeda"":1,""IdFornecedor"":1,""NomeDoFornecedor"":""FORNECEDOR"",""ValorDosJuros"":50,""DataVencimento"":""{data}T00:00:00""}}]}}";
            // The batch is sent as a UTF-8 stream under the test session, the way a request body
            // reaches the service.
            return new global::VeldeVik.services.FinanceiroAPIService().SalvaPagamentoDeTitulos(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(lote)));
        }

        /// <summary>
        /// Only the interest classification is sent. The payment must still succeed and leave
        /// exactly one payment row for the bill.
        /// </summary>
        [Fact]
        public void UmPagamentoSoComJurosDispensaAsClassificacoesDosOutrosAcrescimos()
        {
            var ids = criaPagamento(22731, null);

            var resposta = paga(ids, "2026-04-30", "P22A", $@"""ClassificacaoJuros"":{{""IdConta"":{ids[2]}}}");

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Assert.Equal(1, Ambiente.NoBanco(db => db.GetTable<PagamentoDeTitulo>().Count(p => p.IdContaAPagar == ids[3])));
        }

        [Fact]
        public void OVencimentoDaMovimentacaoVaiAoDiaDaContaNoMesSeguinte()
        {
            // Due day 31 on the paying account, paid on 30 April 2026.
            var ids = criaPagamento(22741, 31);

            // The other classifications are present here, but as empty objects.
            var resposta = paga(ids, "2026-04-30", "P22B", $@"""ClassificacaoJuros"":{{""IdConta"":{ids[2]}}},""ClassificacaoDesconto"":{{}},""ClassificacaoMulta"":{{}},
                ""ClassificacaoOutrosAcrescimos"":{{}},""ClassificacaoVariacaoCambial"":{{}}");

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            // Day 31 is the 30th in April; ten days of grace take it to May, whose 31st it is.
            Assert.Equal(new DateTime(2026, 5, 31), Ambiente.NoBanco(db => db.GetTable<MovimentacaoFinanceiraEntity>().Single(m => m.NumeroDoDocumento == "P22B").DataVencimento.Date));
        }

        /// <summary>
        /// One bill has a null type and the other has "NF". Both must be listed, and only "NF"
        /// appears among the types.
        /// </summary>
        [Fact]
        public void AsContasAPagarSemTipoSaoListadas()
        {
            var ids = Ambiente.NoBanco(db =>
            {
                // A fresh company, supplier and currency, so the bills do not rest on rows with id
                // 1.
                var empresa = new EmpresaEntity { Nome = "EMPRESA 22", Natureza = "JURIDICA", Ativa = true };
                var fornecedor = new ClienteFornecedorEntity { Nome = "FORNECEDOR 22", Juridica = true, IsFornecedor = true, Ativo = true };
                var moeda = new MoedaEntity { Nome = "REAL 22", Simbolo = "R$" };
                var ano = new AnoAgricolaEntity { AnoInicial = 2026, AnoFinal = 2027, AnoFormatado = "2026/2027", Ativo = true, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2027, 12, 31) };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(fornecedor);
                db.GetTable<MoedaEntity>().InsertOnSubmit(moeda);
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.SubmitChanges();
                // The null and "NF" types yield two bills that differ only in Tipo, inserted in
                // that order.
                var titulos = new[] { null, "NF" }.Select(tipo => new ContaAPagar { IdEmpresa = empresa.Id, IdFornecedor = fornecedor.Id, IdAnoAgricola = ano.Id, IdMoeda = moeda.Id, ValorPrincipal = 50m, Tipo = tipo, DataVencimento = new DateTime(2026, 4, 30), DataFluxoDeCaixa = new DateTime(2026, 4, 30) }).ToList();
                db.GetTable<ContaAPagar>().InsertAllOnSubmit(titulos);
                db.SubmitChanges();
                return titulos.Select(t => t.Id).ToList();
            });

            var contas = Ambiente.NoBanco(db => new ContasAPagarReader().ListaContasAPagar(ids));

            // The listing must return both bills, in the order their ids were passed.
            Assert.Equal(ids, contas.Itens.Select(i => i.Id).ToList());
            // The null type contributes no entry to Tipos, so only "NF" remains.
            Assert.Equal(new[] { "NF" }, contas.Tipos.Values.Select(t => t.Nome).ToArray());
        }

        [Fact]
        public void OTotalOrcadoDoIndicadorSomaOSaldoInicialDasContas()
        {
            var idBudget = Ambiente.NoBanco(db =>
            {
                // The year 2072/2073 lies far from the other tests' dates.
                var ano = new AnoAgricolaEntity { AnoInicial = 2072, AnoFinal = 2073, AnoFormatado = "2072/2073", Ativo = true, DataInicial = new DateTime(2072, 7, 1), DataFinal = new DateTime(2073, 6, 30) };
                // Two budget accounts: the DESPESA one carries the only verba, and the INDICADOR
                // one has none of its own.
                var conta = new ContaDoBudgetEntity { Nome = "VERBA 22", Grau = 1, Ordem = 22701, Natureza = "DESPESA" };
                var indicador = new ContaDoBudgetEntity { Nome = "INDICADOR 22", Grau = 1, Ordem = 22702, Natureza = "INDICADOR" };
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<ContaDoBudgetEntity>().InsertAllOnSubmit(new[] { conta, indicador });
                db.SubmitChanges();
                var budget = new BudgetBO();
                budget.Atualiza(new BudgetDTO
                {
                    Titulo = "BUDGET 22",
                    IdAnoAgricola = ano.Id,
                    IdsEmpresas = new List<int>(),
                    IdsUnidadesDeNegocio = new List<int>(),
                    Verbas = new List<BudgetDTO.Verba>
                    {
                        new BudgetDTO.Verba { IdConta = conta.Id, ValorInicial = 40m, Valor01 = 100m, ValorTotal = 140m, VerbasSubordinadas = new List<BudgetDTO.Verba>() }
                    }
                });
                new BudgetRepository().SalvaBudget(budget);
                return budget.Id;
            });

            // The report is read back through the service under the test session, by the saved
            // budget's id.
            var relatorio = new global::VeldeVik.services.ContabilidadeGerencialService2().ConsultaBudgetOrcadoRealizado(SessaoDeTestes.Id, idBudget);

            var verba = relatorio.Verbas.Single(v => v.DescricaoDaConta == "INDICADOR 22");
            // The indicator line has no verba of its own, yet it shows the initial 40 as realized.
            Assert.Equal(40m, verba.ValorRealizadoTotal);
            // It shows the verba's total of 140 as budgeted.
            Assert.Equal(140m, verba.ValorOrcadoTotal);
        }
    }
}
