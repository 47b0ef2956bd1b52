/*
 * Computes a budget closing for the financial movements that pass the filter. For them it sums
 * both the movements' own values and the values allocated to them in budget allocation items. Each
 * sum is split into an opening balance, inflows and outflows. The filter narrows the movement
 * query step by step, and one projection loads each movement's date, nature, value and allocated
 * total into memory. The three figures are then summed twice there, once over values and once over
 * allocations.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    public class FechamentoDasApropriacoesDoBudgetReader : BasicReader
    {
        /// <summary>
        /// Totals of the financial movements chosen by the filter (companies, bank accounts,
        /// transfers) and of their allocations to budget accounts: the balance before the period,
        /// the inflows and the outflows in it. Without a period everything counts as in it.
        /// </summary>
        public FechamentoDasApropriacoesDoBudgetDTO ConsultaFechamento(FiltroDeApropriacoesDoBudgetDTO filtro)
        {
            var movimentacoes = Db.GetTable<MovimentacaoFinanceiraEntity>().AsQueryable();
            // Transfers are excluded unless asked for, by keeping only movements with no transfer
            // id.
            if (!filtro.IsConsiderarTransferencias)
                movimentacoes = movimentacoes.Where(m => m.IdTransferencia == null);
            // Each filter applies only when its flag is set and its id list is present. A set flag
            // with a null list filters nothing, while an empty list leaves no movements.
            if (filtro.IsFiltrarEmpresas && filtro.IdsEmpresas != null)
            {
                var ids = filtro.IdsEmpresas;
                movimentacoes = movimentacoes.Where(m => ids.Contains(m.IdEmpresa));
            }
            if (filtro.IsFiltrarContasCorrentes && filtro.IdsContasCorrentes != null)
            {
                var ids = filtro.IdsContasCorrentes;
                movimentacoes = movimentacoes.Where(m => ids.Contains(m.IdContaCorrente));
            }
            var filtrarData = filtro.IsFiltrarData && filtro.Periodo != null;
            // Missing bounds fall back to 1900-01-01 and 9999-12-31. A given final date becomes
            // the next day, so with DataFinal 31 March the limit is 1 April and a movement at
            // 18:00 on 31 March is included.
            var inicio = filtrarData && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(1900, 1, 1);
            var fim = filtrarData && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date.AddDays(1) : new DateTime(9999, 12, 31);
            // Only the upper bound narrows the database query. Movements before inicio are still
            // needed for the opening balance, and the sentinel end is not applied at all.
            if (fim < new DateTime(9999, 12, 31)) movimentacoes = movimentacoes.Where(m => m.Data < fim);

            // The allocated total is a correlated subquery per movement over the allocation items
            // whose allocation has this movement as its origin. Summing as decimal? and falling
            // back to 0 gives 0 for a movement with no allocation.
            var valores = (from m in movimentacoes
                           select new
                           {
                               m.Data,
                               m.Natureza,
                               m.Valor,
                               Apropriado = (from a in Db.GetTable<ApropriacaoDoBudgetEntity>()
                                             join i in Db.GetTable<ItemDeApropriacaoDoBudgetEntity>() on a.Id equals i.IdApropriacao
                                             where a.Origem == "MovimentacaoFinanceira" && a.IdOrigem == m.Id
                                             select (decimal?)i.Valor).Sum() ?? 0m
                           }).ToList();

            // The split by start date happens in memory. With no start date inicio is 1900-01-01,
            // so only movements dated before it feed the opening balances.
            var antes = valores.Where(v => v.Data < inicio).ToList();
            var noPeriodo = valores.Where(v => v.Data >= inicio).ToList();
            // Any nature other than ENTRADA counts as an outflow, both for the sign in the opening
            // balance and in Saidas. For example, an ENTRADA of 100 and a SAIDA of 30 before the
            // period give SaldoInicial 70.
            return new FechamentoDasApropriacoesDoBudgetDTO
            {
                MovimentacaoFinanceira = new FechamentoDasApropriacoesDoBudgetDTO.Item
                {
                    SaldoInicial = antes.Sum(v => v.Natureza == "ENTRADA" ? v.Valor : -v.Valor),
                    Entradas = noPeriodo.Where(v => v.Natureza == "ENTRADA").Sum(v => v.Valor),
                    Saidas = noPeriodo.Where(v => v.Natureza != "ENTRADA").Sum(v => v.Valor)
                },
                Budget = new FechamentoDasApropriacoesDoBudgetDTO.Item
                {
                    SaldoInicial = antes.Sum(v => v.Natureza == "ENTRADA" ? v.Apropriado : -v.Apropriado),
                    Entradas = noPeriodo.Where(v => v.Natureza == "ENTRADA").Sum(v => v.Apropriado),
                    Saidas = noPeriodo.Where(v => v.Natureza != "ENTRADA").Sum(v => v.Apropriado)
                }
            };
        }
    }
}
