/*
 * Reads each refuelling in the period with its asset, category, farm and the value of its stock
 * movements in one query, then groups the rows in memory into one line per asset and farm, sorted
 * by category, fleet code and farm.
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
    /// Fuel put into each machine or vehicle in a period, by farm: litres, first and last meter
    /// readings and the stock value of the fuel issued.
    /// </summary>
    public class RelatorioDeConsumoDeCombustivelReader : BasicReader
    {
        public List<ConsumoDeCombustivelDTO> ConsultaRelatorio(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The end is exclusive and one day past the final date, so refuellings at any hour of
            // the final day count.
            var fim = dataFinal.Date.AddDays(1);
            // Asset and category are inner joins, so a refuelling whose asset or category row is
            // missing is left out; the farm is a left join, and a missing one gives a null farm
            // name. Valor sums the stock movements with origin "AbastecimentoDeCombustivel" and
            // this refuelling's id, and is 0 when there are none.
            var abastecimentos = (from abastecimento in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                                  join item in Db.GetTable<ItemDeImobilizadoEntity>() on abastecimento.IdItemDeImobilizado equals item.Id
                                  join categoria in Db.GetTable<CategoriaDeImobilizado>() on item.IdCategoria equals categoria.Id
                                  join fazenda in Db.GetTable<Fazenda>() on abastecimento.IdFazenda equals fazenda.Id into fazendas
                                  from fazenda in fazendas.DefaultIfEmpty()
                                  where abastecimento.DataReferencia >= inicio && abastecimento.DataReferencia < fim
                                  select new
                                  {
                                      item.Id,
                                      categoria.Nome,
                                      item.CodigoDeFrota,
                                      item.Descricao,
                                      NomeDaFazenda = fazenda.Nome,
                                      abastecimento.Quantidade,
                                      abastecimento.HorimetroOdometro,
                                      item.UnidadeDeTrabalho,
                                      Valor = Db.GetTable<MovimentoDeEstoque>().Where(m => m.Origem == "AbastecimentoDeCombustivel" && m.IdOrigem == abastecimento.Id).Sum(m => (decimal?)m.Valor) ?? 0m
                                  }).ToList();

            // Lines are keyed by asset id and farm name, so one asset at two farms gives two
            // lines. Consumption sums the litres, the meter readings take the lowest and highest,
            // and the value is the absolute of the summed movements: movements summing to -200
            // show as 200.
            return abastecimentos.GroupBy(a => new { a.Id, a.NomeDaFazenda })
                                 .Select(g => new ConsumoDeCombustivelDTO
                                 {
                                     IdItemDeImobilizado = g.Key.Id,
                                     NomeDaCategoriaDeImobilizado = g.First().Nome,
                                     CodigoDeFrota = g.First().CodigoDeFrota,
                                     NomeDoItemDeImobilizado = g.First().Descricao,
                                     NomeDaFazenda = g.Key.NomeDaFazenda,
                                     Consumo = g.Sum(a => a.Quantidade),
                                     HorimetroOdometroInicial = g.Min(a => a.HorimetroOdometro),
                                     HorimetroOdometroFinal = g.Max(a => a.HorimetroOdometro),
                                     UnidadeDeTrabalho = g.First().UnidadeDeTrabalho,
                                     ValorTotalConsumo = Math.Abs(g.Sum(a => a.Valor))
                                 })
                                 .OrderBy(c => c.NomeDaCategoriaDeImobilizado).ThenBy(c => c.CodigoDeFrota).ThenBy(c => c.NomeDaFazenda).ToList();
        }
    }
}
