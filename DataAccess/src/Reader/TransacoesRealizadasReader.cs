/*
 * Reads audit transactions through one shared projection, QueryTransacoes, to which each
 * ListaTransacoes overload adds its own filter. The single-pair overload runs one query and sorts
 * in the database. The filter-list overload runs one query per distinct screen, merges the rows in
 * memory and then sorts them all by time.
 */
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the audit trail: the transactions users made on a record of a screen.
    /// </summary>
    public class TransacoesRealizadasReader : BasicReader
    {
        private IQueryable<TransacaoRealizadaDTO> QueryTransacoes
        {
            get
            {
                return from transacao in Db.GetTable<TransacaoRealizada>()
                       select new TransacaoRealizadaDTO
                       {
                           Id = transacao.Id,
                           Ip = transacao.Ip,
                           Transacao = transacao.Transacao,
                           NomeDoComputador = transacao.NomeDoComputador,
                           NomeDoUsuario = transacao.NomeDoUsuario,
                           DataEHora = transacao.DataEHora,
                           Tela = transacao.Tela,
                           IdOrigem = transacao.IdOrigem,
                           Descricao = transacao.Descricao,
                           Duracao = transacao.Duracao
                       };
            }
        }

        public List<TransacaoRealizadaDTO> ListaTransacoes(string tela, int idOrigem)
        {
            // Rows are sorted by DataEHora. Rows with the same timestamp keep the database's
            // order.
            return QueryTransacoes.Where(t => t.Tela == tela && t.IdOrigem == idOrigem).OrderBy(t => t.DataEHora).ToList();
        }

        /// <summary>
        /// The transactions of every (screen, record) pair of the filters, in time order.
        /// </summary>
        public List<TransacaoRealizadaDTO> ListaTransacoes(List<FiltroDeOrigemDeTransacaoRealizadaDTO> filtros)
        {
            var transacoes = new List<TransacaoRealizadaDTO>();
            // Grouping by screen turns the filters into one query per screen, each with a list of
            // records. For example, filters (A,1), (A,2) and (B,1) become two queries. An empty
            // filter list gives an empty result and runs no query.
            foreach (var porTela in filtros.GroupBy(f => f.Tela))
            {
                var tela = porTela.Key;
                // Distinct drops records named more than once for the same screen, which keeps the
                // Contains list short.
                var idsOrigens = porTela.Select(f => (int?)f.IdOrigem).Distinct().ToList();
                // Each screen's rows are fetched here. A row matches only its own screen's filter,
                // so no row is added twice.
                transacoes.AddRange(QueryTransacoes.Where(t => t.Tela == tela && idsOrigens.Contains(t.IdOrigem)).ToList());
            }
            // The merged rows are sorted in memory. The final order is by DataEHora across all
            // screens, not grouped by screen.
            return transacoes.OrderBy(t => t.DataEHora).ToList();
        }
    }
}
