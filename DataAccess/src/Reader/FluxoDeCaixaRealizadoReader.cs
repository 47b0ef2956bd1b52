/*
 * Defaults the period to the current month, cuts it into intervals with Intervalos, and selects
 * checking accounts by chosen ids or by company. It then reads every movement of those accounts up
 * to the end of the period, each signed and tagged with the ledger account of its client or
 * supplier. Movements inside the period are summed per account and interval. All movements read,
 * including those before the period, are summed per checking account to give the ending balances.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The realized cash flow: the movements of the chosen checking accounts (of the chosen
    /// companies when none is chosen, all when neither is) in each interval of the period (daily,
    /// weekly, fortnightly, monthly or yearly), net of incoming and outgoing, under the ledger
    /// account of the client (incoming) or supplier (outgoing); and the balance of each account at
    /// the end.
    /// </summary>
    public class FluxoDeCaixaRealizadoReader : BasicReader
    {
        public FluxoDeCaixaRealizadoDTO MontaFluxo(FiltroDoFluxoDeCaixaRealizadoDTO filtro)
        {
            // Without a start date, the period starts on the first day of the current month.
            // Without an end date, it ends on the last day of the start date's month.
            var inicio = filtro.Periodo != null && filtro.Periodo.IsDataInicialInformada ? filtro.Periodo.DataInicial.Date : new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var final = filtro.Periodo != null && filtro.Periodo.IsDataFinalInformada ? filtro.Periodo.DataFinal.Date : inicio.AddMonths(1).AddDays(-1);
            var intervalos = Intervalos(inicio, final, filtro.Intervalo);
            // The start of the day after the end, used with a strict "<" so the whole final day
            // counts.
            var fim = final.AddDays(1);

            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var idsContas = filtro.IdsContasCorrentes ?? new List<int>();
            var todasContas = !idsContas.Any();

            // Chosen checking accounts override the company filter. With neither chosen, every
            // checking account is used.
            var contasCorrentes = Db.GetTable<ContaCorrenteEntity>()
                .Where(c => todasContas ? (todasEmpresas || idsEmpresas.Contains(c.IdEmpresa)) : idsContas.Contains(c.Id))
                .Select(c => new { c.Id, c.Nome }).ToList();
            var ids = contasCorrentes.Select(c => c.Id).ToList();

            // Movements are read from the beginning of time up to the end of the period, because
            // the ending balances need all of them. The client/supplier is a left join, so
            // movements without one are kept.
            var movimentos = (from m in Db.GetTable<MovimentacaoFinanceiraEntity>()
                              where ids.Contains(m.IdContaCorrente) && m.Data < fim
                              join pessoa in Db.GetTable<ClienteFornecedorEntity>() on m.IdClienteFornecedor equals pessoa.Id into pessoas
                              from pessoa in pessoas.DefaultIfEmpty()
                              select new
                              {
                                  m.IdContaCorrente,
                                  m.Data,
                                  Valor = m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m,
                                  IdConta = m.Natureza == "ENTRADA" ? pessoa.IdContaCliente : pessoa.IdContaFornecedor
                              }).ToList();

            // Only the ledger accounts actually referenced are loaded, keyed by Id.
            var idsContasContabeis = movimentos.Where(m => m.IdConta != null).Select(m => m.IdConta.Value).Distinct().ToList();
            var contas = Db.GetTable<ContaContabilEntity>().Where(c => idsContasContabeis.Contains(c.Id)).Select(c => new { c.Id, c.Nome, c.Grau, c.Classificacao }).ToList().ToDictionary(c => c.Id);

            // Only movements on or after the start feed the detail rows. Movements without an
            // account are grouped under key 0.
            var detalhes = movimentos.Where(m => m.Data >= inicio)
                .GroupBy(m => m.IdConta ?? 0)
                .Select(g =>
                {
                    // Key 0, or an account not found, gives a row named "(SEM CONTA)" with grade 1
                    // and an empty classification, so it sorts first.
                    var conta = g.Key != 0 && contas.ContainsKey(g.Key) ? contas[g.Key] : null;
                    // Each interval takes movements from its first day through its whole last day.
                    // The total is the sum of the interval values.
                    var valores = intervalos.Select(i => g.Where(m => m.Data >= i.DataInicial && m.Data < i.DataFinal.AddDays(1)).Sum(m => m.Valor)).ToArray();
                    return new { Classificacao = conta?.Classificacao ?? string.Empty, Detalhe = new FluxoDeCaixaRealizadoDTO.Detalhe
                    {
                        IdConta = g.Key,
                        Grau = conta?.Grau ?? 1,
                        NomeConta = conta?.Nome ?? "(SEM CONTA)",
                        Valores = valores,
                        ValorTotal = valores.Sum()
                    } };
                })
                .OrderBy(d => d.Classificacao).Select(d => d.Detalhe).ToList();

            // Each checking account's ending balance is the signed sum of all its movements read,
            // including those before the period, listed by account name.
            return new FluxoDeCaixaRealizadoDTO
            {
                Intervalos = intervalos,
                Detalhes = detalhes,
                ComponentesDoSaldoFinal = contasCorrentes.OrderBy(c => c.Nome).Select(c => new FluxoDeCaixaRealizadoDTO.ComponenteDeSaldo
                {
                    IdContaCorrente = c.Id,
                    NomeDaContaCorrente = c.Nome,
                    Valor = movimentos.Where(m => m.IdContaCorrente == c.Id).Sum(m => m.Valor)
                }).ToList()
            };
        }

        /// <summary>
        /// The period cut into intervals of the chosen size (monthly when none is chosen); the last
        /// one ends at the end of the period.
        /// </summary>
        private static List<FluxoDeCaixaRealizadoDTO.Intervalo> Intervalos(DateTime inicio, DateTime final, string tipo)
        {
            // Any other value, including null, falls to monthly steps.
            Func<DateTime, DateTime> proximo;
            switch (tipo)
            {
                case FluxoDeCaixaRealizadoDTO.IntervaloDiario: proximo = d => d.AddDays(1); break;
                case FluxoDeCaixaRealizadoDTO.IntervaloSemanal: proximo = d => d.AddDays(7); break;
                case FluxoDeCaixaRealizadoDTO.IntervaloQuinzenal: proximo = d => d.AddDays(15); break;
                case FluxoDeCaixaRealizadoDTO.IntervaloAnual: proximo = d => d.AddYears(1); break;
                default: proximo = d => d.AddMonths(1); break;
            }
            var intervalos = new List<FluxoDeCaixaRealizadoDTO.Intervalo>();
            // Steps from the start while the step's date is on or before the final date. A final
            // date before the start gives no intervals.
            for (var data = inicio; data <= final; data = proximo(data))
            {
                // Each interval ends the day before the next step, clipped to the final date. For
                // example, weekly from the 1st to the 20th gives 1–7, 8–14 and 15–20; fortnightly
                // gives 1–15 and 16–20.
                var ultimo = proximo(data).AddDays(-1);
                intervalos.Add(new FluxoDeCaixaRealizadoDTO.Intervalo(data, ultimo > final ? final : ultimo));
            }
            return intervalos;
        }
    }
}
