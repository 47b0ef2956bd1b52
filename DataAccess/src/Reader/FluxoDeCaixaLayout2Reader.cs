/*
 * Builds a two-level cash flow grid. Meses gives the month columns, and SaldosAReceber and
 * SaldosAPagar give the open balances with their due dates and ledger accounts. Coluna places each
 * balance in a month, and MontaFluxo groups them into a total row with one child per account. A
 * running balance starts from SaldoBancario, the movements before the period. The protected
 * members are shared with the projected cash flow reader, which derives from this class.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The cash flow by month and ledger account: what is still to receive (under each client's
    /// account) and to pay (under each supplier's account) of the chosen companies and business
    /// units (all when none is chosen), and the balance of the chosen checking accounts carried
    /// from month to month. Overdue receivables and payables fall in the first month when the
    /// filter takes them, and are left out otherwise.
    /// </summary>
    public class FluxoDeCaixaLayout2Reader : BasicReader
    {
        /// <summary>
        /// The six months from the current one, every active company and everything considered.
        /// </summary>
        public FiltroFluxoDeCaixaDTO MontaFiltroDefault()
        {
            // The period runs from the first day of the current month to the day before the same
            // day six months later, which is the last day of the fifth month after the current
            // one.
            var inicio = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return new FiltroFluxoDeCaixaDTO
            {
                DataInicial = inicio,
                DataFinal = inicio.AddMonths(6).AddDays(-1),
                ConsiderarOrdensDeCompra = true,
                ConsiderarServicosAFaturar = true,
                ConsiderarContasAPagarVencidas = true,
                ConsiderarContasAReceberVencidas = true,
                IdsEmpresas = Db.GetTable<EmpresaEntity>().Where(e => e.Ativa).OrderBy(e => e.Nome).Select(e => e.Id).ToList(),
                IdsUnidadesDeNegocio = new List<int>(),
                IdsContasCorrentes = new List<int>()
            };
        }

        /// <summary>
        /// Every balance read is bucketed by month before the running balance is computed, so
        /// INGRESSOS and DESEMBOLSOS must be complete before SALDO.
        /// </summary>
        public FluxoDeCaixaLayout2DTO MontaFluxo(FiltroFluxoDeCaixaDTO filtro)
        {
            var meses = Meses(filtro);
            // Loads every ledger account name once so each balance can be named by a dictionary
            // lookup instead of a query.
            var contas = Db.GetTable<ContaContabilEntity>().Select(c => new { c.Id, c.Nome }).ToList().ToDictionary(c => c.Id, c => c.Nome);

            // Builds a level-1 row with one level-2 child per ledger account. Each balance is
            // added to both the child and the total at its month, so the total of a column always
            // equals the sum of its children.
            Func<string, List<Saldo>, FluxoDeCaixaLayout2DTO.Item> total = (nome, saldos) =>
            {
                var item = new FluxoDeCaixaLayout2DTO.Item { Nivel = 1, Descricao = nome, Valores = new decimal[meses.Count], Itens = new Dictionary<int, FluxoDeCaixaLayout2DTO.Item>() };
                foreach (var saldo in saldos)
                {
                    var coluna = Coluna(meses, saldo.Vencimento);
                    // Balances due after the last month get -1 and are left out.
                    if (coluna < 0) continue;
                    FluxoDeCaixaLayout2DTO.Item filho;
                    if (!item.Itens.TryGetValue(saldo.IdContaContabil, out filho))
                    {
                        string nomeDaConta;
                        // A missing account, including IdContaContabil 0 when the client or
                        // supplier has no account, leaves the name null, and the row is labelled
                        // "(SEM CONTA)".
                        contas.TryGetValue(saldo.IdContaContabil, out nomeDaConta);
                        item.Itens[saldo.IdContaContabil] = filho = new FluxoDeCaixaLayout2DTO.Item { IdContaContabil = saldo.IdContaContabil, Nivel = 2, Descricao = nomeDaConta ?? "(SEM CONTA)", Valores = new decimal[meses.Count] };
                    }
                    filho.Valores[coluna] += saldo.Valor;
                    item.Valores[coluna] += saldo.Valor;
                }
                return item;
            };

            var ingressos = total("INGRESSOS", SaldosAReceber(filtro));
            var desembolsos = total("DESEMBOLSOS", SaldosAPagar(filtro));
            var saldoFinal = new FluxoDeCaixaLayout2DTO.Item { Nivel = 1, Descricao = "SALDO", Valores = new decimal[meses.Count] };
            // The running balance starts from the bank balance before the period. For example,
            // 1000 at the start, +500 in and -200 out in the first month gives 1300; 0 in and 400
            // out in the second month gives 900.
            var acumulado = SaldoBancario(filtro);
            for (var i = 0; i < meses.Count; i++)
            {
                acumulado += ingressos.Valores[i] - desembolsos.Valores[i];
                saldoFinal.Valores[i] = acumulado;
            }

            // Rows are laid out as INGRESSOS, its accounts by name, then DESEMBOLSOS, its accounts
            // by name, and SALDO last.
            var itens = new BindingList<FluxoDeCaixaLayout2DTO.Item>();
            foreach (var grupo in new[] { ingressos, desembolsos })
            {
                itens.Add(grupo);
                foreach (var filho in grupo.Itens.Values.OrderBy(f => f.Descricao))
                    itens.Add(filho);
            }
            itens.Add(saldoFinal);

            // Each column spans its whole calendar month and is labelled month/year.
            return new FluxoDeCaixaLayout2DTO
            {
                Itens = itens,
                Colunas = meses.Select(m => new FluxoDeCaixaLayout2DTO.Coluna { DataInicial = m, DataFinal = m.AddMonths(1).AddDays(-1), Descricao = m.ToString("MM/yyyy") }).ToList(),
                NumeroDeColunas = meses.Count,
                DataFinal = filtro.DataFinal,
                Ingressos = ingressos,
                Desembolsos = desembolsos,
                Saldo = saldoFinal
            };
        }

        /// <summary>
        /// What is still to receive or pay of one receivable or payable, at its due date, under a
        /// ledger account.
        /// </summary>
        protected class Saldo
        {
            public int IdContaContabil { get; set; }
            public DateTime Vencimento { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// The first day of each month of the filter's period (at least one).
        /// </summary>
        protected static List<DateTime> Meses(FiltroFluxoDeCaixaDTO filtro)
        {
            // Starts at the first day of the start month and adds a month while the next month's
            // first day is still on or before DataFinal. A start in mid-January with DataFinal on
            // 10 March gives January, February and March. A DataFinal before the start still
            // yields the start month.
            var inicio = new DateTime(filtro.DataInicial.Year, filtro.DataInicial.Month, 1);
            var meses = new List<DateTime> { inicio };
            while (meses.Last().AddMonths(1) <= filtro.DataFinal)
                meses.Add(meses.Last().AddMonths(1));
            return meses;
        }

        /// <summary>
        /// The month a due date falls in; overdue ones fall in the first month (their leaving out
        /// is decided when they are read); -1 beyond the last month.
        /// </summary>
        protected static int Coluna(List<DateTime> meses, DateTime vencimento)
        {
            // Anything due before the first month lands in column 0, since overdue items are
            // filtered when they are read.
            if (vencimento < meses[0]) return 0;
            // Searches from the last month back to the first month that starts on or before the
            // due date. If the date lies past the end of that month, it is beyond the grid and
            // gets -1. With months January to March, a date in April hits March first and returns
            // -1.
            for (var i = meses.Count - 1; i >= 0; i--)
                if (vencimento >= meses[i]) return vencimento < meses[i].AddMonths(1) ? i : -1;
            return -1;
        }

        protected List<Saldo> SaldosAReceber(FiltroFluxoDeCaixaDTO filtro)
        {
            // An empty or null list means all companies, or all business units.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var idsUnidades = filtro.IdsUnidadesDeNegocio ?? new List<int>();
            // Once units are chosen, receivables with no business unit are excluded.
            var todasUnidades = !idsUnidades.Any();
            // Due dates run up to the whole final day. When overdue items are not wanted, only
            // those due on or after the start date are kept.
            var fim = filtro.DataFinal.Date.AddDays(1);
            var vencidas = filtro.ConsiderarContasAReceberVencidas;
            var inicio = filtro.DataInicial.Date;

            // For each receivable, receipts (principal plus exchange variation) are summed.
            // Because the sum is nullable, it is null when there are no receipts and becomes 0.
            // Only a positive remainder is kept, so fully or over-received items drop out. The
            // client's ledger account is used, with 0 when the client has none.
            return (from conta in Db.GetTable<ContaAReceber>()
                    where (todasEmpresas || idsEmpresas.Contains(conta.IdEmpresa))
                          && (todasUnidades || (conta.IdUnidadeDeNegocio != null && idsUnidades.Contains(conta.IdUnidadeDeNegocio.Value)))
                          && conta.DataVencimento < fim && (vencidas || conta.DataVencimento >= inicio)
                    join cliente in Db.GetTable<ClienteFornecedorEntity>() on conta.IdCliente equals cliente.Id
                    let recebido = Db.GetTable<RecebimentoDeTitulo>().Where(r => r.IdContaAReceber == conta.Id).Sum(r => (decimal?)(r.ValorPrincipal + r.ValorDaVariacaoCambial)) ?? 0m
                    let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - recebido
                    where saldo > 0m
                    select new Saldo { IdContaContabil = cliente.IdContaCliente ?? 0, Vencimento = conta.DataVencimento, Valor = saldo }).ToList();
        }

        /// <summary>
        /// Mirrors SaldosAReceber for payables: payments are subtracted, the overdue flag for
        /// payables applies, and the supplier's ledger account is used.
        /// </summary>
        protected List<Saldo> SaldosAPagar(FiltroFluxoDeCaixaDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var idsUnidades = filtro.IdsUnidadesDeNegocio ?? new List<int>();
            var todasUnidades = !idsUnidades.Any();
            var fim = filtro.DataFinal.Date.AddDays(1);
            var vencidas = filtro.ConsiderarContasAPagarVencidas;
            var inicio = filtro.DataInicial.Date;

            return (from conta in Db.GetTable<ContaAPagar>()
                    where (todasEmpresas || idsEmpresas.Contains(conta.IdEmpresa))
                          && (todasUnidades || (conta.IdUnidadeDeNegocio != null && idsUnidades.Contains(conta.IdUnidadeDeNegocio.Value)))
                          && conta.DataVencimento < fim && (vencidas || conta.DataVencimento >= inicio)
                    join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                    let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                    let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                    where saldo > 0m
                    select new Saldo { IdContaContabil = fornecedor.IdContaFornecedor ?? 0, Vencimento = conta.DataVencimento, Valor = saldo }).ToList();
        }

        /// <summary>
        /// The balance of the chosen checking accounts (of the chosen companies when none is
        /// chosen) before the period.
        /// </summary>
        protected decimal SaldoBancario(FiltroFluxoDeCaixaDTO filtro)
        {
            // When checking accounts are chosen, the company filter is ignored for the balance.
            // Only when no account is chosen do the companies, or all accounts if none, apply.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var idsContas = filtro.IdsContasCorrentes ?? new List<int>();
            var todasContas = !idsContas.Any();
            var inicio = filtro.DataInicial.Date;

            // Sums movements dated before the start of the period: ENTRADA adds, SAIDA subtracts,
            // and any other nature counts 0. With no movements the nullable sum is null and the
            // result is 0.
            return (from m in Db.GetTable<MovimentacaoFinanceiraEntity>()
                    join conta in Db.GetTable<ContaCorrenteEntity>() on m.IdContaCorrente equals conta.Id
                    where m.Data < inicio
                          && (todasContas ? (todasEmpresas || idsEmpresas.Contains(conta.IdEmpresa)) : idsContas.Contains(conta.Id))
                    select (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)).Sum() ?? 0m;
        }
    }
}
