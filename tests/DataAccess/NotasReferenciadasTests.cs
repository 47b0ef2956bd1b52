/*
 * Saves a return invoice with two references: one to outgoing invoice 9062 and one to supplier
 * invoice 9063. Each reference sets only one of its two ids. The test reads the invoice back,
 * removes the first reference from the object it read, and saves that object again. Only 9063 then
 * remains, so a save drops the references removed from the object.
 */
using System;
using System.Linq;
using DataAccess.Context;
using Domain.Compras;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// The invoices a supplier invoice refers to (a return refers to the sale it returns), saved and read back with it.
    /// </summary>
    [Collection("MariaDB")]
    public class NotasReferenciadasTests
    {
        [Fact]
        public void ASupplierInvoiceKeepsExactlyTheReferencedInvoicesItWasSavedWith()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var devolucao = new NotaFiscalDeCompraBO { IdFornecedor = 7, IdAnoAgricola = 1, IdTipoDeEntrada = 1, DataDeEntrada = new DateTime(2052, 5, 3), DataDeEmissao = new DateTime(2052, 5, 3), NumeroNotaFiscal = 9061, ValorLiquido = 10m };
                devolucao.AdicionaNotaReferenciada(new NotaFiscalDeCompraBO.NotaReferenciada { IdNotaDeSaidaReferenciada = 9062 });
                devolucao.AdicionaNotaReferenciada(new NotaFiscalDeCompraBO.NotaReferenciada { IdNotaDeFornecedorReferenciada = 9063 });
                repositorio.NotasFiscaisDeCompra.SalvaNota(devolucao);
                repositorio.SubmitChanges();

                var lida = new Repositorio().NotasFiscaisDeCompra.ConsultaNota(devolucao.Id, repositorio);
                // References come back in the order they were added, and the id each one left
                // unset reads as null.
                Assert.Equal(new int?[] { 9062, null }, lida.NotasReferenciadas.Select(n => n.IdNotaDeSaidaReferenciada));
                Assert.Equal(new int?[] { null, 9063 }, lida.NotasReferenciadas.Select(n => n.IdNotaDeFornecedorReferenciada));

                // The reference is removed from the object that was read back, and that same
                // object is saved through the first repository.
                lida.RemoveNotaReferenciada(lida.NotasReferenciadas.First());
                repositorio.NotasFiscaisDeCompra.SalvaNota(lida);
                repositorio.SubmitChanges();

                Assert.Equal(9063, new Repositorio().NotasFiscaisDeCompra.ConsultaNota(devolucao.Id, repositorio).NotasReferenciadas.Single().IdNotaDeFornecedorReferenciada);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
