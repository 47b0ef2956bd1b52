/*
 * Runs two service calls against the MariaDB test database. One saves the cancellation of a
 * pending approval and checks the stored row; the other inserts a two-line IRPF entry and reads
 * the ledger of the debited account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DataAccess.Entity;
using DataTransfer.DTO;
using Tests.BusinessObjects;
using Xunit;
using VO = global::Constants.VO;

namespace Tests.VeldeVik
{
    /// <summary>
    /// An answered approval request saved without an
    /// evaluator, and the amount of an IRPF ledger line whose credit holds zero.
    /// </summary>
    [Collection("MariaDB")]
    public class AprovacoesERazaoDoIRPFTests
    {
        [Fact]
        public void CancelingAPendingApprovalRequestWithoutAnEvaluatorSavesIt()
        {
            // NoBanco runs the lambda against a data context and hands back its result. The Id is
            // read only after SubmitChanges has stored the row.
            var id = Ambiente.NoBanco(db =>
            {
                var aprovacao = new AprovacaoEntity { IdEmpresa = 1, IdUsuarioSolicitante = 1, DataDaSolicitacao = new DateTime(2026, 3, 10), CodigoDaOperacao = VO.OperacaoAAprovarVO.AjusteDeEstoque.Codigo, CodigoDaSituacao = VO.SituacaoDeAprovacaoVO.Pendente.Codigo };
                db.GetTable<AprovacaoEntity>().InsertOnSubmit(aprovacao);
                db.SubmitChanges();
                return aprovacao.Id;
            });
            var cancelamento = $@"{{""A"":{id},""I"":{VO.SituacaoDeAprovacaoVO.Cancelada.Codigo}}}";

            var resposta = new global::VeldeVik.services.AdministracaoAPIService().SalvaAprovacao(SessaoDeTestes.Id, new MemoryStream(Encoding.UTF8.GetBytes(cancelamento)));

            // The service's message is used as the failure text.
            Assert.True(resposta.IsSucesso, resposta.Mensagem);
            var gravada = Ambiente.NoBanco(db => db.GetTable<AprovacaoEntity>().Single(a => a.Id == id));
            Assert.Equal(VO.SituacaoDeAprovacaoVO.Cancelada.Codigo, gravada.CodigoDaSituacao);
            // The evaluator stays null after the cancellation is saved.
            Assert.Null(gravada.IdUsuarioAvaliador);
        }

        [Fact]
        public void TheIRPFLedgerShowsTheDebitOfALineWhoseCreditIsZero()
        {
            var idConta = Ambiente.NoBanco(db =>
            {
                var caixa = new ContaIRPFEntity { CodigoReduzido = 22401, Classificacao = "22.4.01", Nome = "CAIXA 22", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                var receita = new ContaIRPFEntity { CodigoReduzido = 22402, Classificacao = "22.4.02", Nome = "RECEITA 22", Natureza = "CREDORA", Grau = 3, Ativa = true };
                db.GetTable<ContaIRPFEntity>().InsertAllOnSubmit(new[] { caixa, receita });
                // The entry must be submitted first so its Id exists for the two lines below.
                var lancamento = new LancamentoIRPFEntity { IdEmpresa = 224, DataReferencia = new DateTime(2058, 4, 10), Historico = "VENDA", Valor = 150m };
                db.GetTable<LancamentoIRPFEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                // Cash is debited 150 and revenue credited 150, so the two lines balance.
                db.GetTable<PartidaIRPFEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = caixa.Id, ValorDebito = 150m, ValorCredito = 0m },
                    new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = receita.Id, ValorDebito = 0m, ValorCredito = 150m }
                });
                return caixa.Id;
            });

            var razao = new global::VeldeVik.services.IRPFService().ConsultaRazaoParaIRPF(SessaoDeTestes.Id, new FiltroDoRazaoIRPFDTO
            {
                DataInicial = new DateTime(2058, 4, 1), DataFinal = new DateTime(2058, 4, 30), IdContaContabil = idConta, IdsEmpresas = new List<int> { 224 }
            });

            // The ledger also holds opening and closing balance rows. Excluding them leaves
            // exactly the cash line, whose zero credit must not hide its debit.
            var linha = razao.Partidas.Single(p => !p.IsSaldoInicial && !p.IsSaldoFinal);
            Assert.Equal("DEBITO", linha.Natureza);
            Assert.Equal(150m, linha.Valor);
        }
    }
}
