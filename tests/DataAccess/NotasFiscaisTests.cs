/*
 * Saves two supplier invoices through one Repositorio: a 30 cupom and a 150 nota with two items.
 * It then links the cupom to the nota through IdNotaMae and saves the cupom again. The test checks
 * that a save gives the invoice and its items their Ids, that the items read back in the order
 * they were added, and that ListaCuponsFiscaisAcobertados finds the cupom by its mother invoice.
 */
using System;
using System.Linq;
using DataAccess.Context;
using Domain.Compras;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Supplier invoices written and read back through the repository as the invoice service does.
    /// </summary>
    [Collection("MariaDB")]
    public class NotasFiscaisTests
    {
        [Fact]
        public void ASavedSupplierInvoiceReadsBackWithItsItemsAndTheReceiptsItCovers()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var cupom = new NotaFiscalDeCompraBO { IdFornecedor = 7, IdAnoAgricola = 1, IdTipoDeEntrada = 1, DataDeEntrada = new DateTime(2024, 5, 2), DataDeEmissao = new DateTime(2024, 5, 2), NumeroNotaFiscal = 55, ValorLiquido = 30m };
                // The cupom is first saved without IdNotaMae, because the nota has no Id yet.
                repositorio.NotasFiscaisDeCompra.SalvaNota(cupom);
                var nota = new NotaFiscalDeCompraBO { IdFornecedor = 7, IdAnoAgricola = 1, IdTipoDeEntrada = 1, DataDeEntrada = new DateTime(2024, 5, 3), DataDeEmissao = new DateTime(2024, 5, 3), NumeroNotaFiscal = 1234, SerieNotaFiscal = "1", ValorLiquido = 150m };
                nota.AdicionaItem(new NotaFiscalDeCompraBO.Item { IdItem = 11, Quantidade = 10m, ValorUnitario = 10m, ValorLiquido = 100m, Destino = "Estoque" });
                nota.AdicionaItem(new NotaFiscalDeCompraBO.Item { IdItem = 12, Quantidade = 5m, ValorUnitario = 10m, ValorLiquido = 50m, Destino = "Estoque" });
                repositorio.NotasFiscaisDeCompra.SalvaNota(nota);
                repositorio.SubmitChanges();
                // The Id is filled in by the submit, and each item then carries it as IdNota.
                Assert.True(nota.Id > 0);
                Assert.All(nota.Itens, i => Assert.Equal(nota.Id, i.IdNota));

                cupom.IdNotaMae = nota.Id;
                // Saving the same cupom a second time updates the stored row with the new
                // IdNotaMae.
                repositorio.NotasFiscaisDeCompra.SalvaNota(cupom);
                repositorio.SubmitChanges();

                var lida = new Repositorio().NotasFiscaisDeCompra.ConsultaNota(nota.Id, repositorio);
                // Items come back with values 100 then 50, the order in which they were added.
                Assert.Equal(new[] { 100m, 50m }, lida.Itens.Select(i => i.ValorLiquido));
                Assert.Equal(cupom.Id, new Repositorio().NotasFiscaisDeCompra.ListaCuponsFiscaisAcobertados(nota.Id).Single().Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
