/*
 * Computes financial indicators for a set of companies over a period, in one call.
 * Income-statement totals come from the period's postings and balance-sheet balances from all
 * postings up to the period's end. The debt figures come from payables to the chosen suppliers.
 * The realised postings are read once, grouped by account classification, DRE group and whether
 * they fall inside the period, and every indicator is then summed in memory from that short list.
 * Each ratio is rounded to two decimals and becomes 0 when its divisor is 0.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class IndicadoresDeBalancoReader : BasicReader
    {
        /// <summary>
        /// Indicators of the companies' period from the realised postings: revenues (RECEITA BRUTA)
        /// and EBITDA (revenues less deductions, costs, cost of goods sold and expenses) in the
        /// period; current assets (classification 1.1), available funds (1.1.1), current liabilities
        /// (2.1) and liabilities (2.1 and 2.2) at its end. The debt is the payables to the chosen
        /// suppliers (of any company when IsIncluirQualquerEmpresa): those falling due in the period
        /// are the debt service, those falling due after it less the available funds the net debt.
        /// </summary>
        public IndicadoresDeBalancoDTO ConsultaIndicadores(FiltroDosIndicadoresDeBalancoDTO filtro)
        {
            // A null company list is treated as empty; the postings query then matches nothing and
            // every accounting figure is 0.
            var idsEmpresas = (filtro.IdsEmpresas ?? new List<int>()).ToList();
            var inicio = filtro.Periodo.DataInicial.Date;
            // fim is the day after the final date, so every test written as < fim keeps the whole
            // last day, whatever the time of the posting.
            var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
            var gruposDoEbitda = new List<string> { "RECEITA BRUTA", "DEDUÇÕES DA RECEITA BRUTA", "CUSTOS", "CUSTOS DOS PRODUTOS VENDIDOS", "DESPESAS" };

            // Forecast entries and forecast postings are left out. NoPeriodo splits each account's
            // movement into before the period and inside it, so the same list serves both the
            // period totals and the closing balances.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                              where idsEmpresas.Contains(lancamento.IdEmpresa) && lancamento.DataReferencia < fim
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao
                              group partida by new { conta.Classificacao, conta.GrupoDoDRE, NoPeriodo = lancamento.DataReferencia >= inicio } into g
                              select new
                              {
                                  // Debits count positive and credits negative, so asset balances
                                  // come out positive and liability and revenue balances negative.
                                  g.Key.Classificacao,
                                  g.Key.GrupoDoDRE,
                                  g.Key.NoPeriodo,
                                  DebitoMenosCredito = g.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor)
                              }).ToList();

            // Adds the debit-minus-credit of the account equal to the prefix and of every account
            // under it, across both NoPeriodo groups, which gives the balance at the period's end.
            // The '.' test keeps prefix 1.1 from matching 1.10 or 1.12.
            Func<string, decimal> saldoDevedor = prefixo => movimentos
                .Where(m => m.Classificacao != null && (m.Classificacao == prefixo || m.Classificacao.StartsWith(prefixo + ".")))
                .Sum(m => m.DebitoMenosCredito);
            // Revenues are credit balances, so the sign is flipped; only movements inside the
            // period count.
            var receitas = -movimentos.Where(m => m.NoPeriodo && m.GrupoDoDRE == "RECEITA BRUTA").Sum(m => m.DebitoMenosCredito);
            // Deductions, costs and expenses are debits, so after the sign flip they reduce the
            // revenue. For example, a 200 credit to revenue and a 170 debit to costs sum to -30,
            // which gives an EBITDA of 30.
            var ebitda = -movimentos.Where(m => m.NoPeriodo && gruposDoEbitda.Contains(m.GrupoDoDRE)).Sum(m => m.DebitoMenosCredito);
            var ativoCirculante = saldoDevedor("1.1");
            var disponivel = saldoDevedor("1.1.1");
            // Liabilities are credit balances and are negated to come out positive. passivoTotal
            // then adds the negated 2.2 balance to the current liabilities.
            var passivoCirculante = -saldoDevedor("2.1");
            var passivoTotal = passivoCirculante - saldoDevedor("2.2");

            // With no suppliers chosen, no payable matches, so the debt service is 0 and the net
            // debt is minus the available funds.
            var idsFornecedores = (filtro.IdsFornecedores ?? new List<int>()).ToList();
            var qualquerEmpresa = filtro.IsIncluirQualquerEmpresa;
            // Payables due before the period's start are ignored. The rest are split by due date:
            // due before fim goes to the true group, due later to the false group. Each payable
            // counts its principal plus its provisioned interest.
            var dividas = (from conta in Db.GetTable<ContaAPagar>()
                           where idsFornecedores.Contains(conta.IdFornecedor) && (qualquerEmpresa || idsEmpresas.Contains(conta.IdEmpresa))
                                 && conta.DataVencimento >= inicio
                           group conta by conta.DataVencimento < fim into g
                           select new { NoPeriodo = g.Key, Valor = g.Sum(c => c.ValorPrincipal + c.ValorDosJurosProvisionados) }).ToList();
            var servicoDaDivida = dividas.Where(d => d.NoPeriodo).Sum(d => d.Valor);
            // For example, 500 falling due after the period less 120 of available funds gives a
            // net debt of 380; the result can be negative.
            var dividaLiquida = dividas.Where(d => !d.NoPeriodo).Sum(d => d.Valor) - disponivel;

            // For example, an EBITDA of 30 on revenues of 200 gives 15.00 percent, and current
            // assets of 150 over current liabilities of 100 give a liquidity of 1.50.
            return new IndicadoresDeBalancoDTO
            {
                Receitas = receitas,
                Ebitda = ebitda,
                PercEbitdaSobreReceitas = receitas == 0 ? 0 : decimal.Round(ebitda * 100 / receitas, 2),
                AtivoCirculante = ativoCirculante,
                PassivoCirculante = passivoCirculante,
                PassivoTotal = passivoTotal,
                Liquidez = passivoCirculante == 0 ? 0 : decimal.Round(ativoCirculante / passivoCirculante, 2),
                DividaLiquida = dividaLiquida,
                AlavancagemOperacional = ebitda == 0 ? 0 : decimal.Round(dividaLiquida / ebitda, 2),
                ServicoDaDivida = servicoDaDivida,
                IndiceDeCoberturaDoServicoDaDivida = servicoDaDivida == 0 ? 0 : decimal.Round(ebitda / servicoDaDivida, 2)
            };
        }
    }
}
