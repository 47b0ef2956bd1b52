/*
 * Saves an invoice through Repositorio.Faturas and reads it back through new Repositorio
 * instances. It checks the lookup by debit note, the document number given to its instalments and
 * the withholding assigned to one instalment.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Repository;
using Domain.Vendas;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Repositories over the invoice, debit-note, cheque and bank-account tables.
    /// </summary>
    [Collection("MariaDB")]
    public class EntidadesTests
    {
        [Fact]
        public void AnInvoiceIsFoundByItsDebitNoteAndItsInstalmentsShareItsWithholdings()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var fatura = new FaturaBO { IdEmpresa = 1, IdCliente = 7, DataDeEmissao = new DateTime(2024, 6, 3), TipoDeFatura = "SERVIÇOS", ValorTotalLiquido = 300m };
                fatura.AdicionaItem(new FaturaBO.Item { TipoDeOrigem = "NOTA DE DÉBITO", IdOrigem = 9041, Especificacao = "DESPESAS", Quantidade = 1m, ValorBruto = 300m, ValorLiquido = 300m });
                fatura.AdicionaDesconto(new FaturaBO.Desconto { IdContaContabil = 4, NomeDoDesconto = "IRRF", Valor = 30m });
                fatura.AdicionaDuplicata(new FaturaBO.Duplicata { IdContaAReceber = 9101, NumeroParcela = "1/2", DataVencimento = new DateTime(2024, 7, 3), ValorPrincipal = 200m });
                fatura.AdicionaDuplicata(new FaturaBO.Duplicata { IdContaAReceber = 9102, NumeroParcela = "2/2", DataVencimento = new DateTime(2024, 8, 3), ValorPrincipal = 100m });

                var repositorio = new Repositorio();
                repositorio.Faturas.SalvaFatura(fatura);
                repositorio.SubmitChanges();

                // A fresh Repositorio finds the invoice through its item whose origin is the debit
                // note 9041.
                var lida = new Repositorio().Faturas.ConsultaFaturaDeNotaDeDebito(9041);
                Assert.Equal(fatura.Id, lida.Id);
                // Both instalments are expected to carry the document number 'Fatura ' followed by
                // the invoice's generated Id.
                Assert.Equal(new[] { "Fatura " + fatura.Id, "Fatura " + fatura.Id }, lida.Duplicatas.Select(d => d.NumeroDocumento));
                // The 30 IRRF discount matches a split by principal: the 100 instalment of a 300
                // invoice gets 30 × 100 / 300 = 10.
                Assert.Equal(10m, new Repositorio().Faturas.ListaRetencoesDeContaAReceber(9102).Single().ValorDaRetencao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
