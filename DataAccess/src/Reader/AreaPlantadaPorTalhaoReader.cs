/*
 * Lists a farm's plots for one agricultural year, ordered by code. Each plot's planted area is
 * computed in the same query as the sum of the areas of its fields in that year and season.
 */
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The plots of a farm in an agricultural year, each with its useful area and the area
    /// planted in it in the given season.
    /// </summary>
    public class AreaPlantadaPorTalhaoReader : BasicReader
    {
        public AreaPlantadaPorTalhaoDTO Lista(int idAnoAgricola, string safra, int idFazenda)
        {
            var talhoes = from talhao in Db.GetTable<Talhao>()
                          where talhao.IdAnoAgricola == idAnoAgricola && talhao.IdFazenda == idFazenda
                          let areaPlantada = Db.GetTable<Lavoura>()
                              .Where(l => l.IdTalhao == talhao.Id && l.IdAnoAgricola == idAnoAgricola && l.Safra == safra)
                              .Sum(l => (decimal?)l.Area) ?? 0m
                          orderby talhao.Codigo
                          select new AreaPlantadaPorTalhaoDTO.Talhao
                          {
                              IdTalhao = talhao.Id,
                              Codigo = talhao.Codigo,
                              Nome = talhao.Nome,
                              AreaUtil = talhao.AreaUtil,
                              AreaPlantada = areaPlantada
                          };
            return new AreaPlantadaPorTalhaoDTO
            {
                IdAnoAgricola = idAnoAgricola,
                IdFazenda = idFazenda,
                Safra = safra,
                Talhoes = talhoes.ToList()
            };
        }
    }
}
