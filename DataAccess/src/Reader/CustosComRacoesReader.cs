/*
 * Finds the user's farms and then runs separate queries for the period's feed consumption exits,
 * their monthly inventory consumptions, the formula of each consumed feed and each farm's mill
 * overhead. The rest of the work happens in memory, where each farm and feed pair of the
 * consumption is combined with its formula, estimate and overhead share. Pairs without consumption
 * exits in the period produce no row.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The cost of the feed the farms the user may access consumed in a period, per farm and
    /// feed: the consumption their feed inventories posted to stock ("ConsumoDeRacao" exits) and
    /// its value, the dry and wet corn the feeds' formulas estimate for it, and the farm's feed
    /// mill overhead of the months in the period, shared among its feeds by quantity consumed.
    /// </summary>
    public class CustosComRacoesReader : BasicReader
    {
        public List<CustoComRacaoDTO> ListaCustos(int idUsuario, DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The end date is included by comparing against the following midnight: a period
            // ending on 31 March keeps dates before 1 April.
            var limite = dataFinal.Date.AddDays(1);
            // A user linked to no farm gives empty lists all the way down and an empty result.
            var idsGranjas = Db.GetTable<UsuarioEmGranja>().Where(u => u.IdUsuario == idUsuario).Select(u => u.IdGranja).ToList();

            // Exits are tied to an inventory through IdOrigem and summed by farm and feed, in both
            // quantity and value.
            var consumos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                            join inventario in Db.GetTable<InventarioDeRacoesEmGranjaEntity>() on movimento.IdOrigem equals inventario.Id
                            where movimento.Origem == "ConsumoDeRacao" && movimento.Natureza == "SAIDA"
                                  && movimento.DataReferencia >= inicio && movimento.DataReferencia < limite
                                  && idsGranjas.Contains(inventario.IdGranja)
                            group movimento by new { inventario.IdGranja, movimento.IdItem } into g
                            select new { g.Key.IdGranja, g.Key.IdItem, Quantidade = g.Sum(m => m.Quantidade), Valor = g.Sum(m => m.Valor) }).ToList();

            // The month test runs in memory, after ToList, because it builds dates from year and
            // month. A month counts from the start date's month up to the exclusive end bound, so
            // 15 January to 10 February takes January and February.
            var estimativas = (from item in Db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>()
                               join inventario in Db.GetTable<InventarioDeRacoesEmGranjaEntity>() on item.IdInventario equals inventario.Id
                               where idsGranjas.Contains(inventario.IdGranja)
                               select new { inventario.IdGranja, inventario.Ano, inventario.Mes, item.IdItemDeEstoque, item.Consumo }).ToList()
                              .Where(i => new DateTime(i.Ano, i.Mes, 1) >= new DateTime(inicio.Year, inicio.Month, 1) && new DateTime(i.Ano, i.Mes, 1) < limite)
                              .ToList();

            var idsRacoes = consumos.Select(c => c.IdItem).Distinct().ToList();
            // Only formulas that were activated and not inactivated count. For each feed the
            // highest version is kept.
            var formulas = Db.GetTable<FormulaDeRacaoEntity>()
                .Where(f => idsRacoes.Contains(f.IdProduto) && f.DataDaAtivacao != null && f.DataDaInativacao == null)
                .Select(f => new { f.IdProduto, f.Versao, f.PercentagemMilhoSeco, f.PercentagemMilhoUmido }).ToList()
                .GroupBy(f => f.IdProduto).ToDictionary(g => g.Key, g => g.OrderByDescending(f => f.Versao).First());

            // Each farm's overhead is summed over the months in the period, using the same month
            // test as the estimates.
            var custosFabris = Db.GetTable<CustoFabrilRacoesEntity>().Where(c => idsGranjas.Contains(c.IdGranja)).ToList()
                .Where(c => new DateTime(c.Ano, c.Mes, 1) >= new DateTime(inicio.Year, inicio.Month, 1) && new DateTime(c.Ano, c.Mes, 1) < limite)
                .GroupBy(c => c.IdGranja).ToDictionary(g => g.Key, g => g.Sum(c => c.Valor));

            return consumos.Select(c =>
            {
                // A feed without a formula or a farm without overhead leaves null or 0 here, which
                // gives 0 corn and 0 overhead below.
                formulas.TryGetValue(c.IdItem, out var formula);
                custosFabris.TryGetValue(c.IdGranja, out var custoFabril);
                // Overhead is shared by quantity consumed: 1000 of overhead, a farm consumption of
                // 400 and 100 of this feed give 250.00.
                var consumoDaGranja = consumos.Where(o => o.IdGranja == c.IdGranja).Sum(o => o.Quantidade);
                // The corn estimate is this consumption times the formula percentage over 100, so
                // 2000 at 60 percent gives 1200.00.
                var consumoEstimado = estimativas.Where(e => e.IdGranja == c.IdGranja && e.IdItemDeEstoque == c.IdItem).Sum(e => e.Consumo);
                return new CustoComRacaoDTO
                {
                    IdGranja = c.IdGranja,
                    IdItemDeEstoque = c.IdItem,
                    ConsumoDeProduto = c.Quantidade,
                    CustoDoProduto = c.Valor,
                    ConsumoTeoricoDeMilhoSeco = Math.Round(consumoEstimado * (formula?.PercentagemMilhoSeco ?? 0) / 100, 2),
                    ConsumoTeoricoDeMilhoUmido = Math.Round(consumoEstimado * (formula?.PercentagemMilhoUmido ?? 0) / 100, 2),
                    CustosIndiretos = consumoDaGranja == 0 ? 0 : Math.Round(custoFabril * c.Quantidade / consumoDaGranja, 2)
                };
            }).OrderBy(c => c.IdGranja).ThenBy(c => c.IdItemDeEstoque).ToList();
        }
    }
}
