/*
 * Builds the financial balance from one shared movement query plus separate receivable and payable
 * queries. Checking accounts and cash generation are summed in the database. Companies are
 * materialized first, so receivables and payables are summed company by company, with four queries
 * each per company. The DTO is then filled, with TOTAL and RESULTADO summaries holding only a
 * name, and its calculation methods run.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The financial balance of the chosen companies (all when none is chosen) in a period: the
    /// checking accounts (balance before, incoming, outgoing), the cash generated (incoming and
    /// outgoing movements by origin), and the receivables and payables of each company (open
    /// before, issued in the period, settled in the period).
    /// </summary>
    public class BalancoFinanceiroReader : BasicReader
    {
        public BalancoFinanceiroDTO ListaBalanco(FiltroDoBalancoFinanceiroDTO filtro)
        {
            // Missing bounds fall back to 1753-01-01 and 9999-12-31. A given end moves to the next
            // midnight and is compared with <, so the whole final day counts.
            var inicio = filtro.Periodo != null && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(1753, 1, 1);
            var fim = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date.AddDays(1) : new DateTime(9999, 12, 31);
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // A null or empty company list means every company.
            var todas = !idsEmpresas.Any();

            // Capped only by the end date, because earlier movements feed the opening balances. It
            // stays a query and is reused as a subquery.
            var movimentacoes = Db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.Data < fim && (todas || idsEmpresas.Contains(m.IdEmpresa)));

            // Before the start, ENTRADA adds, SAIDA subtracts and any other nature adds 0: entries
            // of 1000 and exits of 400 give SaldoInicial 600. Within the period each nature is
            // summed on its own.
            var contas = (from conta in Db.GetTable<ContaCorrenteEntity>()
                          where todas || idsEmpresas.Contains(conta.IdEmpresa)
                          let daConta = movimentacoes.Where(m => m.IdContaCorrente == conta.Id)
                          orderby conta.Nome
                          select new BalancoFinanceiroDTO.ItemDeBalanco
                          {
                              Id = conta.Id,
                              Nome = conta.Nome,
                              SaldoInicial = daConta.Where(m => m.Data < inicio).Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)) ?? 0m,
                              Entradas = daConta.Where(m => m.Data >= inicio && m.Natureza == "ENTRADA").Sum(m => (decimal?)m.Valor) ?? 0m,
                              Saidas = daConta.Where(m => m.Data >= inicio && m.Natureza == "SAIDA").Sum(m => (decimal?)m.Valor) ?? 0m
                          }).ToList();

            // Cash generation groups the period's movements of all chosen companies by nature and
            // origin, regardless of checking account.
            var porOrigem = movimentacoes.Where(m => m.Data >= inicio)
                .GroupBy(m => new { m.Natureza, m.Origem })
                .Select(g => new { g.Key.Natureza, g.Key.Origem, Valor = g.Sum(m => m.Valor) })
                .ToList();

            // Materialized here, so the two Select calls below run in memory and each Sum becomes
            // its own database query per company.
            var empresas = Db.GetTable<EmpresaEntity>().Where(e => todas || idsEmpresas.Contains(e.Id)).OrderBy(e => e.Nome).Select(e => new { e.Id, e.Nome }).ToList();

            var contasAReceber = Db.GetTable<ContaAReceber>().Where(c => todas || idsEmpresas.Contains(c.IdEmpresa));
            var recebimentos = from r in Db.GetTable<RecebimentoDeTitulo>()
                               join c in contasAReceber on r.IdContaAReceber equals c.Id
                               select new { c.IdEmpresa, r.DataRecebimento, r.ValorPrincipal };
            // A receivable counts from its issue date, or from its due date when it has none, and
            // only principal values are used. E.g. issued 5000 and received 3000 before the start
            // give SaldoInicial 2000. In the period, 1000 issued is Entradas and 1500 received is
            // Saidas.
            var aReceber = empresas.Select(e => new BalancoFinanceiroDTO.ItemDeBalanco
            {
                Id = e.Id,
                Nome = e.Nome,
                SaldoInicial = (contasAReceber.Where(c => c.IdEmpresa == e.Id && (c.DataEmissao ?? c.DataVencimento) < inicio).Sum(c => (decimal?)c.ValorPrincipal) ?? 0m)
                               - (recebimentos.Where(r => r.IdEmpresa == e.Id && r.DataRecebimento < inicio).Sum(r => (decimal?)r.ValorPrincipal) ?? 0m),
                Entradas = contasAReceber.Where(c => c.IdEmpresa == e.Id && (c.DataEmissao ?? c.DataVencimento) >= inicio && (c.DataEmissao ?? c.DataVencimento) < fim).Sum(c => (decimal?)c.ValorPrincipal) ?? 0m,
                Saidas = recebimentos.Where(r => r.IdEmpresa == e.Id && r.DataRecebimento >= inicio && r.DataRecebimento < fim).Sum(r => (decimal?)r.ValorPrincipal) ?? 0m
            }).ToList();

            var contasAPagar = Db.GetTable<ContaAPagar>().Where(c => todas || idsEmpresas.Contains(c.IdEmpresa));
            var pagamentos = from p in Db.GetTable<PagamentoDeTitulo>()
                             join c in contasAPagar on p.IdContaAPagar equals c.Id
                             select new { c.IdEmpresa, p.DataPagamento, p.ValorPrincipal };
            // Payables mirror receivables, with payments in place of receipts.
            var aPagar = empresas.Select(e => new BalancoFinanceiroDTO.ItemDeBalanco
            {
                Id = e.Id,
                Nome = e.Nome,
                SaldoInicial = (contasAPagar.Where(c => c.IdEmpresa == e.Id && (c.DataEmissao ?? c.DataVencimento) < inicio).Sum(c => (decimal?)c.ValorPrincipal) ?? 0m)
                               - (pagamentos.Where(p => p.IdEmpresa == e.Id && p.DataPagamento < inicio).Sum(p => (decimal?)p.ValorPrincipal) ?? 0m),
                Entradas = contasAPagar.Where(c => c.IdEmpresa == e.Id && (c.DataEmissao ?? c.DataVencimento) >= inicio && (c.DataEmissao ?? c.DataVencimento) < fim).Sum(c => (decimal?)c.ValorPrincipal) ?? 0m,
                Saidas = pagamentos.Where(p => p.IdEmpresa == e.Id && p.DataPagamento >= inicio && p.DataPagamento < fim).Sum(p => (decimal?)p.ValorPrincipal) ?? 0m
            }).ToList();

            var balanco = new BalancoFinanceiroDTO
            {
                ContasCorrentes = new BalancoFinanceiroDTO.Balanco { Movimentos = contas, Sumario = new BalancoFinanceiroDTO.ItemDeBalanco { Nome = "TOTAL" } },
                GeracaoDeCaixaPorContaContabil = new BalancoFinanceiroDTO.GeracaoDeCaixa
                {
                    Grupos = new List<BalancoFinanceiroDTO.GrupoDeGeracaoDeCaixa>
                    {
                        grupo("ENTRADAS", "ENTRADA", porOrigem.Where(o => o.Natureza == "ENTRADA").Select(o => new KeyValuePair<string, decimal>(o.Origem, o.Valor))),
                        grupo("SAÍDAS", "SAIDA", porOrigem.Where(o => o.Natureza == "SAIDA").Select(o => new KeyValuePair<string, decimal>(o.Origem, o.Valor)))
                    },
                    Resultado = new BalancoFinanceiroDTO.ItemDeGeracaoDeCaixa { Nome = "RESULTADO" }
                },
                ContasAReceber = new BalancoFinanceiroDTO.Balanco { Movimentos = aReceber, Sumario = new BalancoFinanceiroDTO.ItemDeBalanco { Nome = "TOTAL" } },
                ContasAPagar = new BalancoFinanceiroDTO.Balanco { Movimentos = aPagar, Sumario = new BalancoFinanceiroDTO.ItemDeBalanco { Nome = "TOTAL" } }
            };
            // Receivables get their final balances and summary first, and then the DTO-wide
            // Calcula runs.
            balanco.ContasAReceber.CalculaSaldosFinais();
            balanco.ContasAReceber.CalculaSumario();
            balanco.Calcula();
            return balanco;
        }

        /// <summary>
        /// A null origin is shown as (SEM ORIGEM), and items sort by the shown name, so that label
        /// sorts among the others. Each item repeats the group's nature.
        /// </summary>
        private static BalancoFinanceiroDTO.GrupoDeGeracaoDeCaixa grupo(string nome, string natureza, IEnumerable<KeyValuePair<string, decimal>> origens)
        {
            return new BalancoFinanceiroDTO.GrupoDeGeracaoDeCaixa
            {
                Nome = nome,
                Natureza = natureza,
                Itens = origens.Select(o => new BalancoFinanceiroDTO.ItemDeGeracaoDeCaixa { Natureza = natureza, Nome = o.Key ?? "(SEM ORIGEM)", Valor = o.Value }).OrderBy(i => i.Nome).ToList()
            };
        }
    }
}
