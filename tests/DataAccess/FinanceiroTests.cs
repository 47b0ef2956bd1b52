/*
 * Integration tests that build a financing contract and a payroll as domain objects, save them
 * through a Repositorio and its SubmitChanges, and read them back with the matching reader. The
 * rows these objects point to are inserted first so their generated Ids can be used: the company,
 * the lending bank, the payroll events and the expense account. Each test runs in a session-less
 * unit of work closed in finally.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Domain.Financeiro;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Financing contracts and payrolls saved through their repositories and read back by the
    /// readers of the financial screens.
    /// </summary>
    [Collection("MariaDB")]
    public class FinanceiroTests
    {
        [Fact]
        public void ANewContractIsSavedWithItsInstalmentsAndOwesWhatTheyLackOfPayment()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA FINANCIADA", Natureza = "JURIDICA", Ativa = true };
                var banco = new ClienteFornecedorEntity { Nome = "BANCO CEDENTE", Juridica = true, IsFornecedor = true, Ativo = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(banco);
                db.SubmitChanges();

                var repositorio = new Repositorio();
                var contrato = new ContratoDeFinanciamentoBO { IdEmpresa = empresa.Id, IdFornecedor = banco.Id, IdMoeda = 1, IdTaxaReferencial = 77, NumeroDoContrato = "CF-77", DataDaContratacao = new DateTime(2025, 1, 15), ValorTomado = 1000m, NumeroDeParcelas = 2 };
                contrato.AdicionaParcela(new ContratoDeFinanciamentoBO.Parcela { Sequencia = 1, DataDeVencimento = new DateTime(2025, 7, 15), ValorDaPrestacao = 520m, ValorPago = 520m });
                // Worked case for the balance due: the first instalment is paid in full (520 of
                // 520) and the second has 10 of 510 paid. So the contract still owes 0 + 500 =
                // 500.
                contrato.AdicionaParcela(new ContratoDeFinanciamentoBO.Parcela { Sequencia = 2, DataDeVencimento = new DateTime(2026, 1, 15), ValorDaPrestacao = 510m, ValorPago = 10m });
                repositorio.ContratosDeFinanciamento.SalvaContrato(contrato);
                repositorio.SubmitChanges();

                // The contract is looked up by its number, not by its Id.
                var lido = new ContratoDeFinanciamentoReader().Consulta("CF-77");

                Assert.Equal(contrato.Id, lido.Id);
                // Each instalment read back must carry the contract's generated Id.
                Assert.Equal(new[] { contrato.Id, contrato.Id }, lido.Parcelas.Select(p => p.IdContrato).ToArray());
                Assert.Equal(500m, lido.SaldoAPagar);
                // The supplier's name comes back with the contract.
                Assert.Equal("BANCO CEDENTE", lido.Fornecedor.Nome);
                // Contracts to recalculate are listed by reference rate id 77, the
                // IdTaxaReferencial set above. Contains only requires this contract to be among
                // them.
                Assert.Contains(new ContratoDeFinanciamentoReader().ListaContratosParaRecalculo(77), c => c.Id == contrato.Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void APayrollIsSavedWithItsEventsAndReadBackWithEarningsAndDeductionsApart()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var salario = new EventoDeFolhaDePagamentoEntity { Codigo = "001", Nome = "SALARIO", Tipo = "PROVENTO", IsAtivo = true };
                var inss = new EventoDeFolhaDePagamentoEntity { Codigo = "901", Nome = "INSS", Tipo = "DESCONTO", IsAtivo = true };
                var despesa = new ContaContabilEntity { CodigoReduzido = 4101, Classificacao = "4.1.01", Nome = "SALARIOS", Natureza = "DEBITO", Grau = 3, Ativa = true };
                db.GetTable<EventoDeFolhaDePagamentoEntity>().InsertAllOnSubmit(new[] { salario, inss });
                db.GetTable<ContaContabilEntity>().InsertOnSubmit(despesa);
                db.SubmitChanges();

                var repositorio = new Repositorio();
                // ValorTotalLiquido is set by hand to 1000 − 200 = 800, the earning minus the
                // deduction.
                var folha = new FolhaDePagamentoBO { IdEmpresa = 1, IdCentroDeCusto = 1, IdAnoAgricola = 1, Categoria = "SALARIO MENSAL", DataDeReferencia = new DateTime(2025, 4, 30), DataDeLancamento = new DateTime(2025, 5, 5), ValorTotalLiquido = 800m };
                folha.AdicionaProvento(new FolhaDePagamentoBO.Provento { IdEvento = salario.Id, Valor = 1000m });
                folha.AdicionaDesconto(new FolhaDePagamentoBO.Desconto { IdEvento = inss.Id, Valor = 200m });
                folha.AdicionaItem(new FolhaDePagamentoBO.Item { IdContaContabil = despesa.Id, Natureza = "DEBITO", Valor = 1000m });
                repositorio.FolhasDePagamento.SalvaFolha(folha);
                repositorio.SubmitChanges();

                var lida = new FolhaDePagamentoReader().Consulta(folha.Id);

                // Earnings and deductions come back in separate lists, each shown with the code of
                // its event: 001 for SALARIO, 901 for INSS.
                Assert.Equal(new[] { "001:1000" }, lida.Proventos.Select(p => p.Codigo + ":" + p.Valor.ToString("0")).ToArray());
                Assert.Equal(new[] { "901:200" }, lida.Descontos.Select(d => d.Codigo + ":" + d.Valor.ToString("0")).ToArray());
                // The one accounting item must come back linked to the saved payroll's Id.
                Assert.Equal(folha.Id, lida.Itens.Single().IdFolha);
                // The only item is a 1000 debit, so the debit total is 1000.
                Assert.Equal(1000m, lida.ValorTotalDosDebitos);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
