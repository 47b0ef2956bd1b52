/*
 * Reads sales orders, either one by id or one by company and order number, through Monta, which
 * turns any order query into DTOs with company, client and items. Monta runs one query for the
 * orders and one for all their items, then hands each order its items in memory.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads sales orders with their company, client and items (item, unit, storage place and
    /// field of each item).
    /// </summary>
    public class PedidoDeVendaReader : BasicReader
    {
        public PedidoDeVendaDTO ConsultaPedido(int idPedido)
        {
            // Returns null when no order matches, or when the matching order lacks its company or
            // client row.
            return Monta(Db.GetTable<PedidoDeVendaEntity>().Where(p => p.Id == idPedido)).FirstOrDefault();
        }

        public PedidoDeVendaDTO ConsultaPedido(int idEmpresa, string numeroDoPedido)
        {
            // If company and number match more than one order, the one with the earliest issue
            // date, then lowest number, is returned.
            return Monta(Db.GetTable<PedidoDeVendaEntity>().Where(p => p.IdEmpresa == idEmpresa && p.NumeroDoPedido == numeroDoPedido)).FirstOrDefault();
        }

        /// <summary> The orders of the query, ordered by issue date and number, with their items. </summary>
        internal List<PedidoDeVendaDTO> Monta(IQueryable<PedidoDeVendaEntity> query)
        {
            // Inner joins with company and client drop orders missing either row. Orders are
            // sorted by issue date, then number.
            var pedidos = (from pedido in query
                           join empresa in Db.GetTable<EmpresaEntity>() on pedido.IdEmpresa equals empresa.Id
                           join cliente in Db.GetTable<ClienteFornecedorEntity>() on pedido.IdCliente equals cliente.Id
                           orderby pedido.DataDeEmissao, pedido.NumeroDoPedido
                           select new PedidoDeVendaDTO
                           {
                               Id = pedido.Id,
                               TimeStamp = pedido.TimeStamp,
                               DataDeEmissao = pedido.DataDeEmissao,
                               NumeroDoPedido = pedido.NumeroDoPedido,
                               InfoEmpresa = new PedidoDeVendaDTO.Empresa { Id = empresa.Id, Nome = empresa.Nome },
                               InfoCliente = new PedidoDeVendaDTO.Cliente { Id = cliente.Id, Nome = cliente.Nome }
                           }).ToList();
            // With no orders, the item query is skipped and the empty list is returned as is.
            if (!pedidos.Any())
                return pedidos;

            var ids = pedidos.Select(p => p.Id).ToList();
            // Stock item and its unit are inner joins, so an item lacking either is dropped.
            // Storage place, field, the field's farm and its talhao are left joins, so they may be
            // absent. Items are ordered by id.
            var itens = (from item in Db.GetTable<ItemDePedidoDeVendaEntity>()
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals itemDeEstoque.Id
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on itemDeEstoque.IdUnidade equals unidade.Id
                         join local in Db.GetTable<LocalDeArmazenagemEntity>() on item.IdLocalDeArmazenagem equals local.Id into locais
                         from local in locais.DefaultIfEmpty()
                         join lavoura in Db.GetTable<Lavoura>() on item.IdLavoura equals lavoura.Id into lavouras
                         from lavoura in lavouras.DefaultIfEmpty()
                         join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                         from fazenda in fazendas.DefaultIfEmpty()
                         join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                         from talhao in talhoes.DefaultIfEmpty()
                         where ids.Contains(item.IdPedido)
                         orderby item.Id
                         select new
                         {
                             // The storage place and field ids are cast to int? so that an absent
                             // join gives null, which decides below whether the Info object is
                             // built.
                             item,
                             itemDeEstoque.Nome,
                             IdUnidade = unidade.Id,
                             unidade.Abreviatura,
                             IdLocal = (int?)local.Id,
                             NomeDoLocal = local.Nome,
                             IdLavoura = (int?)lavoura.Id,
                             NomeDaFazenda = fazenda.Nome,
                             CodigoDoTalhao = talhao.Codigo
                         }).ToList();

            // Each order scans the full item list for its own items, and an order with none gets
            // an empty list. An absent place or field leaves its Info null, while farm name and
            // talhao code may be null inside a present field.
            foreach (var pedido in pedidos)
                pedido.Itens = itens.Where(i => i.item.IdPedido == pedido.Id).Select(i => new PedidoDeVendaDTO.Item
                {
                    Id = i.item.Id,
                    IdPedido = i.item.IdPedido,
                    InfoItemDeEstoque = new PedidoDeVendaDTO.ItemDeEstoque
                    {
                        Id = i.item.IdItemDeEstoque,
                        Nome = i.Nome,
                        InfoUnidadeDeMedida = new PedidoDeVendaDTO.UnidadeDeMedida { Id = i.IdUnidade, Abreviatura = i.Abreviatura }
                    },
                    InfoLocalDeArmazenagem = i.IdLocal.HasValue ? new PedidoDeVendaDTO.LocalDeArmazenagem { Id = i.IdLocal.Value, Nome = i.NomeDoLocal } : null,
                    InfoLavoura = i.IdLavoura.HasValue ? new PedidoDeVendaDTO.Lavoura { Id = i.IdLavoura.Value, NomeDaFazenda = i.NomeDaFazenda, CodigoDoTalhao = i.CodigoDoTalhao } : null,
                    PrecoUnitario = i.item.PrecoUnitario,
                    Quantidade = i.item.Quantidade,
                    Valor = i.item.Valor
                }).ToList();
            return pedidos;
        }
    }
}
