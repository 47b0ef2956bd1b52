/*
 * Reads cash movements through one shared query that left-joins the farming year to get its
 * formatted name. ConsultaMovimentacao takes a single movement by id.
 * ListaMovimentacoesCorrespondentes narrows the query to one account, the date span of the given
 * bank lines and movements not marked "R". It then matches them in memory against the bank lines
 * by a text key of day, nature and absolute value.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the cash movements of the current accounts.
    /// </summary>
    public class MovimentacaoFinanceiraReader : BasicReader
    {
        /// <summary>
        /// The query is not run here; callers add their own filters before it executes.
        /// </summary>
        private IQueryable<MovimentacaoFinanceiraDTO> QueryMovimentacoes
        {
            get
            {
                return from movimentacao in Db.GetTable<MovimentacaoFinanceiraEntity>()
                       join ano in Db.GetTable<AnoAgricolaEntity>() on movimentacao.IdAnoAgricola equals ano.Id into anos
                       from ano in anos.DefaultIfEmpty()
                       select new MovimentacaoFinanceiraDTO
                       {
                           Id = movimentacao.Id,
                           TimeStamp = movimentacao.TimeStamp,
                           IdContaCorrente = movimentacao.IdContaCorrente,
                           Data = movimentacao.Data,
                           DataVencimento = movimentacao.DataVencimento,
                           Valor = movimentacao.Valor,
                           Descricao = movimentacao.Descricao,
                           Situacao = movimentacao.Situacao,
                           IdConciliacaoDeSaldo = movimentacao.IdConciliacaoDeSaldo,
                           Origem = movimentacao.Origem,
                           Natureza = movimentacao.Natureza,
                           IdAnoAgricola = movimentacao.IdAnoAgricola,
                           NomeDoAnoAgricola = ano.AnoFormatado,
                           NomeFavorecido = movimentacao.NomeFavorecido,
                           NumeroDoDocumento = movimentacao.NumeroDoDocumento,
                           IdClienteFornecedor = movimentacao.IdClienteFornecedor,
                           NumeroDoDocumentoBancario = movimentacao.NumeroDoDocumentoBancario,
                           IdTransferencia = movimentacao.IdTransferencia,
                           IdOperacao = movimentacao.IdOperacao,
                           IdContratoDeFinanciamento = movimentacao.IdContratoDeFinanciamento,
                           CodigoDoTipoDeDocumento = movimentacao.CodigoDoTipoDeDocumento,
                           IdEmpresa = movimentacao.IdEmpresa,
                           IdAdiantamentoAFornecedor = movimentacao.Origem == "Adiantamento" ? movimentacao.IdOrigem : null
                       };
            }
        }

        public MovimentacaoFinanceiraDTO ConsultaMovimentacao(int idMovimentacao)
        {
            // Returns null when no movement has this id.
            return QueryMovimentacoes.FirstOrDefault(m => m.Id == idMovimentacao);
        }

        /// <summary>
        /// The movements of the account not yet reconciled that match a bank statement line: same
        /// day, same nature (entry or exit) and same absolute value.
        /// </summary>
        public List<MovimentacaoFinanceiraDTO> ListaMovimentacoesCorrespondentes(int idContaCorrente, List<LancamentoBancarioDTO> lancamentosBancarios)
        {
            // A null or empty list returns an empty result without querying.
            if (lancamentosBancarios == null || !lancamentosBancarios.Any())
                return new List<MovimentacaoFinanceiraDTO>();

            var dataInicial = lancamentosBancarios.Min(l => l.Data).Date;
            // The span runs from the first line's day to the day after the last line's day. A
            // first line on day D and a last line on day D+2 give D 00:00 up to D+3 00:00.
            var dataFinal = lancamentosBancarios.Max(l => l.Data).Date.AddDays(1);
            var chaves = new HashSet<string>(lancamentosBancarios.Select(l => chave(l.Data, l.Natureza, l.ValorAbsoluto)));

            var movimentacoes = QueryMovimentacoes
                .Where(m => m.IdContaCorrente == idContaCorrente && m.Data >= dataInicial && m.Data < dataFinal && (m.Situacao == null || m.Situacao != "R"))
                .OrderBy(m => m.Data).ThenBy(m => m.Id)
                .ToList();

            // Each movement is keyed with its absolute value, like the bank lines. Every movement
            // whose key is in the set is returned, so two movements equal to one bank line both
            // come back.
            return movimentacoes.Where(m => chaves.Contains(chave(m.Data, m.Natureza, m.Valor < 0 ? -m.Valor : m.Valor))).ToList();
        }

        private static string chave(System.DateTime data, string natureza, decimal valor)
        {
            // The day is formatted without its time and the value with two decimals, so 150.5 and
            // 150.50 give the same key. Both sides use the same format, so the current culture's
            // separator does not affect matching.
            return string.Format("{0:yyyyMMdd}|{1}|{2:0.00}", data, natureza, valor);
        }
    }
}
