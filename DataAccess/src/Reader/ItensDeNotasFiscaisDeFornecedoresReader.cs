/*
 * Builds one report row for each supplier-invoice item whose invoice has an entry date within a
 * whole-day range. The invoice is the only required join. Company, supplier, stock item and its
 * group, unit, storage place, business unit, fixed asset and purchase-order item are all left
 * joins, so a missing reference leaves that name or id empty and does not drop the row. Rows come
 * out by entry date, then invoice id, then item id, and ToList runs the query once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the items of the supplier invoices entered between two dates (both days included),
    /// with the names of the company, supplier, stock item and group, unit, storage place,
    /// business unit and fixed asset they refer to.
    /// </summary>
    public class ItensDeNotasFiscaisDeFornecedoresReader : BasicReader
    {
        /// <summary>
        /// Only the date parts of dataInicial and dataFinal are used. If dataFinal is before
        /// dataInicial, no invoice can match and the list is empty.
        /// </summary>
        public List<ItemDeNotaFiscalDeFornecedorProxy> ListaItens(DateTime dataInicial, DateTime dataFinal)
        {
            // The time of day is dropped, so an invoice entered at any hour of the first day is
            // included.
            var inicio = dataInicial.Date;
            // The end bound is exclusive and falls on midnight after the last day. For days 10 to
            // 12, inicio is day 10 at 00:00 and fim is day 13 at 00:00, so an entry at 23:59 on
            // day 12 is in and one at 00:00 on day 13 is out.
            var fim = dataFinal.Date.AddDays(1);

            // An item whose IdNota matches no invoice is dropped by this inner join. The group
            // join uses itemDeEstoque.IdGrupo, so when the stock item is missing the group name is
            // empty too.
            return (from item in Db.GetTable<ItemDeNotaFiscalDeCompraEntity>()
                    join nota in Db.GetTable<NotaFiscalDeCompraEntity>() on item.IdNota equals nota.Id
                    where nota.DataDeEntrada >= inicio && nota.DataDeEntrada < fim
                    join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id into empresas
                    from empresa in empresas.DefaultIfEmpty()
                    join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on nota.IdFornecedor equals fornecedor.Id into fornecedores
                    from fornecedor in fornecedores.DefaultIfEmpty()
                    join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItem equals itemDeEstoque.Id into itensDeEstoque
                    from itemDeEstoque in itensDeEstoque.DefaultIfEmpty()
                    join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on itemDeEstoque.IdGrupo equals grupo.Id into grupos
                    from grupo in grupos.DefaultIfEmpty()
                    join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                    from unidade in unidades.DefaultIfEmpty()
                    join local in Db.GetTable<LocalDeArmazenagemEntity>() on item.IdLocalDeArmazenagem equals local.Id into locais
                    from local in locais.DefaultIfEmpty()
                    join unidadeDeNegocio in Db.GetTable<UnidadeDeNegocioEntity>() on nota.IdUnidadeDeNegocio equals unidadeDeNegocio.Id into unidadesDeNegocio
                    from unidadeDeNegocio in unidadesDeNegocio.DefaultIfEmpty()
                    join imobilizado in Db.GetTable<ItemDeImobilizadoEntity>() on item.IdItemDeImobilizado equals imobilizado.Id into imobilizados
                    from imobilizado in imobilizados.DefaultIfEmpty()
                    join itemDeOrdem in Db.GetTable<ItemDeOrdemDeCompraEntity>() on item.IdItemDeOrdemDeCompra equals itemDeOrdem.Id into itensDeOrdens
                    from itemDeOrdem in itensDeOrdens.DefaultIfEmpty()
                    orderby nota.DataDeEntrada, nota.Id, item.Id
                    select new ItemDeNotaFiscalDeFornecedorProxy
                    {
                        // IdEmpresa is the only id turned from null into 0; the other nullable ids
                        // pass through as they are. IdOrdemDeCompra comes from the joined order
                        // item and is null when the invoice item is linked to none.
                        IdItem = item.Id,
                        IdNota = nota.Id,
                        IdFornecedor = nota.IdFornecedor,
                        IdEmpresa = nota.IdEmpresa ?? 0,
                        IdItemDeEstoque = item.IdItem,
                        IdUnidadeDeMedida = item.IdUnidade,
                        IdLocalDeArmazenagem = item.IdLocalDeArmazenagem,
                        IdUnidadeDeNegocio = nota.IdUnidadeDeNegocio,
                        IdItemDeImobilizado = item.IdItemDeImobilizado,
                        DataDeEmissao = nota.DataDeEmissao,
                        DataDeEntrada = nota.DataDeEntrada,
                        NumeroNotaFiscal = nota.NumeroNotaFiscal,
                        Destino = item.Destino,
                        Especificacoes = item.Especificacoes,
                        IdOrdemDeCompra = itemDeOrdem.IdOrdem,
                        Quantidade = item.Quantidade,
                        ValorUnitario = item.ValorUnitario,
                        ValorBruto = item.Valor,
                        ValorAcrescimosEDescontos = item.ValorAcrescimosEDescontos,
                        ValorRateioFrete = item.ValorRateioFrete,
                        ValorFinalLiquido = item.ValorFinalLiquido,
                        NaturezaDaOperacao = nota.NaturezaDaOperacao,
                        CfopEntrada = item.CfopEntrada,
                        NomeDaEmpresa = empresa.Nome,
                        NomeDoFornecedor = fornecedor.Nome,
                        NomeDoItemDeEstoque = itemDeEstoque.Nome,
                        NomeDoGrupoDeEstoque = grupo.Nome,
                        AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                        NomeDoLocalDeArmazenagem = local.Nome,
                        NomeDaUnidadeDeNegocio = unidadeDeNegocio.Nome,
                        CodigoDeFrota = imobilizado.CodigoDeFrota,
                        DescricaoDoImobilizado = imobilizado.Descricao,
                        SiglaDoEstadoDeOrigem = nota.SiglaDoEstadoDeOrigem
                    }).ToList();
        }
    }
}
