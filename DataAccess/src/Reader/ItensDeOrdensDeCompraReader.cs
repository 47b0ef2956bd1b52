/*
 * Lists the items of non-cancelled purchase orders together with what has been received for each,
 * in two composed stages. The first stage filters by optional elaboration dates and by whether a
 * balance remains, and computes the received quantity and value from the deliveries. The second
 * stage left-joins the descriptive names and derives the value fields. Nothing runs until the
 * final ToList, which sends both stages as one query.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the items of the purchase orders that are not cancelled, drawn up within the dates
    /// asked for, with what was received of each (the sum of its deliveries); items still to be
    /// received, items fully received, or both.
    /// </summary>
    public class ItensDeOrdensDeCompraReader : BasicReader
    {
        /// <summary>
        /// With filtraDataInicial or filtraDataFinal false, that date is ignored. comSaldo keeps
        /// items still to be received and semSaldo keeps fully received ones: both true lists every
        /// item, and both false returns an empty list.
        /// </summary>
        public ItensDeOrdensDeCompraDTO ListaItens(bool filtraDataInicial, DateTime dataInicial, bool filtraDataFinal
            , DateTime dataFinal, bool comSaldo, bool semSaldo)
        {
            // Only cancelled orders are left out, so orders in any other situation are listed.
            var cancelada = (int)global::Constants.Enumeration.SituacaoDeOrdemDeCompra.CANCELADA;
            // Same whole-day bounds as elsewhere: the start is midnight of the first day,
            // inclusive.
            var inicio = dataInicial.Date;
            // The end is midnight after the last day and is exclusive, so the whole last day is
            // included.
            var fim = dataFinal.Date.AddDays(1);
            // Kept as a table query so both correlated sums below are translated into the database
            // query.
            var entregas = Db.GetTable<EntregaDeCompraEntity>();

            // valorRecebido uses each delivery's own price, not the order price. Deliveries of 2
            // at 5 and 3 at 6 give recebida 5 and valorRecebido 28. An item of 10 with 5 received
            // counts as having a balance; with 10 or more received it counts as having none.
            var query = from item in Db.GetTable<ItemDeOrdemDeCompraEntity>()
                        join ordem in Db.GetTable<OrdemDeCompraEntity>() on item.IdOrdem equals ordem.Id
                        where ordem.Situacao != cancelada
                            && (!filtraDataInicial || ordem.DataDeElaboracao >= inicio)
                            && (!filtraDataFinal || ordem.DataDeElaboracao < fim)
                        let recebida = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)e.Quantidade) ?? 0
                        let valorRecebido = entregas.Where(e => e.IdItemDeOrdemDeCompra == item.Id).Sum(e => (decimal?)(e.Quantidade * e.PrecoUnitario)) ?? 0
                        where (comSaldo && item.Quantidade > recebida) || (semSaldo && item.Quantidade <= recebida)
                        select new { item, ordem, recebida, valorRecebido };

            // Every join here is a left join, so a missing company, supplier, currency, year,
            // crop, unit or asset never drops an item. The group is reached through the stock item
            // and is empty when the stock item is missing.
            var itens = (from q in query
                         join empresa in Db.GetTable<EmpresaEntity>() on q.ordem.IdEmpresa equals empresa.Id into empresas
                         from empresa in empresas.DefaultIfEmpty()
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on q.ordem.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         join moeda in Db.GetTable<MoedaEntity>() on q.ordem.IdMoeda equals moeda.Id into moedas
                         from moeda in moedas.DefaultIfEmpty()
                         join ano in Db.GetTable<AnoAgricolaEntity>() on q.ordem.IdAnoAgricola equals ano.Id into anos
                         from ano in anos.DefaultIfEmpty()
                         join cultura in Db.GetTable<CulturaEntity>() on q.ordem.IdCultura equals cultura.Id into culturas
                         from cultura in culturas.DefaultIfEmpty()
                         join unidadeDeNegocio in Db.GetTable<UnidadeDeNegocioEntity>() on q.ordem.IdUnidadeDeNegocio equals unidadeDeNegocio.Id into unidadesDeNegocio
                         from unidadeDeNegocio in unidadesDeNegocio.DefaultIfEmpty()
                         join itemDeEstoque in Db.GetTable<ItemDeEstoqueEntity>() on q.item.IdItemDeEstoque equals itemDeEstoque.Id into itensDeEstoque
                         from itemDeEstoque in itensDeEstoque.DefaultIfEmpty()
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on itemDeEstoque.IdGrupo equals grupo.Id into grupos
                         from grupo in grupos.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on q.item.IdUnidadeDeMedida equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         join imobilizado in Db.GetTable<ItemDeImobilizadoEntity>() on q.item.IdItemDeImobilizado equals imobilizado.Id into imobilizados
                         from imobilizado in imobilizados.DefaultIfEmpty()
                         orderby q.ordem.DataDeElaboracao, q.ordem.Id, q.item.Id
                         select new ItensDeOrdensDeCompraDTO.Item
                         {
                             // Worked example for the derived values: quantity 4, price 10,
                             // discount 4 gives ValorBruto 40, ValorLiquido 36 and
                             // ValorUnitarioMedio 9. A quantity of 0 makes ValorUnitarioMedio
                             // null, so there is no division by zero. Multiplo is always 1.
                             IdOrdem = q.ordem.Id,
                             IdItemDeOrdem = q.item.Id,
                             DataDeElaboracao = q.ordem.DataDeElaboracao,
                             Titulo = q.ordem.Titulo,
                             IdEmpresa = q.ordem.IdEmpresa,
                             Situacao = q.ordem.Situacao,
                             NomeDaEmpresa = empresa.Nome,
                             IdFornecedor = q.ordem.IdFornecedor,
                             NomeDoFornecedor = fornecedor.Nome,
                             NomeFantasiaDoFornecedor = fornecedor.NomeFantasia,
                             NomeDaMoeda = moeda.Nome,
                             EnderecoDeEntrega = q.ordem.EnderecoDeEntrega,
                             PrazoDeEntrega = q.ordem.PrazoDeEntrega,
                             NumeroDoPedido = q.ordem.NumeroDoPedido,
                             NomeDoAnoAgricola = ano.AnoFormatado,
                             NomeDaCultura = cultura.Nome,
                             NomeDaUnidadeDeNegocio = unidadeDeNegocio.Nome,
                             NomeDoGrupo = grupo.Nome,
                             IdItemDeEstoque = q.item.IdItemDeEstoque,
                             NomeDoItem = q.item.Discriminacao,
                             IdUnidadeDeMedida = q.item.IdUnidadeDeMedida,
                             Prioridade = q.item.Prioridade,
                             Aplicacao = q.item.Aplicacao,
                             Destino = q.item.Destino,
                             CodigoDeFrota = imobilizado.CodigoDeFrota,
                             UnidadeDeTrabalho = imobilizado.UnidadeDeTrabalho,
                             DescricaoDoBem = imobilizado.Descricao,
                             AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                             Multiplo = 1,
                             QuantidadePedida = q.item.Quantidade,
                             PrecoUnitario = q.item.PrecoUnitario,
                             ValorBruto = q.item.Quantidade * q.item.PrecoUnitario,
                             ValorDoDesconto = q.item.Desconto,
                             ValorLiquido = q.item.Quantidade * q.item.PrecoUnitario - q.item.Desconto,
                             ValorUnitarioMedio = q.item.Quantidade == 0 ? null : (q.item.Quantidade * q.item.PrecoUnitario - q.item.Desconto) / q.item.Quantidade,
                             IdMoeda = q.ordem.IdMoeda,
                             IdItemDeImobilizado = q.item.IdItemDeImobilizado,
                             ValorDaMercadoriaRecebida = q.valorRecebido,
                             QuantidadeRecebida = q.recebida
                         }).ToList();

            // Itens is an empty list when no item passes the filters.
            return new ItensDeOrdensDeCompraDTO { Itens = itens };
        }
    }
}
