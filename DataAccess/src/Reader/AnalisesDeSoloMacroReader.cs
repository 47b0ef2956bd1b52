/*
 * Lists all macro soil analyses. It reuses the query from AnaliseDeSoloMacroReader, orders it by
 * report date from newest to oldest, copies each DTO into a list item and normalizes the result.
 */
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists every macro soil analysis, the newest report first.
    /// </summary>
    public class AnalisesDeSoloMacroReader : BasicReader
    {
        public AnalisesDeSoloMacroDTO ListaAnalises()
        {
            // QueryAnalises is still an IQueryable, so the ordering runs in the database. Analyses
            // sharing the same DataDoLaudo come back in no fixed order.
            var analises = new AnaliseDeSoloMacroReader().QueryAnalises
                .OrderByDescending(a => a.DataDoLaudo)
                .ToList();
            // The copy happens in memory after ToList. TimeStamp is not carried into the list
            // items.
            var dto = new AnalisesDeSoloMacroDTO
            {
                Analises = analises.Select(a => new AnalisesDeSoloMacroDTO.Analise
                {
                    IdTalhao = a.IdTalhao,
                    DataDaAmostragem = a.DataDaAmostragem,
                    DataDoLaudo = a.DataDoLaudo,
                    IdLaboratorio = a.IdLaboratorio,
                    NumeroDaAmostra = a.NumeroDaAmostra,
                    Profundidade = a.Profundidade,
                    NumeroDoLaboratorio = a.NumeroDoLaboratorio,
                    PhCaCl2 = a.PhCaCl2,
                    PhSmp = a.PhSmp,
                    Hal = a.Hal,
                    Al = a.Al,
                    C = a.C,
                    N = a.N,
                    Mo = a.Mo,
                    PMehlich = a.PMehlich,
                    PResina = a.PResina,
                    K = a.K,
                    Ca = a.Ca,
                    Mg = a.Mg,
                    S = a.S,
                    Ctc = a.Ctc,
                    V = a.V,
                    Id = a.Id,
                    IdAnoAgricola = a.IdAnoAgricola,
                    AnoFormatado = a.AnoFormatado,
                    IdFazenda = a.IdFazenda,
                    CodigoDoTalhao = a.CodigoDoTalhao,
                    NomeDoTalhao = a.NomeDoTalhao
                }).ToList()
            };
            // Normaliza runs on the full list once every item has been copied.
            dto.Normaliza();
            return dto;
        }
    }
}
