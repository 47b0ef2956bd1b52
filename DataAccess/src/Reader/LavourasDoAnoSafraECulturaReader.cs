/*
 * Reads the fields of one agricultural year, season and crop, optionally limited to the farms
 * authorised on a scale. From those fields it derives the distinct farms and varieties for the
 * pickers. One query returns the fields, and the farm and variety lists are built in memory from
 * that result. Those lists therefore only hold farms and varieties that have at least one field.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the fields of one crop in a season, with the farms and varieties they use, for the
    /// pickers of the harvest weighing.
    /// </summary>
    public class LavourasDoAnoSafraECulturaReader : BasicReader
    {
        /// <summary>
        /// With a scale, only the farms authorised to weigh on it count.
        /// </summary>
        public LavourasDoAnoSafraECulturaDTO Lista(int idAnoAgricola, string safra, int idCultura, int? idBalanca)
        {
            // This is left as a query and not run here; it becomes a subquery of the field query.
            // When idBalanca is null the condition below holds for every field, so no scale filter
            // applies.
            var idsFazendasDaBalanca = Db.GetTable<FazendaAutorizadaABalancaEntity>().Where(f => f.IdBalanca == idBalanca).Select(f => f.IdFazenda);
            // Fields without a farm or plot record drop out through the inner joins, while the
            // variety is optional. Sorting by farm name then plot code also fixes the order of
            // Fazendas below.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra && lavoura.IdCultura == idCultura &&
                                  (idBalanca == null || idsFazendasDaBalanca.Contains(lavoura.IdFazenda))
                            orderby fazenda.Nome, talhao.Codigo
                            select new LavourasDoAnoSafraECulturaDTO.LavouraDTO
                            {
                                Id = lavoura.Id,
                                IdFazenda = lavoura.IdFazenda,
                                IdTalhao = lavoura.IdTalhao,
                                IdVariedade = lavoura.IdVariedade,
                                CodigoDoTalhao = talhao.Codigo,
                                NomeDoTalhao = talhao.Nome,
                                IdCentroDeCusto = lavoura.IdCentroDeCusto,
                                IdEmpresa = lavoura.IdEmpresa,
                                Area = lavoura.Area,
                                NomeDaFazenda = fazenda.Nome,
                                NomeDaVariedade = variedade.Nome
                            }).ToList();

            // Fazendas keeps first-appearance order, which is farm-name order. Variedades skips
            // fields without a variety and is sorted by name. Each name comes from the group's
            // first field.
            return new LavourasDoAnoSafraECulturaDTO
            {
                IdAnoAgricola = idAnoAgricola,
                Safra = safra,
                IdCultura = idCultura,
                IdBalanca = idBalanca,
                Lavouras = lavouras,
                Fazendas = lavouras.GroupBy(l => l.IdFazenda).Select(g => new LavourasDoAnoSafraECulturaDTO.FazendaDTO { Id = g.Key, Nome = g.First().NomeDaFazenda }).ToList(),
                Variedades = lavouras.Where(l => l.IdVariedade.HasValue).GroupBy(l => l.IdVariedade.Value)
                    .Select(g => new LavourasDoAnoSafraECulturaDTO.VariedadeDTO { Id = g.Key, Nome = g.First().NomeDaVariedade })
                    .OrderBy(v => v.Nome).ToList()
            };
        }
    }
}
