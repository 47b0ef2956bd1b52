/*
 * Builds the cash book. One query loads every realised posting of financial-movement entries up to
 * the end of the period, with no lower date bound. The postings dated before the period are summed
 * into an opening balance. The rest are walked in order, and each row gets the running balance.
 * Each row pairs the posting's ledger account with the bank account's own ledger account as its
 * counterpart.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    public class LivroCaixaReader : BasicReader
    {
        /// <summary>
        /// The cash book of the companies (all when none) in the period: the realised postings of the
        /// entries of financial movements, other than the one in the bank account's own ledger
        /// account, each against that account (a credit here is money in, a debit money out), by
        /// date, with the running balance from the movements before the period.
        /// </summary>
        public LivroCaixaDTO MontaLivro(LivroCaixaDTO.Filtro filtro)
        {
            // A null list is treated as empty, and empty means every company. The todasEmpresas
            // flag makes the company test in the query always true in that case.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var todasEmpresas = !idsEmpresas.Any();
            var inicio = filtro.DataInicial.Date;
            // The upper bound is exclusive and ignores the time of day. For example, DataFinal
            // 31/03 14:00 gives fim 01/04 00:00, so the whole last day is included.
            var fim = filtro.DataFinal.Date.AddDays(1);

            // The inner joins drop postings whose movement, bank account or either ledger account
            // is missing; unit and cost centre are left joins. The posting in the bank account's
            // own ledger account is excluded, leaving only the other side of each entry. Sorting
            // by date, then entry id, then posting id fixes the order in which the running balance
            // is built.
            var partidas = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            join movimentacao in Db.GetTable<MovimentacaoFinanceiraEntity>() on lancamento.IdOrigem equals movimentacao.Id
                            join contaCorrente in Db.GetTable<ContaCorrenteEntity>() on movimentacao.IdContaCorrente equals contaCorrente.Id
                            join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                            join caixa in Db.GetTable<ContaContabilEntity>() on contaCorrente.IdContaContabil equals caixa.Id
                            join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on partida.IdUnidadeDeNegocio equals unidade.Id into unidades
                            from unidade in unidades.DefaultIfEmpty()
                            join centro in Db.GetTable<CentroDeCustoEntity>() on partida.IdCentroDeCusto equals centro.Id into centros
                            from centro in centros.DefaultIfEmpty()
                            where lancamento.Origem == "MovimentacaoFinanceira" && lancamento.DataReferencia < fim
                                  && !lancamento.IsPrevisao && !partida.IsPrevisao && partida.IdContaContabil != caixa.Id
                                  && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                            orderby lancamento.DataReferencia, lancamento.Id, partida.Id
                            select new
                            {
                                // Rows before the start date only feed the opening balance. A
                                // posting with CREDITO fills ValorEntrada and one with DEBITO
                                // fills ValorSaida. Any other nature leaves both null, which
                                // counts as zero below.
                                Anterior = lancamento.DataReferencia < inicio,
                                Detalhe = new LivroCaixaDTO.Detalhe
                                {
                                    IdLancamentoContabil = lancamento.Id,
                                    DataReferencia = lancamento.DataReferencia,
                                    NomeFavorecido = movimentacao.NomeFavorecido,
                                    IdContaContabil = conta.Id,
                                    CodigoReduzidoDaContaContabil = conta.CodigoReduzido,
                                    ClassificacaoContabil = conta.Classificacao,
                                    NomeDaContaContabil = conta.Nome,
                                    IdUnidadeDeNegocio = partida.IdUnidadeDeNegocio,
                                    NomeDaUnidadeDeNegocio = unidade.Nome,
                                    IdCentroDeCusto = partida.IdCentroDeCusto,
                                    NomeDoCentroDeCusto = centro.Nome,
                                    IdContraPartida = caixa.Id,
                                    CodigoReduzidoDaContraPartida = caixa.CodigoReduzido,
                                    ClassificacaoDaContraPartida = caixa.Classificacao,
                                    NomeDaContraPartida = caixa.Nome,
                                    Historico = partida.Historico ?? lancamento.Historico,
                                    ValorEntrada = partida.Natureza == "CREDITO" ? partida.Valor : null,
                                    ValorSaida = partida.Natureza == "DEBITO" ? partida.Valor : null
                                }
                            }).ToList();

            // The opening balance is entries minus exits before the period. For example, an
            // earlier entry of 100 and an earlier exit of 30 give 70.
            var saldo = partidas.Where(p => p.Anterior).Sum(p => (p.Detalhe.ValorEntrada ?? 0) - (p.Detalhe.ValorSaida ?? 0));
            var detalhes = new BindingList<LivroCaixaDTO.Detalhe>();
            // The rows keep the query's order, and the balance depends on it. Continuing the
            // example: an entry of 50 brings 70 to 120, then an exit of 20 brings it to 100.
            foreach (var partida in partidas.Where(p => !p.Anterior))
            {
                saldo += (partida.Detalhe.ValorEntrada ?? 0) - (partida.Detalhe.ValorSaida ?? 0);
                partida.Detalhe.ValorSaldo = saldo;
                detalhes.Add(partida.Detalhe);
            }
            return new LivroCaixaDTO
            {
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                Detalhes = detalhes
            };
        }
    }
}
