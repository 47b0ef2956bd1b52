/*
 * Loads every fixed-asset item into a list of light proxies, adding the name of its category and
 * of its business unit through left joins, so an item with no matching category or unit is still
 * listed, with that name empty. The rows are sorted by description and then by code, and ToList
 * runs the whole query once against Db before the list is returned.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the fixed-asset items in their light (proxy) form, with the names of their category and business unit.
    /// </summary>
    public class ItensDeImobilizadoProxyReader : BasicReader
    {
        /// <summary>
        /// Returns all items, with no filter of any kind, so inactive items (Ativo false) and items
        /// with an exit date are listed with the rest.
        /// </summary>
        public IEnumerable<ItemDeImobilizadoProxy> ListaItens()
        {
            // Each "join … into … from … DefaultIfEmpty()" pair is a left outer join. The provider
            // translates the whole expression into one query, so when there is no match the Nome
            // it reads comes back null rather than failing.
            return (from item in Db.GetTable<ItemDeImobilizadoEntity>()
                    join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id into categorias
                    from categoria in categorias.DefaultIfEmpty()
                    join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                    from unidade in unidades.DefaultIfEmpty()
                    orderby item.Descricao, item.Codigo
                    select new ItemDeImobilizadoProxy
                    {
                        // Every other field is copied from the item unchanged, including the entry
                        // and exit invoice data and the nullable ids.
                        Id = item.Id,
                        IdItemPrincipal = item.IdItemPrincipal,
                        IdEmpresa = item.IdEmpresa,
                        IdCategoria = item.IdCategoria,
                        NomeDaCategoria = categoria.Nome,
                        IdFazenda = item.IdFazenda,
                        Descricao = item.Descricao,
                        Marca = item.Marca,
                        Modelo = item.Modelo,
                        CodigoDeFrota = item.CodigoDeFrota,
                        Placa = item.Placa,
                        UnidadeDeTrabalho = item.UnidadeDeTrabalho,
                        ConsomeCombustivel = item.ConsomeCombustivel,
                        TipoDeUso = item.TipoDeUso,
                        Ativo = item.Ativo,
                        IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                        NomeDaUnidadeDeNegocio = unidade.Nome,
                        CodigoNuntec = item.CodigoNuntec,
                        TipoDeContratacao = item.TipoDeContratacao,
                        IdProprietario = item.IdProprietario,
                        DataDeEntrada = item.DataDeEntrada,
                        NumeroNotaFiscalDeEntrada = item.NumeroNotaFiscalDeEntrada,
                        SerieNotaFiscalDeEntrada = item.SerieNotaFiscalDeEntrada,
                        DataDeSaida = item.DataDeSaida,
                        NumeroNotaFiscalDeSaida = item.NumeroNotaFiscalDeSaida,
                        SerieNotaFiscalDeSaida = item.SerieNotaFiscalDeSaida
                    }).ToList();
        }
    }
}
