/*
 * Builds a purchase order with one item, a service measurement of that item, and a supplier
 * invoice whose item bills the same order item. It then reads them back through
 * MedicaoDeServicoReader and FormaDePagamentoDeLoteDeNotasDORNEVOReader. The measurement and the
 * invoice item are not linked to each other directly; both point at the order item, so the test
 * checks that the reader reaches the invoice item through it. Rows are written in three submits so
 * that each generated Id exists before a row refers to it.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Supplier invoices reached through the purchase-order items they bill: a service
    /// measurement's invoice items and the payment form of a batch of invoices.
    /// </summary>
    [Collection("MariaDB")]
    public class NotasDeOrdensDeCompraTests
    {
        [Fact]
        public void AnInvoiceBillingAnOrderItemShowsOnItsMeasurementAndGivesTheOrdersPaymentForm()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                // The payment form is distinctive text so that the last assertion can only match
                // this order.
                var ordem = new OrdemDeCompraEntity { IdEmpresa = 1, IdFornecedor = 1, IdMoeda = 1, DataDeElaboracao = new DateTime(2053, 2, 1), Situacao = 1, FormaDePagamento = "30/60 2053" };
                var nota = new NotaFiscalDeCompraEntity { IdFornecedor = 1, IdAnoAgricola = 1, DataDeEmissao = new DateTime(2053, 2, 9), DataDeEntrada = new DateTime(2053, 2, 10), NumeroNotaFiscal = 2053 };
                db.GetTable<OrdemDeCompraEntity>().InsertOnSubmit(ordem);
                db.GetTable<NotaFiscalDeCompraEntity>().InsertOnSubmit(nota);
                db.SubmitChanges();
                var itemDaOrdem = new ItemDeOrdemDeCompraEntity { IdOrdem = ordem.Id, Discriminacao = "ROCADA 2053", IdUnidadeDeMedida = 1, Quantidade = 10m };
                db.GetTable<ItemDeOrdemDeCompraEntity>().InsertOnSubmit(itemDaOrdem);
                db.SubmitChanges();
                // The measurement records 4 of the 10 units ordered. The invoice item bills those
                // same 4 for 400.
                var medicao = new MedicaoDeServicoEntity { IdItemDeOrdemDeCompra = itemDaOrdem.Id, DataDeRealizacao = new DateTime(2053, 2, 5), QuantidadeMedida = 4m };
                db.GetTable<MedicaoDeServicoEntity>().InsertOnSubmit(medicao);
                db.GetTable<ItemDeNotaFiscalDeCompraEntity>().InsertOnSubmit(new ItemDeNotaFiscalDeCompraEntity { IdNota = nota.Id, IdItemDeOrdemDeCompra = itemDaOrdem.Id, Quantidade = 4m, ValorLiquido = 400m });
                db.SubmitChanges();

                // The single measurement is expected to carry exactly one invoice item.
                var item = new MedicaoDeServicoReader().ListaMedicoes(new[] { medicao.Id }).Single().ItensDeNotasFiscais.Single();
                Assert.Equal(2053, item.NumeroDaNota);
                Assert.Equal(400m, item.Valor);
                // The invoice sets no payment form of its own. The form returned for a batch
                // holding only this invoice is the one on the order whose item it bills.
                Assert.Equal("30/60 2053", new FormaDePagamentoDeLoteDeNotasDORNEVOReader().FormaDePagamentoDeLoteDeNotasDORNEVO(new[] { nota.Id }.ToList()));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
