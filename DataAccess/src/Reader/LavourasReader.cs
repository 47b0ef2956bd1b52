/*
 * Lists the fields of one agricultural year and one season as flat DTOs, each joined to its farm,
 * plot, crop and year, with the variety optional. They are ordered by farm name, plot code and
 * planting order. The DTO carries agronomic data that the proxy list does not: productivity,
 * planting dates, average date and the farm's state registration number. Each call runs one query.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the fields (lavouras) of one season of an agricultural year with the names of their
    /// plot, farm, crop and variety.
    /// </summary>
    public class LavourasReader : BasicReader
    {
        public List<LavouraDTO> ListaLavouras(int idAnoAgricola, string safra)
        {
            // Inner joins drop a field whose farm, plot, crop or year is missing. A field without
            // a variety stays, with NomeVariedade null. The season must match the stored text
            // exactly.
            var lavouras = from lavoura in Db.GetTable<Lavoura>()
                           join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                           join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                           join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                           join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                           join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                           from variedade in variedades.DefaultIfEmpty()
                           where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                           orderby fazenda.Nome, talhao.Codigo, lavoura.OrdemDePlantio
                           select new LavouraDTO
                           {
                               // Situacao is copied as the raw boolean, not as the ATIVA/INATIVA
                               // text. OrdemDePlantio is both copied and used as the last sort key
                               // within a plot.
                               IdLavoura = lavoura.Id,
                               IdTalhao = lavoura.IdTalhao,
                               IdCultura = lavoura.IdCultura,
                               CodigoTalhao = talhao.Codigo,
                               NomeTalhao = talhao.Nome,
                               NomeDaFazenda = fazenda.Nome,
                               NomeCultura = cultura.Nome,
                               NomeVariedade = variedade.Nome,
                               IdEmpresa = lavoura.IdEmpresa,
                               Area = lavoura.Area,
                               OrdemDePlantio = lavoura.OrdemDePlantio,
                               Produtividade = lavoura.Produtividade,
                               Situacao = lavoura.Situacao,
                               PercentagemColhida = lavoura.PercentagemColhida,
                               DataDePlantioInicial = lavoura.DataDePlantioInicial,
                               DataDePlantioFinal = lavoura.DataDePlantioFinal,
                               DataMedia = lavoura.DataMedia,
                               NumeroDaInscricaoEstadual = fazenda.InscricaoEstadual,
                               IdAnoAgricola = lavoura.IdAnoAgricola,
                               AnoFormatado = ano.AnoFormatado,
                               Safra = lavoura.Safra
                           };
            // The query runs here, once per call.
            return lavouras.ToList();
        }
    }
}
