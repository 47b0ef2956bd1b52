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
    /// Issue 16: the ids of new rows and the values computed after a save reach the stored rows
    /// when the jobs run through the services.
    /// </summary>
    [Collection("MariaDB")]
    public class Issue16IdsEValoresTests
    {
        /// <summary>
        /// Three ledger accounts, bank accounts of company 1 on the first two, a parameter and the
        /// accounting closing date; gives the bank accounts' ids and the third ledger account's.
        /// </summary>
        private static int[] criaContas(int codigo, string parametro, string valor)
        {
            var ids = Ambiente.NoBanco(db =>
            {
                var contabeis = Enumerable.Range(0, 3).Select(i => new ContaContabilEntity { CodigoReduzido = codigo + i, Classificacao = "1.6." + codigo + i, Nome = "CONTA " + (codigo + i), Natureza = "DEBITO", Grau = 3, Ativa = true }).ToList();
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(contabeis);
                db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = parametro, Valor = valor ?? (codigo + 2).ToString() });
                if (!db.GetTable<ParametroDeSistemaEntity>().Any(p => p.Nome == "DATA_FECHAMENTO_CONTABIL"))
                    db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(new ParametroDeSistemaEntity { Nome = "DATA_FECHAMENTO_CONTABIL", Valor = "31/12/2025" });
                db.SubmitChanges();
                var bancos = contabeis.Take(2).Select(c => new ContaCorrenteEntity { IdEmpresa = 1, TipoDeConta = "BANCO CONTA MOVIMENTO", Nome = c.Nome, IdContaContabil = c.Id, Situacao = "ATIVA" }).ToList();
                db.GetTable<ContaCorrenteEntity>().InsertAllOnSubmit(bancos);
                db.SubmitChanges();
                return new[] { bancos[0].Id, bancos[1].Id, contabeis[2].Id };
            });
            CacheProvider.RemoveCache(BancoDeTestes.Nome);
            return ids;
        }

        [Fact]
        public void ATransferenciaEntreContasLigaSuasMovimentacoesELancamentos()
        {
            var contas = criaContas(16100, "CONTA_CONTABIL_TRANSFERENCIAS", null);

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
                Assert.Equal(new int?[] { ids[1], ids[2] }, new[] { transferencia.IdMovimentacaoFinanceiraDeOrigem, transferencia.IdMovimentacaoFinanceiraDeDestino });
                Assert.Equal(new int?[] { ids[0], ids[0] }, db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.Id == ids[1] || m.Id == ids[2]).Select(m => m.IdTransferencia).ToArray());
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
                var titulo = new ContaAPagar { IdEmpresa = 1, IdFornecedor = 1, IdMoeda = 1, Valor = 50m, DataVencimento = new DateTime(2026, 3, 2), DataFluxoDeCaixa = new DateTime(2026, 3, 2) };
                db.GetTable<ContaAPagar>().InsertOnSubmit(titulo);
                db.SubmitChanges();
                return titulo.Id;
            });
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
                Assert.Equal(movimentacao.Id, pagamento.IdMovimentacaoFinanceira);
                Assert.Equal(movimentacao.Id, db.GetTable<LancamentoContabilEntity>().Single(l => l.NumeroDocumento == "P16").IdOrigem);
                return 0;
            });
        }
    }
}
