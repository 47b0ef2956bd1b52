/*
 * Builds the input-use-by-crop report in one database query: application rows are joined to their
 * field, the field's farm and the field's crop. They are filtered by the field's agricultural year
 * and season, then summed per business unit, stock item, crop name and farm name.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The inputs applied in an agricultural year and season, summed by business unit, input,
    /// crop and farm from the application sheets.
    /// </summary>
    public class UtilizacaoDeInsumosPorCulturaReader : BasicReader
    {
        public List<InsumoUtilizadoPorCulturaDTO> MontaRelatorio(int idAnoAgricola, string safra)
        {
            // These are inner joins, so an application whose field, farm or crop row is missing
            // drops out of the totals. The group uses crop and farm names rather than ids, so two
            // farms with the same name in one business unit add into one line.
            var linhas = from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                         join lavoura in Db.GetTable<Lavoura>() on aplicacao.IdLavoura equals lavoura.Id
                         join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                         join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                         where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                         group aplicacao by new { fazenda.IdUnidadeDeNegocio, aplicacao.IdItemDeEstoque, NomeDaCultura = cultura.Nome, NomeDaFazenda = fazenda.Nome } into grupo
                         orderby grupo.Key.NomeDaCultura, grupo.Key.NomeDaFazenda
                         select new InsumoUtilizadoPorCulturaDTO
                         {
                             IdUnidadeDeNegocio = grupo.Key.IdUnidadeDeNegocio,
                             IdItemDeEstoque = grupo.Key.IdItemDeEstoque,
                             NomeDaCultura = grupo.Key.NomeDaCultura,
                             NomeDaFazenda = grupo.Key.NomeDaFazenda,
                             QuantidadeTotal = grupo.Sum(a => a.QuantidadeTotal),
                             ValorTotal = grupo.Sum(a => a.ValorTotal)
                         };
            // The query runs only here. When no field matches the year and season, the result is
            // an empty list.
            return linhas.ToList();
        }
    }
}
