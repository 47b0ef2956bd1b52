/*
 * Seeds a company, a bank, a customer and two receivables of 100.00, each with a bank slip, in one
 * committed unit of work, with a sale entry booked only for the first receivable. It then posts a
 * collection return file as JSON to FinanceiroAPIService.SalvaArquivoDeRetornoDeCobranca,
 * crediting both slips on the same day. A second unit of work checks that only the first
 * receivable got a receipt and a RECEBIMENTO transaction record. The seeding and the checks run
 * through Ambiente.NoBanco, which opens, commits and finalizes a WorkingUnit on the test database
 * each time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Cache;
using DataAccess.Entity;
using Domain.entity;
using Tests.DataAccess;
using Tests.VeldeVik;
using Xunit;

namespace Tests.BusinessObjects
{
    /// <summary>
    /// The receipts of a bank's collection return file, sent to the finance API as a client sends it.
    /// </summary>
    [Collection("MariaDB")]
    public class ArquivoDeRetornoDeCobrancaServiceTests
    {
        [Fact]
        public void OfTwoPaymentsCreditedTheSameDayOnlyTheOneReportingTheOpenPrincipalIsReceived()
        {
            // This date falls after the DATA_FECHAMENTO_CONTABIL of 31/12/2025 seeded below.
            var data = new DateTime(2071, 3, 10);
            // The returned ids are the current account, then the first receivable, then the
            // second; the service call and the assertions use them in that order.
            var ids = Ambiente.NoBanco(db =>
            {
                var contas = new[] { 9711, 9712 }.Select(c => new ContaContabilEntity { CodigoReduzido = c, Classificacao = "9.71." + c, Nome = "CONTA RETORNO " + c, Natureza = "D", Grau = 3, Ativa = true }).ToArray();
                var banco = new Banco { Codigo = "971", Nome = "BANCO DO RETORNO" };
                var cliente = new ClienteFornecedorEntity { Nome = "CLIENTE DO RETORNO", Juridica = true, IsCliente = true, Ativo = true };
                var empresa = new EmpresaEntity { Nome = "EMPRESA DO RETORNO", Natureza = "JURIDICA", Ativa = true };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contas);
                db.GetTable<Banco>().InsertOnSubmit(banco);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<TipoDeOcorrenciaDeCobrancaEntity>().InsertOnSubmit(new TipoDeOcorrenciaDeCobrancaEntity { CodigoDoBanco = "971", CodigoDaOcorrencia = "06", Descricao = "LIQUIDACAO" });
                // Each parameter is inserted only when no row with that name exists, so existing
                // values are kept and no duplicate name is added.
                foreach (var parametro in new[] { new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" }, new ParametroDeSistemaEntity { Nome = "HISTORICO_RECEBIMENTOS_DE_TITULOS", Valor = "RECEBIMENTO [NomeDoCliente]" } })
                    if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == parametro.Nome))
                        db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(parametro);
                // Submitting here gives the new rows their Ids, which the current account and the
                // receivables below refer to.
                db.SubmitChanges();
                var conta = new ContaCorrenteEntity { IdEmpresa = empresa.Id, IdBanco = banco.Id, IdContaContabil = contas[0].Id, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = "CONTA DO RETORNO", Situacao = "ATIVA" };
                var titulos = Enumerable.Range(1, 2).Select(n => new ContaAReceber { Tipo = "NORMAL", IdEmpresa = empresa.Id, IdCliente = cliente.Id, IdAnoAgricola = 1, IdMoeda = 1, ValorPrincipal = 100m,
                    NumeroDocumento = "RETORNO", NumeroParcela = n + "/2", DataVencimento = data, DataFluxoDeCaixa = data }).ToList();
                db.GetTable<ContaCorrenteEntity>().InsertOnSubmit(conta);
                db.GetTable<ContaAReceber>().InsertAllOnSubmit(titulos);
                db.SubmitChanges();
                // The sale's entry of the first receivable, on the customer; the second is never received.
                var venda = new LancamentoContabilEntity { IdEmpresa = empresa.Id, IdAnoAgricola = 1, DataReferencia = data, Historico = "VENDA", Origem = "ContasAReceber", IdOrigem = titulos[0].Id, Valor = 100m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(venda);
                // The NossoNumero values come out as 9710001 and 9710002 (i is 0 and 1), the
                // numbers the JSON details below name.
                db.GetTable<BoletoBancarioEntity>().InsertAllOnSubmit(titulos.Select((t, i) => new BoletoBancarioEntity { IdContaCorrente = conta.Id, IdEmpresa = empresa.Id, IdContaAReceber = t.Id, NossoNumero = "971000" + (i + 1),
                    DataDoDocumento = data, DataDeVencimento = data, Valor = 100m, ValorFinal = 100m }));
                db.SubmitChanges();
                // This entry has no SubmitChanges of its own; NoBanco submits it before
                // committing.
                db.GetTable<PartidaContabilEntity>().InsertOnSubmit(new PartidaContabilEntity { IdLancamento = venda.Id, IdContaContabil = contas[1].Id, Natureza = "DEBITO", Valor = 100m, IdClienteFornecedor = cliente.Id });
                return new[] { conta.Id, titulos[0].Id, titulos[1].Id };
            });
            // Clears the cache kept for the test database, so the service call does not reuse data
            // cached before this seeding.
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            // Both are credited on the same day; the second reports 90.00 of its 100.00 open principal.
            Func<string, string, string> pagamento = (nossoNumero, valor) => "{\"NossoNumero\":\"" + nossoNumero + "\",\"ValorPrincipal\":" + valor + ",\"ValorRecebido\":" + valor
                + ",\"IsPagamento\":true,\"DataDaOcorrencia\":\"10/03/2071\",\"DataDoCredito\":\"11/03/2071\",\"CodigoDaOcorrencia\":\"06\",\"TipoDeOcorrenciaAcbr\":\"toRetornoLiquidado\"}";
            // The file's current account is ids[0], and its details list the 100.00 payment on
            // slip 9710001 first, then the 90.00 payment on slip 9710002.
            var json = "{\"IdContaCorrente\":" + ids[0] + ",\"Sequencia\":1,\"Nome\":\"RETORNO.RET\",\"Detalhes\":[" + pagamento("9710001", "100.00") + "," + pagamento("9710002", "90.00") + "]}";

            var resposta = new global::VeldeVik.services.FinanceiroAPIService().SalvaArquivoDeRetornoDeCobranca(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(json)));

            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            Ambiente.NoBanco(db =>
            {
                // Among the two receivables, only ids[1] may have a receipt, and exactly one.
                Assert.Equal(new[] { ids[1] }, db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == ids[1] || r.IdContaAReceber == ids[2]).Select(r => r.IdContaAReceber).ToArray());
                // The RECEBIMENTO records of CONTAS A RECEBER store the receivable's id as
                // IdOrigem.
                var registrados = db.GetTable<TransacaoRealizada>().Where(t => t.Tela == "CONTAS A RECEBER" && t.Transacao == "RECEBIMENTO").Select(t => t.IdOrigem).ToList();
                Assert.Contains((int?)ids[1], registrados);
                Assert.DoesNotContain((int?)ids[2], registrados);
                // NoBanco needs a result, so the checks return a dummy 0.
                return 0;
            });
        }
    }
}
