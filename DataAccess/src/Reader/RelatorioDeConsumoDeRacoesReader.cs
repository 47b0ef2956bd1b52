/*
 * Reads the period's feed consumptions with their item and cost centre names in one query, then
 * builds the report in memory: a column per feed, one group per cost centre with one line per day,
 * and finally the running totals computed by the DTO.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The daily feed consumption of a period: one column per feed consumed, one group per cost
    /// centre and in it one line per day with the quantity of each feed and the quantity
    /// accumulated up to that day.
    /// </summary>
    public class RelatorioDeConsumoDeRacoesReader : BasicReader
    {
        public RelatorioDeConsumoDeRacoesDTO MontaRelatorio(DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // Exclusive end one day past the final date, so the whole final day counts.
            var limite = dataFinal.Date.AddDays(1);

            // Inner joins leave out consumptions whose stock item or cost centre row is missing.
            var consumos = (from consumo in Db.GetTable<ConsumoDeRacaoEntity>()
                            join item in Db.GetTable<ItemDeEstoqueEntity>() on consumo.IdItemDeEstoque equals item.Id
                            join centro in Db.GetTable<CentroDeCustoEntity>() on consumo.IdCentroDeCusto equals centro.Id
                            where consumo.DataDeReferencia >= inicio && consumo.DataDeReferencia < limite
                            select new
                            {
                                consumo.IdCentroDeCusto,
                                NomeDoCentroDeCusto = centro.Nome,
                                Data = consumo.DataDeReferencia,
                                consumo.IdItemDeEstoque,
                                NomeDoItem = item.Nome,
                                consumo.Quantidade
                            }).ToList();

            // Columns are sorted by feed name and numbered from 0 by the Select index; the
            // dictionary by item id lets each consumption find its slot.
            var colunas = consumos.GroupBy(c => new { c.IdItemDeEstoque, c.NomeDoItem })
                .OrderBy(g => g.Key.NomeDoItem)
                .Select((g, posicao) => new RelatorioDeConsumoDeRacoesDTO.Coluna(g.Key.IdItemDeEstoque, g.Key.NomeDoItem, posicao))
                .ToDictionary(c => c.IdItemDeEstoque);

            var relatorio = new RelatorioDeConsumoDeRacoesDTO
            {
                Colunas = colunas,
                CentrosDeCustos = consumos.GroupBy(c => c.IdCentroDeCusto).ToDictionary(g => g.Key, g => new GenericoVO(g.Key, g.First().NomeDoCentroDeCusto)),
                Grupos = consumos.GroupBy(c => new { c.IdCentroDeCusto, c.NomeDoCentroDeCusto })
                    .OrderBy(g => g.Key.NomeDoCentroDeCusto)
                    .Select(g => new RelatorioDeConsumoDeRacoesDTO.Grupo
                    {
                        IdCentroDeCusto = g.Key.IdCentroDeCusto,
                        Itens = g.GroupBy(c => c.Data.Date).OrderBy(d => d.Key).Select(d =>
                        {
                            // Every day line has one slot per feed of the whole report, so a feed
                            // not consumed that day, or by that centre, reads 0. Consumptions are
                            // grouped by calendar date and added together.
                            var quantidades = new int[colunas.Count];
                            foreach (var consumo in d)
                                quantidades[colunas[consumo.IdItemDeEstoque].Posicao] += consumo.Quantidade;
                            return new RelatorioDeConsumoDeRacoesDTO.Item { DataDeReferencia = d.Key, Quantidade = quantidades };
                        }).ToList()
                    }).ToList()
            };
            // Called only once every group and day line is built.
            relatorio.CalculaQuantidadeAcumulada();
            return relatorio;
        }
    }
}
