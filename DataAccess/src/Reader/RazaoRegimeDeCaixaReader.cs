/*
 * Builds a cash-basis ledger for one accounting account from the postings of entries whose origin
 * is "MovimentacaoFinanceira". One query reads all such postings up to the period end, excluding
 * forecasts, in date, entry and posting order. The header is read separately, and the list is then
 * split in memory into an opening balance before the start and period lines carrying the running
 * balance. Debits add and anything else subtracts, whatever the account's nature.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class RazaoRegimeDeCaixaReader : BasicReader
    {
        /// <summary>
        /// The ledger of the account on a cash basis: only the realised postings of entries of
        /// financial movements, in the chosen companies, business units and cost centres (each list
        /// limits only when it has ids), with the balance before the period as the first line, the
        /// running balance (debit minus credit) and a closing line.
        /// </summary>
        public RazaoRegimeDeCaixaDTO ConsultaRazao(FiltroDoRazaoRegimeDeCaixaDTO filtro)
        {
            // A null list becomes empty, and an empty list means all.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsUnidades = filtro.IdsUnidadesDeNegocios ?? new List<int>();
            var idsCentros = filtro.IdsCentrosDeCustos ?? new List<int>();
            bool todasEmpresas = !idsEmpresas.Any(), todasUnidades = !idsUnidades.Any(), todosCentros = !idsCentros.Any();
            var inicio = filtro.DataInicial.Date;
            // Midnight after DataFinal is the exclusive end, so the whole last day is included.
            var fim = filtro.DataFinal.Date.AddDays(1);

            // The entry and the posting must both be non-forecast. A missing unit or cost centre
            // compares as 0 against the lists.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            where partida.IdContaContabil == filtro.IdContaContabil && lancamento.Origem == "MovimentacaoFinanceira"
                                  && lancamento.DataReferencia < fim && !lancamento.IsPrevisao && !partida.IsPrevisao
                                  && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                  && (todasUnidades || idsUnidades.Contains(partida.IdUnidadeDeNegocio ?? 0))
                                  && (todosCentros || idsCentros.Contains(partida.IdCentroDeCusto ?? 0))
                            orderby lancamento.DataReferencia, lancamento.Id, partida.Id
                            select new
                            {
                                lancamento.DataReferencia,
                                IdLancamento = lancamento.Id,
                                Historico = partida.Historico ?? lancamento.Historico,
                                partida.Natureza,
                                partida.Valor
                            }).ToList();

            // The account text is composed in memory after ToList as "name (code)" and stays null
            // when the id matches no account.
            var razao = new RazaoRegimeDeCaixaDTO
            {
                DescricaoDaContaContabil = Db.GetTable<ContaContabilEntity>().Where(c => c.Id == filtro.IdContaContabil)
                    .Select(c => new { c.Nome, c.CodigoReduzido }).ToList().Select(c => c.Nome + " (" + c.CodigoReduzido + ")").FirstOrDefault(),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                NomesDasUnidadesDeNegocios = todasUnidades ? "TODAS" : string.Join(", ", Db.GetTable<UnidadeDeNegocioEntity>().Where(u => idsUnidades.Contains(u.Id)).Select(u => u.Nome).ToList()),
                NomesDosCentrosDeCustos = todosCentros ? "TODOS" : string.Join(", ", Db.GetTable<CentroDeCustoEntity>().Where(c => idsCentros.Contains(c.Id)).Select(c => c.Nome).ToList()),
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal)
            };
            // Earlier postings give the opening balance, and an empty sum is 0.
            var saldo = partidas.Where(p => p.DataReferencia < inicio).Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor);
            // This row takes DataInicial as given, time included, while the lines are dated by
            // their entry's DataReferencia.
            razao.Detalhes.Add(new RazaoRegimeDeCaixaDTO.Detalhe { Data = filtro.DataInicial, Historico = "SALDO INICIAL", ValorSaldo = saldo, IsSaldoInicial = true });
            foreach (var partida in partidas.Where(p => p.DataReferencia >= inicio))
            {
                // For example, an opening of 1000 followed by a credit of 300 runs to 700.
                saldo += partida.Natureza == "DEBITO" ? partida.Valor : -partida.Valor;
                razao.Detalhes.Add(new RazaoRegimeDeCaixaDTO.Detalhe
                {
                    Data = partida.DataReferencia,
                    IdLancamento = partida.IdLancamento,
                    Historico = partida.Historico,
                    ValorDebito = partida.Natureza == "DEBITO" ? partida.Valor : null,
                    ValorCredito = partida.Natureza == "CREDITO" ? partida.Valor : null,
                    ValorSaldo = saldo
                });
            }
            // The closing row uses DataFinal as given and the last balance, which equals the
            // opening balance when no lines fall in the period.
            razao.Detalhes.Add(new RazaoRegimeDeCaixaDTO.Detalhe { Data = filtro.DataFinal, Historico = "SALDO FINAL", ValorSaldo = saldo, IsSaldoFinal = true });
            return razao;
        }
    }
}
