/*
 * For one supplier, lists the items of approved purchase orders that still have something to
 * receive, and wraps them in a DTO. The received quantity of each item is the sum of its
 * deliveries, computed inside the query. An item is kept only while the ordered quantity is
 * greater than that sum.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The items of the supplier's approved purchase orders that still have a quantity to
    /// receive (ordered less the deliveries), optionally of one stock item and one company.
    /// </summary>
    public class ItensDeOrdensDeCompraAVincularReader : BasicReader
    {
        /// <summary>
        /// A null idItemDeEstoque or idEmpresa turns off that filter. idFornecedor is always
        /// applied.
        /// </summary>
        public ItensDeOrdensDeCompraAVincularDTO Lista(int idFornecedor, int? idItemDeEstoque, int? idEmpresa)
        {
            // The enum value is cast to int because Situacao is compared as an int column.
            var aprovada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.APROVADA;
            // The table is kept as a query, not loaded, so the Sum over it below becomes part of
            // the same database query.
            var entregas = Db.GetTable<EntregaDeCompraEntity>();

            // Sum over decimal? gives null when an item has no deliveries, and ?? 0 makes that 0.
            // Example: 10 ordered with deliveries of 4 and 3 gives recebida 7 and SaldoAReceber 3.
            // Deliveries totalling 10 or more remove the item.
            var itens = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                         join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                         where ordem.IdFornecedor == idFornecedor
                             && ordem.Situacao == aprovada
                             && (idItemDeEstoque == null || item.IdItemDeEstoque == idItemDeEstoque)
                             && (idEmpresa == null || ordem.IdEmpresa == idEmpresa)
                         let recebida = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)e.Quantidade) ?? 0
                         where item.Quantidade > recebida
                         join empresa in Db.GetTable<EmpresaEntity>() on ordem.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         orderby ordem.DataDeElaboracao, ordem.Id, item.Id
                         select new ItensDeOrdensDeCompraAVincularDTO.Item
                         {
                             // NomeDoItem is the text written on the order item (Discriminacao),
                             // not the stock item's name.
                             IdOrdem = ordem.Id,
                             IdItemDeOrdem = item.Id,
                             DataDeElaboracao = ordem.DataDeElaboracao,
                             NumeroDoPedido = ordem.NumeroDoPedido,
                             IdEmpresa = ordem.IdEmpresa,
                             NomeDaEmpresa = empresa.Nome,
                             IdItemDeEstoque = item.IdItemDeEstoque,
                             NomeDoItem = item.Discriminacao,
                             IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                             AbreviaturaDaUnidade = unidade.Abreviatura,
                             PrecoUnitario = item.PrecoUnitario,
                             QuantidadePedida = item.Quantidade,
                             QuantidadeRecebida = recebida,
                             SaldoAReceber = item.Quantidade - recebida
                         }).ToList();

            // When nothing matches, Itens is an empty list, not null.
            return new ItensDeOrdensDeCompraAVincularDTO { Itens = itens };
        }
    }
}
