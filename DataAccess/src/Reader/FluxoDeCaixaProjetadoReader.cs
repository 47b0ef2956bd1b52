/*
 * Lays out the projected cash flow as five keyed rows: INGRESSOS with CONTAS A RECEBER under it,
 * DESEMBOLSOS with CONTAS A PAGAR under it, and SALDO. It reuses the base reader's Meses, Coluna,
 * SaldosAReceber, SaldosAPagar and SaldoBancario. linha appends each row and gives it its key, and
 * soma adds each balance to a total and its subtotal in the same month.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The projected cash flow by month: the same receivables, payables and bank balance as the
    /// cash flow by ledger account, as the rows of the projected layout (receivables and payables
    /// under their totals, and the balance).
    /// </summary>
    public class FluxoDeCaixaProjetadoReader : FluxoDeCaixaLayout2Reader
    {
        /// <summary>
        /// The projected filter goes straight to the base reader's methods, so months, the overdue
        /// rule, company and unit filters, and the opening bank balance work as in the
        /// ledger-account cash flow.
        /// </summary>
        public FluxoDeCaixaDTO MontaFluxo(FiltroDoFluxoDeCaixaProjetadoDTO filtro)
        {
            var meses = Meses(filtro);
            var itens = new BindingList<FluxoDeCaixaDTO.ItemDeFluxoDeCaixaDTO>();

            // Rows are created in display order, and each key is its position, so the keys run 1
            // to 5. Subtotals point to their total's key, while top-level rows use parent 0.
            var ingressos = linha(itens, 0, FluxoDeCaixaDTO.Ingressos, "INGRESSOS", 1, meses.Count, true);
            var aReceber = linha(itens, ingressos.Key, FluxoDeCaixaDTO.TotalContaAReceber, "CONTAS A RECEBER", 2, meses.Count, true);
            // Each receivable is added to both INGRESSOS and CONTAS A RECEBER, so the two rows
            // carry the same values.
            foreach (var saldo in SaldosAReceber(filtro))
                soma(meses, saldo, ingressos, aReceber);

            var desembolsos = linha(itens, 0, FluxoDeCaixaDTO.Desembolsos, "DESEMBOLSOS", 1, meses.Count, true);
            var aPagar = linha(itens, desembolsos.Key, FluxoDeCaixaDTO.TotalContaAPagar, "CONTAS A PAGAR", 2, meses.Count, true);
            foreach (var saldo in SaldosAPagar(filtro))
                soma(meses, saldo, desembolsos, aPagar);

            var saldoFinal = linha(itens, 0, FluxoDeCaixaDTO.Saldo, "SALDO", 1, meses.Count, true);
            var acumulado = SaldoBancario(filtro);
            for (var i = 0; i < meses.Count; i++)
            {
                // Month cells stay null where nothing fell and count as 0 here. Every SALDO cell
                // is set, carrying the running balance forward.
                acumulado += (ingressos.Valores[i] ?? 0m) - (desembolsos.Valores[i] ?? 0m);
                saldoFinal.Valores[i] = acumulado;
            }

            return new FluxoDeCaixaDTO
            {
                Itens = itens,
                Colunas = meses.Select(m => new FluxoDeCaixaDTO.ColunaDTO { DataInicial = m, DataFinal = m.AddMonths(1).AddDays(-1), Descricao = m.ToString("MM/yyyy") }).ToList(),
                NumeroDeColunas = meses.Count
            };
        }

        /// <summary>
        /// The key is the list's count plus one at the moment the row is added. Adding rows out of
        /// order would change the keys that later rows use as parents.
        /// </summary>
        private static FluxoDeCaixaDTO.ItemDeFluxoDeCaixaDTO linha(BindingList<FluxoDeCaixaDTO.ItemDeFluxoDeCaixaDTO> itens, int pai, string tipo, string descricao, int nivel, int colunas, bool isSummary)
        {
            var item = new FluxoDeCaixaDTO.ItemDeFluxoDeCaixaDTO
            {
                Key = itens.Count + 1,
                ParentKey = pai,
                IsSummary = isSummary,
                Tipo = tipo,
                Descricao = descricao,
                Nivel = nivel,
                Valores = new decimal?[colunas]
            };
            itens.Add(item);
            return item;
        }

        /// <summary>
        /// Balances due after the last month are skipped. Otherwise a null cell is treated as 0
        /// before the value is added.
        /// </summary>
        private static void soma(List<System.DateTime> meses, Saldo saldo, params FluxoDeCaixaDTO.ItemDeFluxoDeCaixaDTO[] linhas)
        {
            var coluna = Coluna(meses, saldo.Vencimento);
            if (coluna < 0) return;
            foreach (var linha in linhas)
                linha.Valores[coluna] = (linha.Valores[coluna] ?? 0m) + saldo.Valor;
        }
    }
}
