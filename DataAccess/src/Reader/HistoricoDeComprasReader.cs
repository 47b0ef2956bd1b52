/*
 * Starts from one query of order items joined to their orders and drops cancelled orders. It then
 * narrows that query with each filter whose flag is set, combining the filters with AND. A final
 * query adds supplier names and unit abbreviations and orders the rows. The whole query runs once,
 * at ToList.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the purchase history: the items of the orders that are not cancelled, newest first,
    /// filtered by stock item, supplier and date drawn up when the filter asks for it.
    /// </summary>
    public class HistoricoDeComprasReader : BasicReader
    {
        public HistoricoDeComprasDTO MontaHistorico(FiltroDoHistoricoDeComprasDTO filtro)
        {
            // Situacao is compared as an int, so the enum value is converted once here.
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            var query = from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                        join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                        where ordem.Situacao != cancelada
                        select new { item, ordem };

            if (filtro.IsFiltrarItensDeEstoque)
            {
                // A set flag with a null id list becomes an empty list, which matches no rows
                // rather than skipping the filter.
                var ids = (filtro.IdsItensDeEstoque ?? new List<int>()).ToList();
                // Items with no stock item id never pass this filter.
                query = query.Where(q => q.item.IdItemDeEstoque != null && ids.Contains(q.item.IdItemDeEstoque.Value));
            }
            if (filtro.IsFiltrarFornecedores)
            {
                var ids = (filtro.IdsFornecedores ?? new List<int>()).ToList();
                query = query.Where(q => ids.Contains(q.ordem.IdFornecedor));
            }
            // The date filter needs both the flag and a period. With the flag set and no period,
            // no date filter is applied.
            if (filtro.IsFiltrarDataDeElaboracao && filtro.PeriodoDeElaboracao != null)
            {
                var inicio = filtro.PeriodoDeElaboracao.DataInicial.Date;
                // Adding one day to the final date makes the range take in that whole day. A
                // period from 1 to 31 March keeps 31 March at 23:59 and drops 1 April at 00:00.
                var fim = filtro.PeriodoDeElaboracao.DataFinal.Date.AddDays(1);
                query = query.Where(q => q.ordem.DataDeElaboracao >= inicio && q.ordem.DataDeElaboracao < fim);
            }

            // Left joins keep a purchase whose supplier or unit is missing, with a null name or
            // abbreviation. Rows are ordered by newest date first, then by higher order id, then
            // by item id ascending within one order.
            var compras = (from q in query
                           join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on q.ordem.IdFornecedor equals fornecedor.Id into fornecedores
                           from fornecedor in fornecedores.DefaultIfEmpty()
                           join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on q.item.IdUnidadeDeMedida equals unidade.Id into unidades
                           from unidade in unidades.DefaultIfEmpty()
                           orderby q.ordem.DataDeElaboracao descending, q.ordem.Id descending, q.item.Id
                           select new HistoricoDeComprasDTO.Compra
                           {
                               IdOrdem = q.ordem.Id,
                               DataDeElaboracao = q.ordem.DataDeElaboracao,
                               NumeroDoPedido = q.ordem.NumeroDoPedido,
                               IdFornecedor = q.ordem.IdFornecedor,
                               NomeDoFornecedor = fornecedor.Nome,
                               IdItemDeEstoque = q.item.IdItemDeEstoque,
                               NomeDoItem = q.item.Discriminacao,
                               AbreviaturaDaUnidade = unidade.Abreviatura,
                               Quantidade = q.item.Quantidade,
                               PrecoUnitario = q.item.PrecoUnitario,
                               ValorDaCompra = q.item.ValorDaCompra
                           }).ToList();

            return new HistoricoDeComprasDTO { Compras = compras };
        }
    }
}
