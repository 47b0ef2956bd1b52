/*
 * Adds one query to the partial CustoAAtivarReader. It takes the cost centres of the crop's fields
 * for the year as a subquery and keeps the company's realised cost-account lines on those centres.
 * It then groups them by account and returns one signed total per account.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    public partial class CustoAAtivarReader
    {
        /// <summary>
        /// The costs booked in the period on the cost centres of the crop's fields of that year, per
        /// cost account: debits less credits of the company's realised entries of the year. An
        /// account whose entries cancel out comes back with zero.
        /// </summary>
        public List<CustoAAtivarDTO> ListaCustosAAtivar(int idEmpresa, int idAnoAgricola, int idCultura, BasicPeriodoDTO periodo)
        {
            // Each date bound applies only when its flag is set; with both flags off, every date
            // of the year counts.
            var considerarInicio = periodo.ConsiderarDataInicial;
            var considerarFim = periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            // The end bound is exclusive at midnight after the final day, so entries at any hour
            // of that day count: a final date of 31 March keeps entries before 1 April.
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);

            // Cast to int? so that Contains can compare it with a line's nullable cost centre; a
            // line with no centre never matches.
            var centrosDaCultura = Db.GetTable<Lavoura>()
                .Where(l => l.IdCultura == idCultura && l.IdAnoAgricola == idAnoAgricola)
                .Select(l => (int?)l.IdCentroDeCusto);

            // Debit lines add their value and lines of any other nature subtract it, so debits of
            // 500 and credits of 200 on one account give 300.
            var partidas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                           where lancamento.IdEmpresa == idEmpresa && lancamento.IdAnoAgricola == idAnoAgricola &&
                                 !lancamento.IsPrevisao && !partida.IsPrevisao &&
                                 conta.GrupoDoDRE == "CUSTOS" &&
                                 centrosDaCultura.Contains(partida.IdCentroDeCusto) &&
                                 (!considerarInicio || lancamento.DataReferencia >= inicio) &&
                                 (!considerarFim || lancamento.DataReferencia < fimExclusivo)
                           group partida by partida.IdContaContabil into grupo
                           select new CustoAAtivarDTO
                           {
                               IdEmpresa = idEmpresa,
                               IdContaContabil = grupo.Key,
                               Valor = grupo.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor)
                           };

            // The query reaches the database only here; an account with no matching line is absent
            // from the list.
            return partidas.ToList();
        }
    }
}
