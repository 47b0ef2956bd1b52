/*
 * Builds the ledger of one accounting account for a date range. It reads the account, turns each
 * null or empty id list into an "all" flag, and composes one deferred query of postings joined to
 * their entries. That query runs twice: once summed over everything dated before the start to get
 * the opening balance, and once with optional lookups to read the period's lines in date order. A
 * loop then carries the balance through those lines, between an opening and a closing row. The
 * header texts come from the same filter, and the account's two group fields decide its "requires"
 * flags.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The ledger of one account: the balance brought forward, each line of the period with the
    /// running balance, and the closing balance; the companies, cost centres, business units and
    /// farming years chosen narrow the lines (an empty choice takes all).
    /// </summary>
    public class RazaoContabilReader : BasicReader
    {
        public RazaoContabilDTO Lista(FiltroDoRazaoContabilDTO filtro)
        {
            // First throws when no account has the given id, so an unknown IdContaContabil ends
            // the call before any posting is read.
            var conta = Db.GetTable<ContaContabilEntity>().First(c => c.Id == filtro.IdContaContabil);
            // Only the DRE group and the farming budget group are copied, so ExigeCentroDeCustos
            // and ExigeUnidadeDeNegocios are judged from those two values alone.
            var regras = new ContaContabilBO { GrupoDoDRE = conta.GrupoDoDRE, GrupoDeOrcamentoAgricola = conta.GrupoDeOrcamentoAgricola };
            // Any nature other than exactly "CREDORA" is treated as debit-natured for every sign
            // decision below.
            var isCredora = conta.Natureza == "CREDORA";

            // A null list becomes empty, and an empty list means no restriction through the flags
            // below.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsCentros = filtro.IdsCentrosDeCustos ?? new List<int>();
            var idsUnidades = filtro.IdsUnidadesDeNegocios ?? new List<int>();
            var idsAnos = filtro.IdsAnosAgricolas ?? new List<int>();
            // The flags let each where clause short-circuit, so an empty list is never passed to
            // Contains.
            var todasEmpresas = !idsEmpresas.Any();
            var todosCentros = !idsCentros.Any();
            var todasUnidades = !idsUnidades.Any();
            var todosAnos = !idsAnos.Any();
            var incluirPrevisoes = filtro.IsIncluirPrevisoes;
            var inicio = filtro.DataInicial.Date;
            // The end is exclusive midnight of the day after DataFinal, so postings timed late on
            // the last day still count, e.g. one at 15:00 on that day is below the next midnight.
            var fimExclusivo = filtro.DataFinal.Date.AddDays(1);

            // Still deferred here and reused by both the balance and the lines. A posting without
            // a cost centre or business unit is compared as 0, so it is left out whenever those
            // lists are given, unless 0 is in them.
            var partidas = from partida in Db.GetTable<PartidaContabilEntity>()
                           join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                           where partida.IdContaContabil == filtro.IdContaContabil &&
                                 (incluirPrevisoes || !partida.IsPrevisao) &&
                                 (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa)) &&
                                 (todosCentros || idsCentros.Contains(partida.IdCentroDeCusto ?? 0)) &&
                                 (todasUnidades || idsUnidades.Contains(partida.IdUnidadeDeNegocio ?? 0)) &&
                                 (todosAnos || idsAnos.Contains(lancamento.IdAnoAgricola))
                           select new { partida, lancamento };

            // Debits count positive and every other nature negative. The cast to decimal? lets an
            // empty set sum to null, which becomes 0 instead of failing.
            var saldo = partidas.Where(p => p.lancamento.DataReferencia < inicio)
                .Sum(p => (decimal?)(p.partida.Natureza == "DEBITO" ? p.partida.Valor : -p.partida.Valor)) ?? 0m;
            // For credit-natured accounts the sign flips so credits raise the balance, e.g.
            // credits 500 and debits 200 sum to -300, which becomes 300.
            if (isCredora) saldo = -saldo;

            // The left joins keep a posting whose farming year, cost centre or business unit is
            // missing, with a null name. The three-key order fixes the sequence the running
            // balance follows.
            var linhas = (from p in partidas
                          join ano in Db.GetTable<AnoAgricolaEntity>() on p.lancamento.IdAnoAgricola equals ano.Id into anos
                          from ano in anos.DefaultIfEmpty()
                          join centro in Db.GetTable<CentroDeCustoEntity>() on p.partida.IdCentroDeCusto equals centro.Id into centros
                          from centro in centros.DefaultIfEmpty()
                          join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on p.partida.IdUnidadeDeNegocio equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          where p.lancamento.DataReferencia >= inicio && p.lancamento.DataReferencia < fimExclusivo
                          orderby p.lancamento.DataReferencia, p.lancamento.Id, p.partida.Id
                          select new
                          {
                              p.partida.Id,
                              p.partida.IdLancamento,
                              p.lancamento.DataReferencia,
                              Descricao = p.partida.Historico ?? p.lancamento.Historico,
                              p.lancamento.NumeroDocumento,
                              p.partida.Natureza,
                              p.partida.Valor,
                              AnoAgricola = ano.AnoFormatado,
                              NomeDoCentroDeCusto = centro.Nome,
                              NomeDaUnidadeDeNegocio = unidade.Nome
                          }).ToList();

            // The opening row is dated at the start date and carries the balance before it.
            var detalhes = new List<RazaoContabilDTO.Detail>
            {
                new RazaoContabilDTO.Detail { Data = inicio, Descricao = "SALDO ANTERIOR", ValorSaldo = saldo, IsSaldoInicial = true }
            };
            foreach (var linha in linhas)
            {
                var isDebito = linha.Natureza == "DEBITO";
                // XOR adds when the side matches the account's nature and subtracts otherwise,
                // e.g. a credit of 100 on a credit account gives false ^ true = true, so +100.
                saldo += (isDebito ^ isCredora) ? linha.Valor : -linha.Valor;
                detalhes.Add(new RazaoContabilDTO.Detail
                {
                    IdMovimentacao = linha.IdLancamento.ToString(),
                    IdPartida = linha.Id,
                    Data = linha.DataReferencia,
                    Descricao = linha.Descricao,
                    Documento = linha.NumeroDocumento,
                    ValorDebito = isDebito ? linha.Valor : null,
                    ValorCredito = isDebito ? null : linha.Valor,
                    ValorSaldo = saldo,
                    AnoAgricola = linha.AnoAgricola,
                    NomeDoCentroDeCusto = linha.NomeDoCentroDeCusto,
                    NomeDaUnidadeDeNegocio = linha.NomeDaUnidadeDeNegocio
                });
            }
            // The closing row repeats the last running balance, or the opening balance when the
            // period has no lines.
            detalhes.Add(new RazaoContabilDTO.Detail { Data = filtro.DataFinal.Date, Descricao = "SALDO FINAL", ValorSaldo = saldo, IsSaldoFinal = true });

            return new RazaoContabilDTO
            {
                DescricaoDaContaContabil = conta.CodigoReduzido + " - " + conta.Classificacao + " - " + conta.Nome,
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                NomesDosCentrosDeCustos = todosCentros ? "TODOS" : string.Join(", ", Db.GetTable<CentroDeCustoEntity>().Where(c => idsCentros.Contains(c.Id)).Select(c => c.Nome).ToList()),
                NomesDasUnidadesDeNegocios = todasUnidades ? "TODAS" : string.Join(", ", Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id)).Select(u => u.Nome).ToList()),
                NomesDosAnosAgricolas = todosAnos ? "TODOS" : string.Join(", ", Db.GetTable<AnoAgricolaEntity>().Where(a => idsAnos.Contains(a.Id)).Select(a => a.AnoFormatado).ToList()),
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                IncluirPrevisoes = incluirPrevisoes ? "SIM" : "NÃO",
                ContaExigeCentroDeCustos = regras.ExigeCentroDeCustos,
                ContaExigeUnidadeDeNegocios = regras.ExigeUnidadeDeNegocios,
                Detalhes = detalhes
            };
        }
    }
}
