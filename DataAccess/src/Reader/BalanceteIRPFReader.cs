/*
 * Builds the IRPF trial balance in three stages. First the database sums debits and credits per
 * account, split into before and within the period. Then memory rolls each sum up the account's
 * parent chain, and finally each account's current balance is derived. Every account of the chart
 * appears, with or without movement, ordered by classification.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The IRPF trial balance of a period, every account of the chart with its subordinates' sums.
    /// </summary>
    public class BalanceteIRPFReader : BasicReader
    {
        public BalanceteIRPFDTO ConsultaBalancete(FiltroDoBalanceteIRPFDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var inicio = filtro.DataInicial.Date;
            // The exclusive end at the next midnight takes in the whole final day: a final date of
            // 31 March at 14:00 admits anything before 1 April 00:00. There is no lower bound,
            // since all earlier postings feed the opening balance.
            var fimExclusivo = filtro.DataFinal.Date.AddDays(1);
            var movimentos = (from partida in Db.GetTable<PartidaIRPFEntity>()
                              join lancamento in Db.GetTable<LancamentoIRPFEntity>() on partida.IdLancamento equals lancamento.Id
                              where lancamento.DataReferencia < fimExclusivo && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                              group partida by new { partida.IdContaIRPF, Anterior = lancamento.DataReferencia < inicio } into g
                              select new
                              {
                                  g.Key.IdContaIRPF,
                                  g.Key.Anterior,
                                  Debito = g.Sum(p => p.ValorDebito ?? 0),
                                  Credito = g.Sum(p => p.ValorCredito ?? 0)
                              }).ToList();
            var contas = Db.GetTable<ContaIRPFEntity>().OrderBy(c => c.Classificacao).ToList()
                .Select(c => new BalanceteIRPFDTO.Conta
                {
                    IdConta = c.Id,
                    IdContaMae = c.IdContaMae,
                    CodigoReduzido = c.CodigoReduzido,
                    Classificacao = c.Classificacao,
                    Nome = c.Nome,
                    Grau = c.Grau
                }).ToList();
            var porId = contas.ToDictionary(c => c.IdConta);
            foreach (var movimento in movimentos)
            {
                // Each account's movement counts for it and for every account above it.
                var visitadas = new HashSet<int>();
                // The walk stops at a root (null parent), at a parent absent from the chart, or
                // when an id repeats, so a cyclic parent chain cannot loop forever. E.g. a debit
                // of 100 on account 1.1.2 adds 100 to 1.1.2, 1.1 and 1.
                for (int? id = movimento.IdContaIRPF; id.HasValue && porId.ContainsKey(id.Value) && visitadas.Add(id.Value); id = porId[id.Value].IdContaMae)
                {
                    var conta = porId[id.Value];
                    if (movimento.Anterior)
                        conta.SaldoAnterior += movimento.Debito - movimento.Credito;
                    else
                    {
                        conta.ValorDebito += movimento.Debito;
                        conta.ValorCredito += movimento.Credito;
                    }
                }
            }
            // E.g. an opening balance of 50, debits of 100 and credits of 30 give a current
            // balance of 120.
            foreach (var conta in contas)
                conta.SaldoAtual = conta.SaldoAnterior + conta.ValorDebito - conta.ValorCredito;
            return new BalanceteIRPFDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                Contas = contas
            };
        }
    }
}
