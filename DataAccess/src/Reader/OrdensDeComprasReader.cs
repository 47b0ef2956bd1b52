/*
 * Every public query builds a filter over purchase orders and passes it, still unexecuted, to
 * Monta. Monta runs one query for the orders, with company and supplier names, and a second query
 * for all their items, then attaches the items to each order in memory. The orders must be read
 * first, because the item query is limited to their ids. An empty filter result yields an empty
 * order list and no item rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists purchase orders with their company, supplier and items.
    /// </summary>
    public class OrdensDeComprasReader : BasicReader
    {
        /// <summary>
        /// The orders drawn up between the two dates, both days included.
        /// </summary>
        public OrdensDeComprasDTO ListaOrdens(DateTime dataInicial, DateTime dataFinal)
        {
            // The start is cut to midnight, so any time of day on the first date still passes the
            // >= test.
            var inicio = dataInicial.Date;
            // The end is midnight after the final date and is tested with <, so a final date of
            // day D at 15:00 still admits an order at 23:59 on D.
            var fim = dataFinal.Date.AddDays(1);
            return Monta(Db.GetTable<OrdemDeCompraEntity>().Where(o => o.DataDeElaboracao >= inicio && o.DataDeElaboracao < fim));
        }

        /// <summary>
        /// The supplier's orders that are not cancelled.
        /// </summary>
        public OrdensDeComprasDTO ListaOrdens(int idFornecedor)
        {
            // The enum is cast to int so it can be compared with the stored situation inside the
            // translated query.
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            return Monta(Db.GetTable<OrdemDeCompraEntity>().Where(o => o.IdFornecedor == idFornecedor && o.Situacao != cancelada));
        }

        /// <summary>
        /// The orders of farming services (type "Serviços agrícolas") that are not cancelled.
        /// </summary>
        public OrdensDeComprasDTO ListaOrdensDeComprasDeServicosAgricolas()
        {
            // This applies to any supplier, unlike the overload by supplier id.
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            return Monta(Db.GetTable<OrdemDeCompraEntity>().Where(o => o.Situacao != cancelada
                && o.TipoDeOrdem == global::Constants.Constants.TiposDeOrdensDeCompras.ServicosAgricolas));
        }

        /// <summary>
        /// The query stays an IQueryable so the caller's filter joins this query in one SQL
        /// statement. The company and supplier are left joins, so an order without them is kept and
        /// carries null names. Sorting by date and then id gives equal dates a fixed order.
        /// </summary>
        private OrdensDeComprasDTO Monta(IQueryable<OrdemDeCompraEntity> query)
        {
            var ordens = (from ordem in query
                          join empresa in Db.GetTable<EmpresaEntity>() on ordem.IdEmpresa equals empresa.Id into empresas
                          from empresa in empresas.DefaultIfEmpty()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          orderby ordem.DataDeElaboracao, ordem.Id
                          select new OrdensDeComprasDTO.Ordem
                          {
                              Id = ordem.Id,
                              DataDeElaboracao = ordem.DataDeElaboracao,
                              TipoDeOrdem = ordem.TipoDeOrdem,
                              Titulo = ordem.Titulo,
                              NumeroDoPedido = ordem.NumeroDoPedido,
                              Situacao = ordem.Situacao,
                              Paga = ordem.Paga,
                              IdEmpresa = ordem.IdEmpresa,
                              NomeDaEmpresa = empresa.Nome,
                              IdFornecedor = ordem.IdFornecedor,
                              NomeDoFornecedor = fornecedor.Nome,
                              IdMoeda = ordem.IdMoeda,
                              Total = ordem.Total
                          }).ToList();

            // If there are no orders, this list is empty, Contains matches nothing and no item
            // rows are read.
            var ids = ordens.Select(o => o.Id).ToList();
            // Items are sorted by id before grouping, and the lookup keeps that order within each
            // order. The unit is a left join, so an item without one keeps a null abbreviation.
            var itens = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                         where ids.Contains(item.IdOrdem)
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         orderby item.Id
                         select new OrdensDeComprasDTO.Item
                         {
                             Id = item.Id,
                             IdOrdem = item.IdOrdem,
                             IdItemDeEstoque = item.IdItemDeEstoque,
                             NomeDoItem = item.Discriminacao,
                             IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                             AbreviaturaDaUnidade = unidade.Abreviatura,
                             Quantidade = item.Quantidade,
                             PrecoUnitario = item.PrecoUnitario,
                             Desconto = item.Desconto,
                             ValorDaCompra = item.ValorDaCompra,
                             IdOperacaoAgricola = item.IdOperacaoAgricola,
                             IdCultura = item.IdCultura
                         }).ToList().ToLookup(i => i.IdOrdem);

            // A lookup returns an empty sequence for a missing key, so an order with no items gets
            // an empty list, not null.
            foreach (var ordem in ordens)
                ordem.Itens = itens[ordem.Id].ToList();

            return new OrdensDeComprasDTO { Ordens = ordens };
        }
    }
}
