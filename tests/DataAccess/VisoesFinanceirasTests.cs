/*
 * One integration test for the cash flow statement reader. It writes a company, a statement group
 * with receipts and discounts accounts, and three ledger accounts, two of them mapped to those
 * statement accounts. It also writes a cash entry of 95 and a balanced posting of 100 tied to it.
 * It then runs ConsultaDfc for March 2057, that company and current account 9057, and expects only
 * the receipts account, valued at the cash amount.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using DataTransfer.DTO;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The readers of the financial screens over the views CheckSchemas makes.
    /// </summary>
    [Collection("MariaDB")]
    public class VisoesFinanceirasTests
    {
        [Fact]
        public void AReceiptIsSpreadOnTheStatementAccountsOfTheEntriesAgainstTheCash()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                // A title of 100 received with a discount of 5: the bank takes 95, the discount 5
                // stands beside it and the customer's 100 against it.
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA DA DFC", Natureza = "JURIDICA", Ativa = true };
                var grupo = new GrupoDaDemonstracaoDeFluxoDeCaixaEntity { Nome = "OPERACIONAL 2057" };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<GrupoDaDemonstracaoDeFluxoDeCaixaEntity>().InsertOnSubmit(grupo);
                // The group's id is needed by the two statement accounts built next.
                db.SubmitChanges();
                var recebimentos = new ContaDaDemonstracaoDeFluxoDeCaixaEntity { IdGrupo = grupo.Id, Nome = "(+) RECEBIMENTOS 2057" };
                var descontos = new ContaDaDemonstracaoDeFluxoDeCaixaEntity { IdGrupo = grupo.Id, Nome = "(-) DESCONTOS 2057" };
                db.GetTable<ContaDaDemonstracaoDeFluxoDeCaixaEntity>().InsertAllOnSubmit(new[] { recebimentos, descontos });
                db.SubmitChanges();
                var banco = new ContaContabilEntity { CodigoReduzido = 9571, Classificacao = "1.1.9", Nome = "BANCO 2057", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                // CLIENTES maps to the receipts line and DESCONTOS to the discounts line. The bank
                // account maps to none.
                var clientes = new ContaContabilEntity { CodigoReduzido = 9572, Classificacao = "1.2.9", Nome = "CLIENTES 2057", Natureza = "DEVEDORA", Grau = 3, Ativa = true, IdContaDaDfc = recebimentos.Id };
                var desconto = new ContaContabilEntity { CodigoReduzido = 9573, Classificacao = "4.3.9", Nome = "DESCONTOS 2057", Natureza = "DEVEDORA", Grau = 3, Ativa = true, IdContaDaDfc = descontos.Id };
                db.GetTable<ContaContabilEntity>().InsertAllOnSubmit(new[] { banco, clientes, desconto });
                // Current account 9057 matches the one in the filter below. No current account row
                // is written for it.
                var movimentacao = new MovimentacaoFinanceiraEntity { IdEmpresa = empresa.Id, IdContaCorrente = 9057, Data = new DateTime(2057, 3, 3), DataVencimento = new DateTime(2057, 3, 3), Natureza = "ENTRADA", Valor = 95m };
                db.GetTable<MovimentacaoFinanceiraEntity>().InsertOnSubmit(movimentacao);
                db.SubmitChanges();
                // Origem and IdOrigem tie the posting to the cash entry. The posting's 100 exceeds
                // the 95 that entered.
                var lancamento = new LancamentoContabilEntity { IdEmpresa = empresa.Id, DataReferencia = movimentacao.Data, Origem = "MovimentacaoFinanceira", IdOrigem = movimentacao.Id, Valor = 100m };
                db.GetTable<LancamentoContabilEntity>().InsertOnSubmit(lancamento);
                db.SubmitChanges();
                // Debits 95 + 5 equal the credit of 100, so the posting balances.
                db.GetTable<PartidaContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = banco.Id, Natureza = "DEBITO", Valor = 95m },
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = desconto.Id, Natureza = "DEBITO", Valor = 5m },
                    new PartidaContabilEntity { IdLancamento = lancamento.Id, IdContaContabil = clientes.Id, Natureza = "CREDITO", Valor = 100m }
                });
                db.SubmitChanges();

                // The period, company and current account all enclose the entry written above.
                var filtro = new FiltroDaDemonstracaoDeFluxoDeCaixaDTO
                {
                    Periodo = new BasicPeriodoDTO { DataInicial = new DateTime(2057, 3, 1), DataFinal = new DateTime(2057, 3, 31) },
                    IdsEmpresas = new[] { empresa.Id },
                    IdsContasCorrentes = new[] { 9057 }
                };
                var dfc = new DemonstracaoDeFluxoDeCaixaReader().ConsultaDfc(filtro);

                // A single account in a single group: the discounts line does not appear on its
                // own.
                var conta = dfc.Grupos.Single().Contas.Single();
                Assert.Equal(recebimentos.Id, conta.Id);
                // The receipts line carries 95, the cash actually received, not the customer
                // credit of 100.
                Assert.Equal(95m, conta.Valor);
                // Cash generation equals that single line's 95.
                Assert.Equal(95m, dfc.ValorDaGeracaoDeCaixa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
