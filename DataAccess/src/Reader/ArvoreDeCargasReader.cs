/*
 * Counts the grain loads per crop year and crop inside the database, then nests those counts in
 * memory: crop years latest first, crops by name within each year.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The grain loads as a tree: crop year (latest first), then crop with its number of loads.
    /// </summary>
    public class ArvoreDeCargasReader : BasicReader
    {
        public ArvoreDeCargasDTO Cria()
        {
            // The database groups and counts, so one row per year and crop leaves it, whatever the
            // number of loads. Three soy loads in one year give a single row with NumeroDeCargas
            // 3. A load whose year, stock item or crop row is missing is not counted, because
            // every join is an inner join.
            var grupos = (from romaneio in Db.GetTable<Romaneio>()
                          join ano in Db.GetTable<AnoAgricolaEntity>() on romaneio.IdAnoAgricola equals ano.Id
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on romaneio.IdItemDeEstoque equals item.Id
                          join cultura in Db.GetTable<CulturaEntity>() on item.IdCultura equals cultura.Id
                          group romaneio by new { romaneio.IdAnoAgricola, ano.AnoFormatado, ano.AnoInicial, IdCultura = cultura.Id, cultura.Nome } into g
                          select new { g.Key.IdAnoAgricola, g.Key.AnoFormatado, g.Key.AnoInicial, g.Key.IdCultura, g.Key.Nome, NumeroDeCargas = g.Count() }).ToList();

            // AnoFormatado and AnoInicial come from the same year row as IdAnoAgricola, so each
            // crop year yields exactly one node. AnoInicial drives the descending order.
            return new ArvoreDeCargasDTO
            {
                AnosAgricolas = grupos.GroupBy(g => new { g.IdAnoAgricola, g.AnoFormatado, g.AnoInicial })
                    .OrderByDescending(a => a.Key.AnoInicial)
                    .Select(a => new ArvoreDeCargasDTO.AnoAgricola
                    {
                        IdAnoAgricola = a.Key.IdAnoAgricola,
                        Nome = a.Key.AnoFormatado,
                        Culturas = a.OrderBy(c => c.Nome).Select(c => new ArvoreDeCargasDTO.Cultura { IdCultura = c.IdCultura, Nome = c.Nome, NumeroDeCargas = c.NumeroDeCargas }).ToList()
                    }).ToList()
            };
        }
    }
}
