/*
 * Lists fixed-asset items with their depreciation settings by composing one query. Optional
 * filters are applied to the item table first. The items are then joined to company, category,
 * accounts, unit and cost centre, and the whole query runs once at ToList.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The fixed-asset items with their depreciation settings (frequency, useful life, residual
    /// rate, depreciation account and cost centre) and the names those settings point to.
    /// </summary>
    public class DepreciacoesReader : BasicReader
    {
        public DepreciacoesDTO ListaDepreciacoes(FiltroDepreciacoesDTO filtro)
        {
            // Typed as a queryable so that each Where below can be reassigned to the same variable
            // and stays part of the query.
            var itens = Db.GetTable<ItemDeImobilizadoEntity>().AsQueryable();
            // Inactive items are left out unless the filter asks for them.
            if (!filtro.IsConsiderarInativos) itens = itens.Where(i => i.Ativo);
            // The company and category filters apply only when their flags are set, and then the
            // id lists are used as given.
            if (filtro.IsFiltrarEmpresas) itens = itens.Where(i => filtro.IdsEmpresas.Contains(i.IdEmpresa));
            if (filtro.IsFiltrarCategorias) itens = itens.Where(i => filtro.IdsCategorias.Contains(i.IdCategoria));

            // Company, category and asset account are inner joins, so an item whose reference
            // finds no row is not listed. Unit, depreciation account and cost centre are left
            // joins, so the item has no such name when it has none or the row is not found. Rows
            // are ordered by item code.
            var depreciacoes = from item in itens
                               join empresa in Db.GetTable<EmpresaEntity>() on item.IdEmpresa equals empresa.Id
                               join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id
                               join conta in Db.GetTable<ContaContabilEntity>() on item.IdContaContabil equals conta.Id
                               join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on item.IdUnidadeDeNegocio equals unidade.Id into unidades
                               from unidade in unidades.DefaultIfEmpty()
                               join contaDepreciacao in Db.GetTable<ContaContabilEntity>() on item.IdContaContabilDepreciacao equals contaDepreciacao.Id into contasDepreciacao
                               from contaDepreciacao in contasDepreciacao.DefaultIfEmpty()
                               join centro in Db.GetTable<CentroDeCustoEntity>() on item.IdCentroDeCustoDepreciacao equals centro.Id into centros
                               from centro in centros.DefaultIfEmpty()
                               orderby item.Codigo
                               select new DepreciacoesDTO.Item
                               {
                                   // Ids come from the item itself, so an id can be set while its
                                   // matching name is missing.
                                   Id = item.Id,
                                   Codigo = item.Codigo,
                                   Descricao = item.Descricao,
                                   DataDeAquisicao = item.DataDeAquisicao,
                                   ValorDeAquisicao = item.ValorDeAquisicao,
                                   FrequenciaDeDepreciacao = item.FrequenciaDeDepreciacao,
                                   VidaUtil = item.VidaUtil,
                                   TaxaDeValorResidual = item.TaxaDeValorResidual,
                                   IdEmpresa = item.IdEmpresa,
                                   NomeDaEmpresa = empresa.Nome,
                                   IdCategoria = item.IdCategoria,
                                   NomeDaCategoria = categoria.Nome,
                                   IdUnidadeDeNegocio = item.IdUnidadeDeNegocio,
                                   NomeDaUnidadeDeNegocio = unidade.Nome,
                                   IdContaContabilImobilizado = item.IdContaContabil,
                                   CodigoReduzidoDaContaContabilImobilizado = conta.CodigoReduzido,
                                   ClassificacaoDaContaContabilImobilizado = conta.Classificacao,
                                   NomeDaContaContabilImobilizado = conta.Nome,
                                   IdContaContabilDepreciacao = item.IdContaContabilDepreciacao,
                                   CodigoReduzidoDaContaContabilDepreciacao = contaDepreciacao.CodigoReduzido,
                                   ClassificacaoDaContaContabilDepreciacao = contaDepreciacao.Classificacao,
                                   NomeDaContaContabilDepreciacao = contaDepreciacao.Nome,
                                   IdCentroDeCustoDepreciacao = item.IdCentroDeCustoDepreciacao,
                                   NomeDoCentroDeCustoDepreciacao = centro.Nome
                               };

            // The query runs here, once, and its rows become the DTO's item list.
            return new DepreciacoesDTO { Itens = depreciacoes.ToList() };
        }
    }
}
