/*
 * Builds a cost report per feed, farm and production day from three queries joined in memory. The
 * batch query's ids narrow the destination query and the stock-exit query, and both results become
 * lookups keyed by batch id. Each batch is paired with the farm of its first destination, and
 * batches without a matching farm are dropped. The remaining batches are grouped into items whose
 * subitems total the exits per ingredient. The summary lists of feeds, ingredients and farms are
 * then derived from those items alone.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What producing each feed cost per farm and production day: the ingredients that the
    /// production batches of the period took from stock (their "ProducaoDeRacao" exits), with the
    /// quantity used and its value; a batch counts for the farm of its first destination.
    /// </summary>
    public class CustosPorFormulaReader : BasicReader
    {
        public CustosPorFormulaDTO ListaCustos(FiltroCustosPorFormulaDTO filtro)
        {
            // A null period means no start bound and no real end bound.
            var periodo = filtro.Periodo;
            var considerarInicio = periodo != null && periodo.ConsiderarDataInicial;
            // The start only applies when ConsiderarDataInicial is set, so MinValue is just a
            // placeholder that the query never tests.
            var inicio = periodo?.DataInicial.Date ?? System.DateTime.MinValue;
            // The end bound is exclusive and falls on the day after DataFinal, so a DataFinal of
            // the 10th at 15:00 gives midnight of the 11th and the whole 10th is kept.
            var limite = periodo?.DataFinal.Date.AddDays(1) ?? System.DateTime.MaxValue.Date;
            var qualquerProduto = filtro.IsIncluirQualquerProduto;
            // A null list becomes empty, so with IsIncluirQualquerProduto false and no ids, no
            // batch passes the product test.
            var idsProdutos = filtro.IdsProdutos ?? new List<int>();
            var qualquerGranja = filtro.IsIncluirQualquerGranja;
            var idsGranjas = filtro.IdsGranjas ?? new List<int>();

            // Keeps only batches with a produced quantity other than zero and a production date,
            // which lets the select read DataDeProducao.Value.
            var bateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                             join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                             join racao in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals racao.Id
                             where batelada.QuantidadeProduzida != 0 && batelada.DataDeProducao != null
                                   && (!considerarInicio || batelada.DataDeProducao >= inicio) && batelada.DataDeProducao < limite
                                   && (qualquerProduto || idsProdutos.Contains(racao.Id))
                             select new { batelada.Id, DataDeProducao = batelada.DataDeProducao.Value, IdRacao = racao.Id, NomeDaRacao = racao.Nome }).ToList();
            // These ids narrow both following queries to the batches just found.
            var idsBateladas = bateladas.Select(b => b.Id).ToList();

            // Ordering by destination id before ToLookup keeps each batch's destinations in id
            // order, so FirstOrDefault below picks the lowest-id destination.
            var granjas = (from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                           join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                           join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                           where idsBateladas.Contains(destino.IdBatelada)
                           orderby destino.Id
                           select new { destino.IdBatelada, granja.Id, granja.Nome }).ToList()
                          .ToLookup(g => g.IdBatelada);

            // Only "SAIDA" movements whose origin is "ProducaoDeRacao" count, with IdOrigem read
            // as the batch id.
            var baixas = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                          where movimento.Origem == "ProducaoDeRacao" && movimento.Natureza == "SAIDA" && idsBateladas.Contains(movimento.IdOrigem)
                          select new { movimento.IdOrigem, movimento.IdItem, item.Nome, movimento.Quantidade, movimento.Valor }).ToList()
                         .ToLookup(b => b.IdOrigem);

            // A batch with no destination gets an empty lookup entry, so its Granja is null and
            // the Where drops it before the farm filter.
            var linhas = bateladas.Select(b => new { Batelada = b, Granja = granjas[b.Id].FirstOrDefault() })
                .Where(l => l.Granja != null && (qualquerGranja || idsGranjas.Contains(l.Granja.Id)))
                .ToList();

            // The key uses the date without its time, so batches of one feed for one farm on one
            // day merge; if two such batches each took 100 of an ingredient valued at 50, the
            // subitem shows 200 and 100.
            var itens = linhas.GroupBy(l => new { l.Batelada.IdRacao, l.Batelada.NomeDaRacao, IdGranja = l.Granja.Id, NomeDaGranja = l.Granja.Nome, Data = l.Batelada.DataDeProducao.Date })
                .OrderBy(g => g.Key.Data).ThenBy(g => g.Key.NomeDaRacao).ThenBy(g => g.Key.NomeDaGranja)
                .Select(g => new CustosPorFormulaDTO.Item
                {
                    IdItemDeEstoque = g.Key.IdRacao,
                    NomeDoItemDeEstoque = g.Key.NomeDaRacao,
                    IdGranja = g.Key.IdGranja,
                    NomeDaGranja = g.Key.NomeDaGranja,
                    DataDeProducao = g.Key.Data,
                    AnoDoCustoFabril = g.Key.Data.Year,
                    MesDoCustoFabril = g.Key.Data.Month,
                    Subitens = g.SelectMany(l => baixas[l.Batelada.Id])
                        .GroupBy(b => new { b.IdItem, b.Nome })
                        .OrderBy(s => s.Key.Nome)
                        .Select(s => new CustosPorFormulaDTO.Subitem
                        {
                            IdItemDeEstoque = s.Key.IdItem,
                            NomeDoItemDeEstoque = s.Key.Nome,
                            QuantidadeUtilizada = s.Sum(b => b.Quantidade),
                            CustoTotal = s.Sum(b => b.Valor)
                        }).ToList()
                }).ToList();

            // Each summary list is distinct by id, takes the name from the first item found and is
            // sorted by name; it only covers what appears in the items.
            return new CustosPorFormulaDTO
            {
                Itens = itens,
                Produtos = itens.GroupBy(i => i.IdItemDeEstoque).Select(g => new CustosPorFormulaDTO.ItemDeEstoque { Id = g.Key, Nome = g.First().NomeDoItemDeEstoque }).OrderBy(p => p.Nome).ToList(),
                Ingredientes = itens.SelectMany(i => i.Subitens).GroupBy(s => s.IdItemDeEstoque).Select(g => new CustosPorFormulaDTO.ItemDeEstoque { Id = g.Key, Nome = g.First().NomeDoItemDeEstoque }).OrderBy(p => p.Nome).ToList(),
                Granjas = itens.GroupBy(i => i.IdGranja).Select(g => new CustosPorFormulaDTO.Granja { Id = g.Key, Nome = g.First().NomeDaGranja }).OrderBy(p => p.Nome).ToList()
            };
        }
    }
}
