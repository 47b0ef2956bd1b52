/*
 * Reports livestock places one at a time. For each place it runs one query for the period's
 * movement items and one for feed consumption. It also asks MovimentoDeRebanhoReader for the
 * animal count just before the period and at the period's last second. Database work therefore
 * grows with the number of places.
 */
using System.Linq;
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The performance of the livestock places of the filter (all active places when it names
    /// none) in its period: animals at the start and at the end, the animals, weight and value
    /// that came in and went out, and the feed consumed.
    /// </summary>
    public class DesempenhoPorLocalReader : BasicReader
    {
        public DesempenhoPorLocalDTO ListaDesempenho(FiltroDesempenhoPorLocalDTO filtro)
        {
            var inicio = filtro.Periodo.DataInicial.Date;
            var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
            var idsLocais = filtro.IdsLocais ?? new System.Collections.Generic.List<int>();
            // Named places are taken whether active or not; with no names, every active place is
            // used. Places are sorted by name.
            var locais = (idsLocais.Any()
                    ? Db.GetTable<LocalDePecuariaEntity>().Where(l => idsLocais.Contains(l.Id))
                    : Db.GetTable<LocalDePecuariaEntity>().Where(l => l.Ativo))
                .OrderBy(l => l.Nome).Select(l => new { l.Id, l.Nome }).ToList();

            // Transfer types are counted among entries and exits here. A movement whose type is
            // neither counts in neither list.
            var idsEntradas = TipoDeMovimentoDeRebanhoVO.Tipos.Where(t => t.IsEntrada).Select(t => t.Id).ToList();
            var idsSaidas = TipoDeMovimentoDeRebanhoVO.Tipos.Where(t => t.IsSaida).Select(t => t.Id).ToList();
            var movimentos = new MovimentoDeRebanhoReader();

            var itens = locais.Select(local =>
            {
                // Each movement item is one row, so the entry and exit counts are counts of items.
                var doPeriodo = (from item in Db.GetTable<ItemDeMovimentoDeRebanhoEntity>()
                                 join movimento in Db.GetTable<MovimentoDeRebanhoEntity>() on item.IdMovimento equals movimento.Id
                                 where movimento.IdLocal == local.Id && movimento.Data >= inicio && movimento.Data < fim
                                 select new { movimento.IdTipoDeMovimento, item.Peso, item.Valor }).ToList();
                var entradas = doPeriodo.Where(m => idsEntradas.Contains(m.IdTipoDeMovimento)).ToList();
                var saidas = doPeriodo.Where(m => idsSaidas.Contains(m.IdTipoDeMovimento)).ToList();
                // Summing as int? gives null on no rows instead of failing, and ?? turns that into
                // 0.
                var consumo = (from item in Db.GetTable<ItemDeConsumoDeRacoesDaPecuariaEntity>()
                               join registro in Db.GetTable<ConsumoDeRacoesDaPecuariaEntity>() on item.IdConsumoDeRacoes equals registro.Id
                               where registro.IdLocalDePecuaria == local.Id && registro.DataDeReferencia >= inicio && registro.DataDeReferencia < fim
                               select (int?)item.ConsumoTotal).Sum() ?? 0;
                // Counts are read one second before each bound: for 01/03 to 31/03 the start uses
                // 28/02 23:59:59 and the end uses 31/03 23:59:59.
                return new DesempenhoPorLocalDTO.Item
                {
                    IdLocal = local.Id,
                    NomeDoLocal = local.Nome,
                    NumeroDeAnimaisInicial = movimentos.ConsultaNumeroDeAnimais(local.Id, inicio.AddSeconds(-1)),
                    NumeroDeAnimaisEntrada = entradas.Count,
                    NumeroDeAnimaisSaida = saidas.Count,
                    NumeroDeAnimaisFinal = movimentos.ConsultaNumeroDeAnimais(local.Id, fim.AddSeconds(-1)),
                    PesoEntrada = entradas.Sum(m => m.Peso),
                    PesoSaida = saidas.Sum(m => m.Peso),
                    ValorEntrada = entradas.Sum(m => m.Valor),
                    ValorSaida = saidas.Sum(m => m.Valor),
                    ConsumoDeRacao = consumo
                };
            }).ToList();
            return new DesempenhoPorLocalDTO { Itens = itens };
        }
    }
}
