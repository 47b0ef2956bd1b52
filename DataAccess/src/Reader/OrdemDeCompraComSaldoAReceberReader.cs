/*
 * Lists a supplier's approved purchase orders that still have quantity left to receive. The first
 * query selects the pending items; their quantity received is computed inside the query. The
 * pending items are grouped by order Id into a lookup. A second query reads the headers of only
 * those orders. Each header then takes its items from the lookup, so an order with no pending item
 * is never returned.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The supplier's approved purchase orders that still have an item with a quantity to
    /// receive, with those items; the quantity received is the sum of the item's deliveries.
    /// </summary>
    public class OrdemDeCompraComSaldoAReceberReader : BasicReader
    {
        /// <summary>
        /// A null idEmpresa means orders of any company are included.
        /// </summary>
        public List<OrdemDeCompraComSaldoAReceberDTO> ListaOrdens(int idFornecedor, int? idEmpresa)
        {
            // The approved status is compared as its int value, so the comparison can be
            // translated into the query.
            var aprovada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.APROVADA;
            // The delivery table stays a queryable, so the per-item sum below runs as a subquery
            // in the same database call.
            var entregas = Db.GetTable<EntregaDeCompraEntity>();

            // The received quantity is summed as decimal?, so an item with no deliveries gives
            // null, which becomes 0. Only items with quantity greater than received are kept. For
            // example, 10 ordered and 4 received is kept, while 10 ordered and 10 received is
            // dropped.
            var itens = (from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                         join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                         where ordem.IdFornecedor == idFornecedor
                             && ordem.Situacao == aprovada
                             && (idEmpresa == null || ordem.IdEmpresa == idEmpresa)
                         let recebida = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)e.Quantidade) ?? 0
                         where item.Quantidade > recebida
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join imobilizado in Db.GetTable<ItemDeImobilizadoEntity>() on item.IdItemDeImobilizado equals imobilizado.Id into imobilizados
                         from imobilizado in imobilizados.DefaultIfEmpty()
                         orderby item.Id
                         select new OrdemDeCompraComSaldoAReceberDTO.Item
                         {
                             // ValorUnitarioMedio spreads the discount over the quantity. For
                             // example, 4 × 25 minus a discount of 10 gives 90, and 90 / 4 gives
                             // 22.5. A quantity of 0 gives 0 instead of a division by zero.
                             Id = item.Id,
                             IdOrdem = item.IdOrdem,
                             NumeroDoPedido = ordem.NumeroDoPedido,
                             Quantidade = item.Quantidade,
                             IdItemDeEstoque = item.IdItemDeEstoque,
                             IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                             NomeDoItem = item.Discriminacao,
                             AbreviaturaDaUnidade = unidade.Abreviatura,
                             PrecoUnitario = item.PrecoUnitario,
                             ValorDoDesconto = item.Desconto,
                             ValorUnitarioMedio = item.Quantidade == 0 ? 0 : (item.Quantidade * item.PrecoUnitario - item.Desconto) / item.Quantidade,
                             QuantidadeRecebida = recebida,
                             IdMoeda = ordem.IdMoeda,
                             IdItemDeImobilizado = item.IdItemDeImobilizado,
                             UnidadeDeTrabalho = imobilizado.UnidadeDeTrabalho,
                             DescricaoDeItemDeImobilizado = imobilizado.Descricao,
                             CodigoDeFrota = imobilizado.CodigoDeFrota,
                             Destino = item.Destino,
                             VariacaoPercentualPermitida = ordem.VariacaoPercentualPermitida
                         }).ToList().ToLookup(i => i.IdOrdem);

            // The lookup keys are the orders that have at least one pending item. When there are
            // none, the header query matches nothing and the result is empty.
            var idsOrdens = itens.Select(g => g.Key).ToList();
            // Company, supplier, crop and currency are left-joined, so a missing row only leaves
            // its name null. Orders come out oldest first, with Id breaking ties.
            var ordens = (from ordem in Db.GetTable<OrdemDeCompraEntity>()
                          where idsOrdens.Contains(ordem.Id)
                          join empresa in Db.GetTable<EmpresaEntity>() on ordem.IdEmpresa equals empresa.Id into empresas
                          from empresa in empresas.DefaultIfEmpty()
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdFornecedor equals fornecedor.Id into fornecedores
                          from fornecedor in fornecedores.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on ordem.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join moeda in Db.GetTable<MoedaEntity>() on ordem.IdMoeda equals moeda.Id into moedas
                          from moeda in moedas.DefaultIfEmpty()
                          orderby ordem.DataDeElaboracao, ordem.Id
                          select new OrdemDeCompraComSaldoAReceberDTO
                          {
                              Id = ordem.Id,
                              DataDeElaboracao = ordem.DataDeElaboracao,
                              IdFornecedor = ordem.IdFornecedor,
                              NomeDaEmpresa = empresa.Nome,
                              NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                              NumeroDoPedido = ordem.NumeroDoPedido,
                              NomeDaCultura = cultura.Nome,
                              NomeDaMoeda = moeda.Nome,
                              EnderecoDeEntrega = ordem.EnderecoDeEntrega
                          }).ToList();

            // Every header Id was taken from the lookup keys, so each order receives at least one
            // item.
            foreach (var ordem in ordens)
                ordem.Itens = itens[ordem.Id].ToList();

            return ordens;
        }
    }
}
