/*
 * Reports sales orders by item, comparing ordered with sold quantities and values. Filters from
 * the DTO narrow a joined order-and-item query, which is grouped per order and stock item in the
 * database. A second query then sums the sales-note items of those orders per order and stock
 * item. Each report line is filled in memory from its matching sum.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Sales orders issued in the period, by item, with what the sales invoices linked to the order
    /// carried of that item.
    /// </summary>
    public class VendasPorPedidoReader : BasicReader
    {
        public VendasPorPedidoDTO ListaVendasPorPedido(FiltroDeVendasPorPedidoDTO filtro)
        {
            // Null id lists become empty lists. A filter whose "any" flag is off and that has no
            // ids therefore selects nothing.
            var idsEmpresas = (filtro.IdsEmpresas ?? Enumerable.Empty<int>()).ToList();
            var idsClientes = (filtro.IdsClientes ?? Enumerable.Empty<int>()).ToList();
            var idsItens = (filtro.IdsItensDeEstoque ?? Enumerable.Empty<int>()).ToList();

            var query = from pedido in Db.GetTable<PedidoDeVendaEntity>()
                        join item in Db.GetTable<ItemDePedidoDeVendaEntity>() on pedido.Id equals item.IdPedido
                        join empresa in Db.GetTable<EmpresaEntity>() on pedido.IdEmpresa equals empresa.Id
                        join cliente in Db.GetTable<ClienteFornecedorEntity>() on pedido.IdCliente equals cliente.Id
                        join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals itemDeEstoque.Id
                        select new { pedido, item, NomeDaEmpresa = empresa.Nome, NomeDoCliente = cliente.Nome, NomeDoItem = itemDeEstoque.Nome };
            // This makes the end date inclusive: the bound is midnight of the day after DataFinal,
            // so orders issued at any time on the final day count.
            if (filtro.Periodo != null)
                query = query.Where(p => p.pedido.DataDeEmissao >= filtro.Periodo.DataInicial.Date && p.pedido.DataDeEmissao < filtro.Periodo.DataFinal.Date.AddDays(1));
            if (!filtro.IsIncluirQualquerEmpresa)
                query = query.Where(p => idsEmpresas.Contains(p.pedido.IdEmpresa));
            if (!filtro.IsIncluirQualquerCliente)
                query = query.Where(p => idsClientes.Contains(p.pedido.IdCliente));
            if (!filtro.IsIncluirQualquerItemDeEstoque)
                query = query.Where(p => idsItens.Contains(p.item.IdItemDeEstoque));

            // The group key holds names as well as ids. Several lines of one order with the same
            // stock item sum into one report line.
            var itens = (from p in query
                         group p by new { p.pedido.Id, p.pedido.NumeroDoPedido, p.pedido.DataDeEmissao, p.pedido.IdEmpresa, p.NomeDaEmpresa, p.pedido.IdCliente, p.NomeDoCliente, p.item.IdItemDeEstoque, p.NomeDoItem } into g
                         orderby g.Key.DataDeEmissao, g.Key.NumeroDoPedido, g.Key.NomeDoItem
                         select new VendasPorPedidoDTO.Item
                         {
                             IdPedido = g.Key.Id,
                             NumeroDoPedido = g.Key.NumeroDoPedido,
                             DataDeEmissao = g.Key.DataDeEmissao,
                             IdEmpresa = g.Key.IdEmpresa,
                             NomeDaEmpresa = g.Key.NomeDaEmpresa,
                             IdCliente = g.Key.IdCliente,
                             NomeDoCliente = g.Key.NomeDoCliente,
                             IdItemDeEstoque = g.Key.IdItemDeEstoque,
                             NomeDoItemDeEstoque = g.Key.NomeDoItem,
                             QuantidadePedida = g.Sum(p => p.item.Quantidade),
                             ValorPedido = g.Sum(p => p.item.Valor)
                         }).ToList();

            // Only the orders that passed the filters are looked up among the sales notes.
            var idsPedidos = itens.Select(i => i.IdPedido).Distinct().ToList();
            // Notes without an order and note items without a stock item are left out. The sold
            // value is the items' net value.
            var vendas = (from nota in Db.GetTable<NotaFiscalDeSaidaEntity>()
                          join item in Db.GetTable<ItemDeNotaFiscalDeSaidaEntity>() on nota.Id equals item.IdNota
                          where nota.IdPedido != null && idsPedidos.Contains(nota.IdPedido.Value) && item.IdItem != null
                          group item by new { IdPedido = nota.IdPedido.Value, IdItem = item.IdItem.Value } into g
                          select new { g.Key.IdPedido, g.Key.IdItem, Quantidade = g.Sum(i => i.Quantidade), Valor = g.Sum(i => i.ValorLiquido) }).ToList();
            foreach (var item in itens)
            {
                // When no note matches, the sold quantity and value are set to zero rather than
                // left null.
                var venda = vendas.FirstOrDefault(v => v.IdPedido == item.IdPedido && v.IdItem == item.IdItemDeEstoque);
                item.QuantidadeVendida = venda?.Quantidade ?? 0;
                item.ValorVendido = venda?.Valor ?? 0;
            }
            return new VendasPorPedidoDTO { Itens = itens };
        }
    }
}
