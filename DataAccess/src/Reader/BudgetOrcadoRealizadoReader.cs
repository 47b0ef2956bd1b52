/*
 * Builds the budget-against-realised report for one budget. It loads the budget through
 * BudgetReader and derives twelve month columns from the start of its agricultural year. It sums
 * the realised amounts from the budget allocations of the financial movements, then flattens the
 * budget's amount lines by account. Finally it walks the budget chart to build one report line per
 * account. The realised sums and the flattened amounts must exist before converte runs, and
 * Calcula is applied last to the finished tree.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class BudgetOrcadoRealizadoReader : BasicReader
    {
        /// <summary>
        /// The budget against what was realised, over the budget chart: the budgeted amounts of each
        /// account by month of the year (its initial amount as the opening balance; accounts with
        /// subordinates sum them in Calcula), and as realised
        /// the amounts of the financial movements of the budget's companies allocated to the account,
        /// by month of the movement within the year. Null when there is no such budget.
        /// </summary>
        public BudgetOrcadoRealizadoDTO Consulta(int idOrcamento)
        {
            // Without the budget there is nothing to report, so the function returns null.
            var budget = new BudgetReader().ConsultaBudget(idOrcamento);
            if (budget == null) return null;
            var ano = Db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.Id == budget.IdAnoAgricola);
            // The year starts on the first of the agricultural year's starting month. Without a
            // year row, today's date is used as it is, day included.
            var inicioDoAno = ano == null ? System.DateTime.Today : new System.DateTime(ano.DataInicial.Year, ano.DataInicial.Month, 1);
            // Twelve consecutive months from the start. A year starting in August gives columns
            // August to July of the next year.
            var colunas = Enumerable.Range(0, 12).Select(i => inicioDoAno.AddMonths(i))
                .Select(d => new BudgetOrcadoRealizadoDTO.Coluna { Mes = d.Month, Ano = d.Year }).ToList();
            // An exclusive end, one day past the twelfth column's month, used in the movement date
            // filter.
            var fimDoAno = inicioDoAno.AddMonths(12);

            // A budget with no companies gives an empty list, which matches no movement, so every
            // realised amount is zero.
            var idsEmpresas = budget.IdsEmpresas ?? new List<int>();
            // Only allocations whose origin is a financial movement count. The allocation item
            // values are summed in the database per account, year and month of the movement's
            // date.
            var realizados = (from apropriacao in Db.GetTable<ApropriacaoDoBudgetEntity>()
                              join item in Db.GetTable<ItemDeApropriacaoDoBudgetEntity>() on apropriacao.Id equals item.IdApropriacao
                              join movimentacao in Db.GetTable<MovimentacaoFinanceiraEntity>() on apropriacao.IdOrigem equals movimentacao.Id
                              where apropriacao.Origem == "MovimentacaoFinanceira" && idsEmpresas.Contains(movimentacao.IdEmpresa)
                                    && movimentacao.Data >= inicioDoAno && movimentacao.Data < fimDoAno
                              group item by new { item.IdConta, movimentacao.Data.Year, movimentacao.Data.Month } into g
                              select new { g.Key.IdConta, g.Key.Year, g.Key.Month, Valor = g.Sum(i => i.Valor) }).ToList();

            // Flattens the budget's tree of amount lines by account Id. If an account appears
            // twice, the later one popped overwrites the earlier.
            var orcados = new Dictionary<int, BudgetDTO.Verba>();
            var pendentes = new Stack<BudgetDTO.Verba>(budget.Verbas);
            while (pendentes.Any())
            {
                var verba = pendentes.Pop();
                orcados[verba.IdConta] = verba;
                if (verba.VerbasSubordinadas != null)
                    foreach (var subordinada in verba.VerbasSubordinadas) pendentes.Push(subordinada);
            }
            // Report lines follow the chart hierarchy, not the budget's lines, so a chart account
            // with no budget line still appears, with zeros.
            var hierarquia = new ContaDoBudgetReader().ConsultaHierarquia();

            // The delegate is declared null first so the lambda can call itself for subordinate
            // accounts.
            System.Func<HierarquiaDeContasDoBudgetDTO.Conta, BudgetOrcadoRealizadoDTO.Verba> converte = null;
            converte = conta =>
            {
                BudgetDTO.Verba orcado;
                // Leaves orcado null when the budget has no line for the account.
                orcados.TryGetValue(conta.Id, out orcado);
                // ValorOrcado position k holds the budget's Valor for month k+1. ValorRealizado
                // position k is the sum for column k's month and year, taken from the account's
                // own allocations only.
                var verba = new BudgetOrcadoRealizadoDTO.Verba
                {
                    IdConta = conta.Id,
                    Grau = conta.Grau,
                    Natureza = conta.Natureza,
                    IsContaAtiva = true,
                    Ordem = conta.Ordem,
                    DescricaoDaConta = conta.Nome,
                    ValorSaldoInicial = orcado == null ? 0 : orcado.ValorInicial,
                    ValorOrcado = orcado == null ? new decimal[12] : new[]
                    {
                        orcado.Valor01, orcado.Valor02, orcado.Valor03, orcado.Valor04, orcado.Valor05, orcado.Valor06,
                        orcado.Valor07, orcado.Valor08, orcado.Valor09, orcado.Valor10, orcado.Valor11, orcado.Valor12
                    },
                    ValorRealizado = colunas.Select(c => realizados.Where(r => r.IdConta == conta.Id && r.Year == c.Ano && r.Month == c.Mes).Sum(r => r.Valor)).ToArray(),
                    VerbasSubordinadas = (conta.Contas ?? new List<HierarquiaDeContasDoBudgetDTO.Conta>()).Select(c => converte(c)).ToList()
                };
                return verba;
            };

            // The title combines the number and version with the title, separated by " - ".
            var resultado = new BudgetOrcadoRealizadoDTO
            {
                NumeroVersaoETitulo = budget.NumeroEVersao + " - " + budget.Titulo,
                AnoFormatado = budget.AnoFormatado,
                NomesDasEmpresas = budget.NomesDasEmpresas,
                NomesDasUnidadesDeNegocio = budget.NomesDasUnidadesDeNegocio,
                Colunas = colunas,
                Verbas = hierarquia.Contas.Select(c => converte(c)).ToList()
            };
            // Calcula runs on the finished tree before it is returned.
            resultado.Calcula();
            return resultado;
        }
    }
}
