/*
 * Reads one field (lavoura) by id and maps its columns onto the edit form's DTO, renaming a few:
 * OrdemDePlantio becomes Ordem, and the unit and total seed quantities become Sementes and
 * SementesTotal.
 */
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one field (lavoura) with the values its edit form shows.
    /// </summary>
    public class EditaLavouraReader : BasicReader
    {
        /// <summary>
        /// A DTO whose Lavoura is null when no field has this id.
        /// </summary>
        public EditaLavouraDTO Consulta(int idLavoura)
        {
            // The filter and projection run as one query. FirstOrDefault yields null when no row
            // has the id.
            var lavoura = Db.GetTable<Lavoura>().Where(l => l.Id == idLavoura).Select(l => new EditaLavouraDTO.LavouraDTO
            {
                Area = l.Area,
                DataDePlantioFinal = l.DataDePlantioFinal,
                DataDePlantioInicial = l.DataDePlantioInicial,
                DataMedia = l.DataMedia,
                Germinacao = l.Germinacao,
                IdAnoAgricola = l.IdAnoAgricola,
                IdCultura = l.IdCultura,
                IdEmpresa = l.IdEmpresa,
                IdFazenda = l.IdFazenda,
                IdLavoura = l.Id,
                IdTalhao = l.IdTalhao,
                IdVariedade = l.IdVariedade,
                Ordem = l.OrdemDePlantio,
                PercentagemColhida = l.PercentagemColhida,
                Pms = l.Pms,
                Populacao = l.Populacao,
                Produtividade = l.Produtividade,
                Safra = l.Safra,
                Sementes = l.QuantidadeUnitariaDeSementes,
                SementesTotal = l.QuantidadeTotalDeSementes,
                Situacao = l.Situacao,
                TipoDeCultura = l.TipoDeCultura
            }).FirstOrDefault();
            // The wrapper is always returned, even when no field matches, so callers test Lavoura
            // rather than the result.
            return new EditaLavouraDTO { Lavoura = lavoura };
        }
    }
}
