/*
 * Holds two tests on purchase orders written through Repositorio. The first saves an order with
 * one item, that item's requisition origin and one instalment, undoes its cancellation, and reads
 * it back by Uid. The second saves an order with two items, records deliveries against them, and
 * reads the orders that still have a balance to receive for the supplier.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Domain.Compras;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Purchase orders written through the repository as the purchasing service does, and the
    /// orders still to be received read back from what was delivered.
    /// </summary>
    [Collection("MariaDB")]
    public class ComprasTests
    {
        [Fact]
        public void ASavedPurchaseOrderReadsBackWithItsItemsOriginsAndInstalmentsAndACancellationCanBeUndone()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                // The order is stored with Situacao 4, and the check below expects 0 after
                // DesfazCancelamentoDeOrdem.
                var ordem = new OrdemDeCompraBO { TipoDeOrdem = "Compra", DataDeElaboracao = new DateTime(2024, 6, 3), IdEmpresa = 1, IdFornecedor = 9001, IdMoeda = 1, Situacao = 4 };
                var item = new OrdemDeCompraBO.ItemBO { NomeDoItem = "PARAFUSO", IdUnidadeDeMedida = 1, Quantidade = 10m, PrecoUnitario = 2m, ValorDaCompra = 20m };
                // The origin links the item to requisition item 77 for the full quantity of 10.
                item.AdicionaOrigem(new OrdemDeCompraBO.OrigemDeItem { IdItemDeRequisicao = 77, Quantidade = 10m });
                ordem.AdicionaItem(item);
                ordem.AdicionaParcela(new OrdemDeCompraBO.Parcela { Numero = 1, DataVencimento = new DateTime(2024, 7, 3), Valor = 20m });
                repositorio.OrdensDeCompras.Salva(ordem);
                // The Id is checked only after SubmitChanges.
                repositorio.SubmitChanges();
                Assert.True(ordem.Id > 0);

                // Called on a separate repository class with the order's Id alone.
                new global::DataAccess.Repository.OrdemDeCompraRepository().DesfazCancelamentoDeOrdem(ordem.Id);

                // Read back through a new Repositorio, by the order's Uid as text.
                var lida = new Repositorio().OrdensDeCompras.Consulta(ordem.Uid.ToString());
                Assert.Equal(0, lida.Situacao);
                Assert.Equal(20m, lida.Itens.Single().ValorDaCompra);
                Assert.Equal(77, lida.Itens.Single().Origens.Single().IdItemDeRequisicao);
                Assert.Equal(20m, lida.Parcelas.Single().Valor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void OrdersWithBalanceToReceiveLeaveOutFullyDeliveredItemsAndSubtractWhatWasDelivered()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                // Supplier 9002 appears only here, so the reader's list holds this order alone.
                var ordem = new OrdemDeCompraBO { TipoDeOrdem = "Compra", DataDeElaboracao = new DateTime(2024, 6, 4), IdEmpresa = 1, IdFornecedor = 9002, IdMoeda = 1, Situacao = 1 };
                // ARRUELA has 10 ordered and 4 delivered; PORCA below has 5 ordered and 5
                // delivered.
                var parcial = new OrdemDeCompraBO.ItemBO { NomeDoItem = "ARRUELA", IdUnidadeDeMedida = 1, Quantidade = 10m, PrecoUnitario = 1m };
                var entregue = new OrdemDeCompraBO.ItemBO { NomeDoItem = "PORCA", IdUnidadeDeMedida = 1, Quantidade = 5m, PrecoUnitario = 1m };
                ordem.AdicionaItem(parcial);
                ordem.AdicionaItem(entregue);
                repositorio.OrdensDeCompras.Salva(ordem);
                repositorio.SubmitChanges();

                // Deliveries are written straight to the table, keyed to the item Ids set by the
                // previous SubmitChanges.
                var entregas = WorkingUnit.GetDb().GetTable<EntregaDeCompraEntity>();
                entregas.InsertOnSubmit(new EntregaDeCompraEntity { IdItemDeOrdemDeCompra = parcial.Id, Quantidade = 4m, PrecoUnitario = 1m });
                entregas.InsertOnSubmit(new EntregaDeCompraEntity { IdItemDeOrdemDeCompra = entregue.Id, Quantidade = 5m, PrecoUnitario = 1m });
                WorkingUnit.GetDb().SubmitChanges();

                // ListaOrdens takes the supplier and null; Single on the orders and on the items
                // asserts that exactly one of each comes back.
                var item = new OrdemDeCompraComSaldoAReceberReader().ListaOrdens(9002, null).Single().Itens.Single();
                Assert.Equal(parcial.Id, item.Id);
                // 10 - 4 = 6 is left to receive, while PORCA, at 5 - 5 = 0, is left out.
                Assert.Equal(6m, item.SaldoAReceber);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
