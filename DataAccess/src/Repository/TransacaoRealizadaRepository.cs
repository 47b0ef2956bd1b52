/*
 * Writes user actions to TransacaoRealizada and queries that log. There are two write paths. Salva
 * maps DTOs and calls SubmitChanges itself, which also flushes anything else already queued on the
 * context. SalvaTransacoes only queues rows that are tied to BOs, for the caller to submit. Reads
 * return entities (Lista), BOs through QueryTransacoes, or DTOs for the history, and MontaFiltro
 * collects the distinct values the history filter offers.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.entity;
using Domain.interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The log of what users did (screen, action, origin record). Salva writes at once, so the log
    /// line goes with the transaction of the work it records.
    /// </summary>
    public class TransacaoRealizadaRepository : RepositoryBase, ITransacaoRealizadaRepository
    {
        /// <summary>
        /// Projection shared by the BO reads; filters added on top of it still run in the database.
        /// </summary>
        private IQueryable<TransacaoRealizadaBO> QueryTransacoes
        {
            get
            {
                return from transacao in Db.GetTable<TransacaoRealizada>()
                       select new TransacaoRealizadaBO
                       {
                           Id = transacao.Id,
                           TimeStamp = transacao.TimeStamp,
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

        public void Salva(TransacaoRealizadaDTO transacao)
        {
            // Wraps the single DTO in an array so both overloads share one insert path.
            Salva(new[] { transacao });
        }

        public void Salva(IEnumerable<TransacaoRealizadaDTO> transacoes)
        {
            // ToList builds the mapped entities before they are queued. An empty sequence queues
            // nothing but still calls SubmitChanges.
            Db.GetTable<TransacaoRealizada>().InsertAllOnSubmit(transacoes.Select(t => new TransacaoRealizada
            {
                Ip = t.Ip,
                Transacao = t.Transacao,
                NomeDoComputador = t.NomeDoComputador,
                NomeDoUsuario = t.NomeDoUsuario,
                DataEHora = t.DataEHora,
                Tela = t.Tela,
                IdOrigem = t.IdOrigem,
                Descricao = t.Descricao,
                Duracao = t.Duracao
            }).ToList());
            Db.SubmitChanges();
        }

        /// <summary>
        /// Queued with the caller's other changes; each BO gets its Id when they are submitted.
        /// </summary>
        public void SalvaTransacoes(IEnumerable<TransacaoRealizadaBO> transacoes)
        {
            foreach (var bo in transacoes)
            {
                var entity = new TransacaoRealizada
                {
                    Ip = bo.Ip,
                    Transacao = bo.Transacao,
                    NomeDoComputador = bo.NomeDoComputador,
                    NomeDoUsuario = bo.NomeDoUsuario,
                    DataEHora = bo.DataEHora,
                    Tela = bo.Tela,
                    IdOrigem = bo.IdOrigem,
                    Descricao = bo.Descricao,
                    Duracao = bo.Duracao
                };
                // The BO is subscribed before the entity is queued, so it sees what the entity
                // raises at submit.
                entity.PropertyChanged += bo.EntityChanged;
                Db.GetTable<TransacaoRealizada>().InsertOnSubmit(entity);
            }
        }

        /// <summary>
        /// The record's history on one screen, oldest first.
        /// </summary>
        public List<TransacaoRealizada> Lista(string nomeDaTela, int idOrigem)
        {
            // Entries with the same DataEHora are ordered by Id, so the order stays stable when
            // two were logged in the same instant.
            return Db.GetTable<TransacaoRealizada>().Where(t => t.Tela == nomeDaTela && t.IdOrigem == idOrigem).OrderBy(t => t.DataEHora).ThenBy(t => t.Id).ToList();
        }

        public List<TransacaoRealizada> Lista(string nomeDaTela, int idOrigem, IEnumerable<string> tiposDeTransacoes)
        {
            // Copied to a list so the query can turn Contains into a set test on the database
            // side; an empty list yields no rows.
            var tipos = tiposDeTransacoes.ToList();
            return Db.GetTable<TransacaoRealizada>().Where(t => t.Tela == nomeDaTela && t.IdOrigem == idOrigem && tipos.Contains(t.Transacao)).OrderBy(t => t.DataEHora).ThenBy(t => t.Id).ToList();
        }

        public List<TransacaoRealizadaBO> ListaTransacoes(string nomeDaTela, int idOrigem)
        {
            return QueryTransacoes.Where(t => t.Tela == nomeDaTela && t.IdOrigem == idOrigem).OrderBy(t => t.DataEHora).ThenBy(t => t.Id).ToList();
        }

        /// <summary>
        /// The latest such action on the record; null when there was none.
        /// </summary>
        public TransacaoRealizadaBO Consulta(string nomeDaTela, string nomeDaTransacao, int idOrigem)
        {
            // "Latest" means the highest Id, not the latest DataEHora.
            return QueryTransacoes.Where(t => t.Tela == nomeDaTela && t.Transacao == nomeDaTransacao && t.IdOrigem == idOrigem).OrderByDescending(t => t.Id).FirstOrDefault();
        }

        public TransacaoRealizadaBO ConsultaUltimaTransacao(string nomeDaTela, string nomeDaTransacao)
        {
            return QueryTransacoes.Where(t => t.Tela == nomeDaTela && t.Transacao == nomeDaTransacao).OrderByDescending(t => t.Id).FirstOrDefault();
        }

        /// <summary>
        /// 0 when nothing was logged yet.
        /// </summary>
        public int ConsultaIdDaUltimaTransacao()
        {
            // The cast to int? makes Max yield null on an empty table instead of throwing, and ??
            // turns that into 0.
            return Db.GetTable<TransacaoRealizada>().Select(t => (int?)t.Id).Max() ?? 0;
        }

        /// <summary>
        /// A filter offering the screens, actions and user names found in the log.
        /// </summary>
        public FiltroTransacaoRealizadaDTO MontaFiltro()
        {
            // Three separate distinct queries run on the same table, one for each list, each
            // sorted in the database.
            var transacoes = Db.GetTable<TransacaoRealizada>();
            return new FiltroTransacaoRealizadaDTO
            {
                Telas = new ArrayList(transacoes.Select(t => t.Tela).Distinct().OrderBy(t => t).ToList()),
                Transacoes = new ArrayList(transacoes.Select(t => t.Transacao).Distinct().OrderBy(t => t).ToList()),
                Usuarios = new ArrayList(transacoes.Select(t => t.NomeDoUsuario).Distinct().OrderBy(t => t).ToList())
            };
        }

        /// <summary>
        /// The transactions of the filter's period (each date only when its Has flag is set), screen,
        /// transaction and user (each only when given), oldest first.
        /// </summary>
        public HistoricoDeTransacoesDTO ListaHistorico(FiltroTransacaoRealizadaDTO filtro)
        {
            var query = Db.GetTable<TransacaoRealizada>().AsQueryable();
            if (filtro.HasDataInicial)
            {
                // Time of day is dropped, so the start day is included from midnight on.
                var inicio = filtro.DataInicial.Date;
                query = query.Where(t => t.DataEHora >= inicio);
            }
            if (filtro.HasDataFinal)
            {
                // The end is exclusive at the midnight after DataFinal, so the whole last day is
                // included. A DataFinal at any time on day D keeps rows before 00:00 of day D+1.
                var fim = filtro.DataFinal.Date.AddDays(1);
                query = query.Where(t => t.DataEHora < fim);
            }
            // An empty string counts as no filter, just like null.
            if (!string.IsNullOrEmpty(filtro.Tela)) query = query.Where(t => t.Tela == filtro.Tela);
            if (!string.IsNullOrEmpty(filtro.Transacao)) query = query.Where(t => t.Transacao == filtro.Transacao);
            if (!string.IsNullOrEmpty(filtro.NomeUsuario)) query = query.Where(t => t.NomeDoUsuario == filtro.NomeUsuario);
            return new HistoricoDeTransacoesDTO
            {
                Transacoes = query.OrderBy(t => t.DataEHora).ThenBy(t => t.Id).Select(t => new TransacaoRealizadaDTO
                {
                    Id = t.Id,
                    Ip = t.Ip,
                    Transacao = t.Transacao,
                    NomeDoComputador = t.NomeDoComputador,
                    NomeDoUsuario = t.NomeDoUsuario,
                    DataEHora = t.DataEHora,
                    Tela = t.Tela,
                    IdOrigem = t.IdOrigem,
                    Descricao = t.Descricao,
                    Duracao = t.Duracao
                }).ToList()
            };
        }
    }
}
