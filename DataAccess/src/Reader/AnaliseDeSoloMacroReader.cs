/*
 * Builds one shaped query of macro soil analyses and uses it to look up a single analysis by Id.
 * Each analysis comes with its plot's code and name, its farm and its agricultural year. The query
 * is internal so AnalisesDeSoloMacroReader can reuse it and add its own ordering.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one macro soil analysis with the plot, farm and agricultural year of the plot.
    /// </summary>
    public class AnaliseDeSoloMacroReader : BasicReader
    {
        /// <summary>
        /// Each get builds a new, unexecuted IQueryable, so Where or OrderBy calls added by callers
        /// still run in the database.
        /// </summary>
        internal IQueryable<AnaliseDeSoloMacroDTO> QueryAnalises
        {
            get
            {
                // These are inner joins. An analysis whose plot is missing, or whose plot has no
                // matching agricultural year, is absent from every result built on this query.
                return from analise in Db.GetTable<AnaliseDeSoloMacroEntity>()
                       join talhao in Db.GetTable<Talhao>() on analise.IdTalhao equals talhao.Id
                       join ano in Db.GetTable<AnoAgricolaEntity>() on talhao.IdAnoAgricola equals ano.Id
                       select new AnaliseDeSoloMacroDTO
                       {
                           // IdAnoAgricola and IdFazenda are read from the plot, not from the
                           // analysis itself.
                           Id = analise.Id,
                           TimeStamp = analise.TimeStamp,
                           IdAnoAgricola = talhao.IdAnoAgricola,
                           AnoFormatado = ano.AnoFormatado,
                           IdFazenda = talhao.IdFazenda,
                           CodigoDoTalhao = talhao.Codigo,
                           NomeDoTalhao = talhao.Nome,
                           IdTalhao = analise.IdTalhao,
                           DataDaAmostragem = analise.DataDaAmostragem,
                           DataDoLaudo = analise.DataDoLaudo,
                           IdLaboratorio = analise.IdLaboratorio,
                           NumeroDaAmostra = analise.NumeroDaAmostra,
                           Profundidade = analise.Profundidade,
                           NumeroDoLaboratorio = analise.NumeroDoLaboratorio,
                           PhCaCl2 = analise.PhCaCl2,
                           PhSmp = analise.PhSmp,
                           Hal = analise.Hal,
                           Al = analise.Al,
                           C = analise.C,
                           N = analise.N,
                           Mo = analise.Mo,
                           PMehlich = analise.PMehlich,
                           PResina = analise.PResina,
                           K = analise.K,
                           Ca = analise.Ca,
                           Mg = analise.Mg,
                           S = analise.S,
                           Ctc = analise.Ctc,
                           V = analise.V
                       };
            }
        }

        public AnaliseDeSoloMacroDTO ConsultaAnalise(int idAnalise)
        {
            // The Id test on the projected DTO is translated into the same SQL. The result is null
            // when no row survives the joins with this Id.
            return QueryAnalises.FirstOrDefault(a => a.Id == idAnalise);
        }
    }
}
