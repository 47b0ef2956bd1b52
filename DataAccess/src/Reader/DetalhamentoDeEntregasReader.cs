/*
 * Lists the supplier-invoice items bought against one purchase-order item. Each row carries the
 * invoice's unit and the order's unit so a caller can compare them. Only invoice items that have a
 * matching invoice row appear.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The deliveries of a purchase-order item: the supplier-invoice items bought against it.
    /// </summary>
    public class DetalhamentoDeEntregasReader : BasicReader
    {
        public DetalhamentoDeEntregasDTO ListaEntregasDeItem(int idItemDeOrdemDeCompra)
        {
            var entregas = (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                            where item.IdItemDeOrdemDeCompra == idItemDeOrdemDeCompra
                            join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                            join itemDaOrdem in Db.GetTable<ItemDeOrdemDeCompraEntity>() on idItemDeOrdemDeCompra equals itemDaOrdem.Id into itensDaOrdem
                            from itemDaOrdem in itensDaOrdem.DefaultIfEmpty()
                            orderby nota.DataDeEntrada, nota.Id, item.Id
                            select new DetalhamentoDeEntregasDTO.Entrega
                            {
                                IdItemDeOrdemDeCompra = idItemDeOrdemDeCompra,
                                DataDaNotaFiscal = nota.DataDeEmissao,
                                NumeroDaNotaFiscal = nota.NumeroNotaFiscal,
                                IdLocalDeArmazenagem = item.IdLocalDeArmazenagem,
                                Quantidade = item.Quantidade,
                                Valor = item.Valor,
                                ValorDesconto = item.ValorDesconto,
                                IdUnidadeDeMedidaDaNota = item.IdUnidade,
                                IdUnidadeDeMedidaDaOrdem = itemDaOrdem.IdUnidadeDeMedida
                            }).ToList();

            return new DetalhamentoDeEntregasDTO { Entregas = entregas };
        }
    }
}
