/*
 * Works in two queries and one expansion in memory. The first query loads the items of
 * non-cancelled orders issued in the period, with their order, optional farm and feed. The second
 * loads the ingredient lines of the active formulas of just those feeds, keeping only the highest
 * version per feed. Each item is then split into one row per ingredient, sharing the item's
 * adjusted quantity in proportion to the ingredient's quantity in the formula.
 */
using DataAccess.Entity;
using Domain.entity;
using Domain.view;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The ingredients the feed orders of a period demand: for each item of an order issued in
    /// the period and not cancelled, each ingredient of the feed's formula in force in the share
    /// of the item's adjusted quantity the formula gives it.
    /// </summary>
    public class RelatorioDeDemandaDeIngredientesReader : BasicReader
    {
        public IEnumerable<ViewIngredienteDePedido> MontaRelatorio(DateTime dataInicial, DateTime dataFinal)
        {
            // The range runs from the start of the first day to the start of the day after the
            // last, so the whole final day is included.
            var inicio = dataInicial.Date;
            var limite = dataFinal.Date.AddDays(1);

            // The farm join is a left join, so an order without a farm is still listed.
            var itens = (from item in Db.GetTable<ItemDePedidoDeRacao>()
                         join pedido in Db.GetTable<PedidoDeRacao>() on item.IdPedidoDeRacao equals pedido.Id
                         join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id into granjas
                         from granja in granjas.DefaultIfEmpty()
                         join racao in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals racao.Id
                         where pedido.DataDeCancelamento == null && pedido.DataDeEmissao >= inicio && pedido.DataDeEmissao < limite
                         orderby pedido.DataDeEmissao, pedido.Id, item.Numero
                         select new { IdPedido = pedido.Id, pedido.DataDeEmissao, NomeDaGranja = granja.Nome, IdRacao = racao.Id, NomeDaRacao = racao.Nome, item.QuantidadeAjustada }).ToList();

            // Only the feeds the items use are looked up when loading formulas.
            var idsRacoes = itens.Select(i => i.IdRacao).Distinct().ToList();
            // A formula counts when it has an activation date and no inactivation date. If a feed
            // has several such formulas, the dictionary keeps only the lines of the highest
            // Versao.
            var formulas = (from formula in Db.GetTable<FormulaDeRacaoEntity>()
                            join item in Db.GetTable<ItemDeFormulaDeRacaoEntity>() on formula.Id equals item.IdFormulaDeRacao
                            join ingrediente in Db.GetTable<ItemDeEstoqueEntity>() on item.IdProduto equals ingrediente.Id
                            where idsRacoes.Contains(formula.IdProduto) && formula.DataDaAtivacao != null && formula.DataDaInativacao == null
                            select new { formula.IdProduto, formula.Versao, item.Quantidade, IdIngrediente = ingrediente.Id, NomeDoIngrediente = ingrediente.Nome }).ToList()
                           .GroupBy(f => f.IdProduto)
                           .ToDictionary(g => g.Key, g => g.Where(f => f.Versao == g.Max(v => v.Versao)).ToList());

            var linhas = new List<ViewIngredienteDePedido>();
            foreach (var item in itens)
            {
                // An item whose feed has no formula in force yields no rows.
                if (!formulas.TryGetValue(item.IdRacao, out var formula))
                    continue;
                var total = formula.Sum(f => f.Quantidade);
                // A formula whose quantities add to zero is skipped, which keeps the division
                // below from failing.
                if (total == 0)
                    continue;
                // Example: an adjusted quantity of 100 and formula quantities 2 and 1 (total 3)
                // give 66.6667 and 33.3333. Because of rounding, the shares may not add back
                // exactly to the item's quantity.
                linhas.AddRange(formula.Select(f => new ViewIngredienteDePedido
                {
                    IdPedido = item.IdPedido,
                    DataDeEmissao = item.DataDeEmissao,
                    NomeDaGranja = item.NomeDaGranja,
                    IdRacao = item.IdRacao,
                    NomeDaRacao = item.NomeDaRacao,
                    IdIngrediente = f.IdIngrediente,
                    NomeDoIngrediente = f.NomeDoIngrediente,
                    Quantidade = decimal.Round(item.QuantidadeAjustada * f.Quantidade / total, 4)
                }));
            }
            // Rows follow the item order (issue date, order, item number), and each item's
            // ingredients follow the order the formula query returned.
            return linhas;
        }
    }
}
