/*
 * Builds the feed consumption listing in three steps. The filtered headers are joined to their
 * livestock place and loaded newest first. All feed items of those headers are then fetched in one
 * query and grouped by header. Finally each class total is summed in memory from the grouped
 * items. The item lookup is shared by every row, so the items query runs once whatever the number
 * of consumptions.
 */
using System;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The feed consumptions of the livestock places and reference period the filter asks for,
    /// newest first: the head count of each animal class and the feed each class consumed (per
    /// feed, the consumption per head times the head count, rounded to whole kilograms).
    /// </summary>
    public class ConsumosDeRacoesDaPecuariaReader : BasicReader
    {
        public ConsumosDeRacoesDaPecuariaDTO ListaConsumos(FiltroDeConsumosDeRacoesDaPecuariaDTO filtro)
        {
            var consumos = Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>().AsQueryable();
            // Filters only when the flag is set and the id list is present; with the flag set and
            // an empty list, no consumption matches.
            if (filtro.IsFiltrarLocaisDePecuaria && filtro.IdsLocaisDePecuaria != null)
                consumos = consumos.Where(c => filtro.IdsLocaisDePecuaria.Contains(c.IdLocalDePecuaria));
            if (filtro.IsFiltrarDataDeReferencia && filtro.PeriodoDeReferencia != null)
            {
                // Both bounds drop the time of day and the end moves to the next midnight, so the
                // range is half-open and covers the whole final day: a period from the 1st to the
                // 31st keeps every date before midnight of the following day.
                var inicio = filtro.PeriodoDeReferencia.DataInicial.Date;
                var fim = filtro.PeriodoDeReferencia.DataFinal.Date.AddDays(1);
                consumos = consumos.Where(c => c.DataDeReferencia >= inicio && c.DataDeReferencia < fim);
            }

            // The left join keeps consumptions whose place is missing; their place name is null.
            var lista = (from consumo in consumos
                         join local in Db.GetTable<LocalDePecuariaEntity>() on consumo.IdLocalDePecuaria equals local.Id into locais
                         from local in locais.DefaultIfEmpty()
                         orderby consumo.DataDeReferencia descending, consumo.Id descending
                         select new { consumo, NomeDoLocal = local.Nome }).ToList();
            var ids = lista.Select(c => c.consumo.Id).ToList();
            // A header with no items is absent from the lookup, and indexing a lookup with a
            // missing key gives an empty sequence, so its class totals sum to zero.
            var itens = Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>().Where(i => ids.Contains(i.IdConsumoDeRacoes)).ToList().ToLookup(i => i.IdConsumoDeRacoes);

            // Each feed's class consumption is rounded to a whole number before the feeds are
            // summed, using decimal.Round's default half-to-even rule: 1.25 per head times 10 head
            // is 12.5 and becomes 12. Two feeds of 0.25 per head for 2 head give 0 each, so the
            // class total is 0 although the unrounded sum is 1.
            Func<decimal, int, int> consumoDaClasse = (porCabeca, cabecas) => (int)decimal.Round(porCabeca * cabecas, 0);
            var dto = new ConsumosDeRacoesDaPecuariaDTO
            {
                Itens = lista.Select(c => new ConsumosDeRacoesDaPecuariaDTO.Item
                {
                    Id = c.consumo.Id,
                    DataDeReferencia = c.consumo.DataDeReferencia,
                    IdLocalDePecuaria = c.consumo.IdLocalDePecuaria,
                    NomeDoLocalDePecuaria = c.NomeDoLocal,
                    NumeroDeBezerros = c.consumo.NumeroDeBezerros,
                    NumeroDeBezerras = c.consumo.NumeroDeBezerras,
                    NumeroDeNovilhos = c.consumo.NumeroDeNovilhos,
                    NumeroDeNovilhas = c.consumo.NumeroDeNovilhas,
                    NumeroDeBois = c.consumo.NumeroDeBois,
                    NumeroDeVacas = c.consumo.NumeroDeVacas,
                    NumeroDeTouros = c.consumo.NumeroDeTouros,
                    ConsumoTotalBezerros = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorBezerro, c.consumo.NumeroDeBezerros)),
                    ConsumoTotalBezerras = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorBezerra, c.consumo.NumeroDeBezerras)),
                    ConsumoTotalNovilhos = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorNovilho, c.consumo.NumeroDeNovilhos)),
                    ConsumoTotalNovilhas = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorNovilha, c.consumo.NumeroDeNovilhas)),
                    ConsumoTotalBois = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorBoi, c.consumo.NumeroDeBois)),
                    ConsumoTotalVacas = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorVaca, c.consumo.NumeroDeVacas)),
                    ConsumoTotalTouros = itens[c.consumo.Id].Sum(i => consumoDaClasse(i.ConsumoPorTouro, c.consumo.NumeroDeTouros))
                }).ToList()
            };
            dto.Normaliza();
            return dto;
        }
    }
}
