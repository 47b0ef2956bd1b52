/*
 * Builds a ledger for one cost centre over one account and every account below it. The account
 * tree is collected in memory from the full chart, the realised postings are queried, and then a
 * running balance is added in memory and a closing line is appended. It also returns the account's
 * description and the cost centre's name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DetalhesResultadoPorTalhaoReader : BasicReader
    {
        /// <summary>
        /// The realised postings of the cost centre in the account and the accounts under it, by
        /// date, each with the running balance (debit minus credit), closed by a final balance line.
        /// </summary>
        public DetalhesResultadoPorTalhaoDTO Consulta(PreferenciasDeResultadoPorTalhaoDTO preferencias, FiltroDetalhesResultadoPorTalhaoDTO filtro)
        {
            // The whole chart is loaded once; if the filter's account id is not in it, conta is
            // null and the description comes out null.
            var contas = Db.GetTable<ContaContabilEntity>().ToList();
            var conta = contas.FirstOrDefault(c => c.Id == filtro.IdContaContabil);
            var idsContas = new List<int> { filtro.IdContaContabil };
            // Breadth-first walk: Count is re-read as the list grows, each id's children are
            // appended, and the Contains check stops repeats and endless loops on cycles. Example:
            // 10 with children 11 and 12, and 11 with child 13, gives [10, 11, 12, 13].
            for (int i = 0; i < idsContas.Count; i++)
                idsContas.AddRange(contas.Where(c => c.IdContaMae == idsContas[i] && !idsContas.Contains(c.Id)).Select(c => c.Id));

            var detalhes = (from partida in Db.GetTable<PartidaContabilEntity>()
                            join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                            where partida.IdCentroDeCusto == filtro.IdCentroDeCustos && idsContas.Contains(partida.IdContaContabil)
                                  && !lancamento.IsPrevisao && !partida.IsPrevisao
                            orderby lancamento.DataReferencia, lancamento.Id, partida.Id
                            select new DetalhesResultadoPorTalhaoDTO.Detalhe
                            {
                                IdMovimentacao = lancamento.Id,
                                Data = lancamento.DataReferencia,
                                Descricao = partida.Historico ?? lancamento.Historico,
                                Documento = lancamento.NumeroDocumento,
                                ValorDebito = partida.Natureza == "DEBITO" ? partida.Valor : null,
                                ValorCredito = partida.Natureza == "CREDITO" ? partida.Valor : null
                            }).ToList();
            // Example: a debit of 100 then a credit of 40 gives balances 100 and 60, and the final
            // line shows 60. With no postings only the final line remains, at 0.
            decimal saldo = 0;
            foreach (var detalhe in detalhes)
            {
                saldo += (detalhe.ValorDebito ?? 0) - (detalhe.ValorCredito ?? 0);
                detalhe.ValorSaldo = saldo;
            }
            // Added after the loop, so it carries the last balance without being summed itself.
            detalhes.Add(new DetalhesResultadoPorTalhaoDTO.Detalhe { Descricao = "SALDO FINAL", ValorSaldo = saldo, IsSaldoFinal = true });

            return new DetalhesResultadoPorTalhaoDTO
            {
                DescricaoDaContaContabil = conta == null ? null : string.Format("{0} ({1})", conta.Nome, conta.CodigoReduzido),
                NomeDoCentroDeCustos = Db.GetTable<CentroDeCustoEntity>().Where(c => c.Id == filtro.IdCentroDeCustos).Select(c => c.Nome).FirstOrDefault(),
                Detalhes = detalhes
            };
        }
    }
}
