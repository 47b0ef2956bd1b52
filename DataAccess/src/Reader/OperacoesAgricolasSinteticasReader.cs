/*
 * Builds a summary for one agricultural year and season, with a row per crop, farm and operation
 * found in the service orders that are not cancelled. Three grouped queries run first: the area
 * and hours reported by the orders' records, the area the orders cover, and the planted area per
 * crop and farm. Their results are then matched in memory, and the names are taken from
 * dictionaries of whole tables.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The operations of an agricultural year and season summed by crop, farm and operation: the
    /// planted area of the crop on the farm, the area ordered by the service orders and the area
    /// and hours their records report.
    /// </summary>
    public class OperacoesAgricolasSinteticasReader : BasicReader
    {
        public OperacoesAgricolasSinteticasDTO Lista(int idAnoAgricola, string safra)
        {
            // Left as a query of the orders of this year and season that are not "Cancelada". Both
            // queries below use it, so cancelled orders add neither ordered nor realised area.
            var ordens = Db.GetTable<OrdemDeServicoEntity>().Where(o => o.IdAnoAgricola == idAnoAgricola && o.Safra == safra && o.Situacao != "Cancelada");
            // Records are summed per crop, farm and operation of their order. A null area or null
            // hours count as zero.
            var realizados = (from apontamento in Db.GetTable<ApontamentoDeOrdemDeServicoEntity>()
                              join ordem in ordens on apontamento.IdOrdemDeServico equals ordem.Id
                              group apontamento by new { ordem.IdCultura, ordem.IdFazenda, ordem.IdOperacaoAgricola } into grupo
                              select new
                              {
                                  grupo.Key.IdCultura,
                                  grupo.Key.IdFazenda,
                                  grupo.Key.IdOperacaoAgricola,
                                  Area = grupo.Sum(a => a.AreaRealizada ?? 0m),
                                  Horas = grupo.Sum(a => a.HorasTrabalhadas ?? 0m)
                              }).ToList();
            // Area ordered per crop, farm and operation. Every row of the result comes from these
            // groups.
            var ordenados = (from ordem in ordens
                             group ordem by new { ordem.IdCultura, ordem.IdFazenda, ordem.IdOperacaoAgricola } into grupo
                             select new { grupo.Key.IdCultura, grupo.Key.IdFazenda, grupo.Key.IdOperacaoAgricola, Area = grupo.Sum(o => o.AreaTotal) }).ToList();
            // Planted area is grouped by crop and farm only, because a planting has no operation.
            var plantados = (from lavoura in Db.GetTable<Lavoura>()
                             where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                             group lavoura by new { lavoura.IdCultura, lavoura.IdFazenda } into grupo
                             select new { grupo.Key.IdCultura, grupo.Key.IdFazenda, Area = grupo.Sum(l => l.Area) }).ToList();

            // Null when the year id does not exist.
            var nomeDoAno = Db.GetTable<AnoAgricolaEntity>().Where(a => a.Id == idAnoAgricola).Select(a => a.AnoFormatado).FirstOrDefault();
            // The whole crop, farm and operation tables are loaded into dictionaries, so each name
            // lookup below is in memory. A missing id gives a null name.
            var culturas = Db.GetTable<CulturaEntity>().ToDictionary(c => c.Id, c => c.Nome);
            var fazendas = Db.GetTable<Fazenda>().ToDictionary(f => f.Id, f => f.Nome);
            var operacoes = Db.GetTable<OperacaoAgricolaEntity>().ToDictionary(o => o.Id, o => o.Nome);

            // Items come only from ordenados, so a crop and farm that is planted but has no
            // service order is left out. Realised and planted figures are found by a linear search
            // and are zero when absent. The planted area repeats on every operation row of its
            // crop and farm. For example, 100 planted with operations of 80 and 60 ordered gives
            // two rows, each with 100 planted.
            var itens = (from ordenado in ordenados
                         let realizado = realizados.FirstOrDefault(r => r.IdCultura == ordenado.IdCultura && r.IdFazenda == ordenado.IdFazenda && r.IdOperacaoAgricola == ordenado.IdOperacaoAgricola)
                         let plantado = plantados.FirstOrDefault(p => p.IdCultura == ordenado.IdCultura && p.IdFazenda == ordenado.IdFazenda)
                         select new OperacoesAgricolasSinteticasDTO.Item
                         {
                             IdAnoAgricola = idAnoAgricola,
                             Safra = safra,
                             IdCultura = ordenado.IdCultura,
                             IdFazenda = ordenado.IdFazenda,
                             IdOperacaoAgricola = ordenado.IdOperacaoAgricola,
                             NomeDoAnoAgricola = nomeDoAno,
                             NomeDaCultura = culturas.TryGetValue(ordenado.IdCultura, out var cultura) ? cultura : null,
                             NomeDaFazenda = fazendas.TryGetValue(ordenado.IdFazenda, out var fazenda) ? fazenda : null,
                             NomeDaOperacao = operacoes.TryGetValue(ordenado.IdOperacaoAgricola, out var operacao) ? operacao : null,
                             AreaDePlantio = plantado?.Area ?? 0m,
                             AreaOrdenada = ordenado.Area,
                             AreaRealizada = realizado?.Area ?? 0m,
                             HorasTrabalhadas = realizado?.Horas ?? 0m
                         })
                        .OrderBy(i => i.NomeDaCultura).ThenBy(i => i.NomeDaFazenda).ThenBy(i => i.NomeDaOperacao)
                        .ToList();
            // The items are sorted by crop, farm and operation name, and null names come first.
            return new OperacoesAgricolasSinteticasDTO { Itens = itens };
        }
    }
}
