using System.Linq;
using DataAccess.Entity;

namespace DataAccess.Reader
{
    public partial class ComparativoDeDespesasPorCentroDeCustosReader
    {
        /// <summary>
        /// Debit and credit totals per account and cost centre over the realised entries of the
        /// filter's agricultural year, for the chosen centres (or every centre when the filter does
        /// not narrow them).
        /// </summary>
        IQueryable<Movimento> recuperaMovimentacao()
        {
            var idAnoAgricola = filtro.IdAnoAgricola;
            var filtrarCentros = filtro.IsFiltrarCentrosDeCustos;
            var idsCentros = filtro.IdsCentrosDeCustos ?? new System.Collections.Generic.List<int>();

            return from partida in Db.GetTable<PartidaContabilEntity>()
                   join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                   where lancamento.IdAnoAgricola == idAnoAgricola && !lancamento.IsPrevisao && !partida.IsPrevisao &&
                         partida.IdCentroDeCusto != null &&
                         (!filtrarCentros || idsCentros.Contains(partida.IdCentroDeCusto.Value))
                   group partida by new { partida.IdContaContabil, IdCentroDeCusto = partida.IdCentroDeCusto.Value } into grupo
                   select new Movimento
                   {
                       IdContaContabil = grupo.Key.IdContaContabil,
                       IdCentroDeCusto = grupo.Key.IdCentroDeCusto,
                       TotalDeDebitos = grupo.Sum(p => p.Natureza == "DEBITO" ? p.Valor : 0m),
                       TotalDeCreditos = grupo.Sum(p => p.Natureza == "CREDITO" ? p.Valor : 0m)
                   };
        }
    }
}
