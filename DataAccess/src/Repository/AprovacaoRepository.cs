/*
 * Reads and writes approval requests. Each request names an operation code, an optional origin
 * record, its requester and evaluator, and a situation code. All reads share one projection, and
 * pending requests are those whose situation code equals SituacaoDeAprovacaoVO.Pendente's.
 * IncluiAprovacao always queues an insert; SalvaAprovacao sends Id 0 to it and updates otherwise.
 * Nothing here submits.
 */
using Constants.VO;
using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Requests for approval of operations (due date changes and others) and their outcome.
    /// </summary>
    public class AprovacaoRepository : RepositoryBase, IAprovacaoRepository
    {
        private IQueryable<AprovacaoBO> QueryAprovacoes
        {
            get
            {
                return from a in Db.GetTable<AprovacaoEntity>()
                       select new AprovacaoBO
                       {
                           Id = a.Id,
                           TimeStamp = a.TimeStamp,
                           IdEmpresa = a.IdEmpresa,
                           IdUsuarioSolicitante = a.IdUsuarioSolicitante,
                           DataDaSolicitacao = a.DataDaSolicitacao,
                           CodigoDaOperacao = a.CodigoDaOperacao,
                           IdOrigem = a.IdOrigem,
                           Dados = a.Dados,
                           CodigoDaSituacao = a.CodigoDaSituacao,
                           IdUsuarioAvaliador = a.IdUsuarioAvaliador,
                           DataDaAvaliacao = a.DataDaAvaliacao,
                           Justificativa = a.Justificativa
                       };
            }
        }

        /// <summary>
        /// Null when there is no such request.
        /// </summary>
        public AprovacaoBO ConsultaAprovacao(int idAprovacao)
        {
            return QueryAprovacoes.FirstOrDefault(a => a.Id == idAprovacao);
        }

        /// <summary>
        /// The pending requests of the operation for the record.
        /// </summary>
        public List<AprovacaoBO> ListaAprovacoesPendentes(int codigoDaOperacao, int idOrigem)
        {
            // Read into a local before the query, so the comparison uses its value. Results are
            // ordered by Id.
            var pendente = SituacaoDeAprovacaoVO.Pendente.Codigo;
            return QueryAprovacoes.Where(a => a.CodigoDaOperacao == codigoDaOperacao && a.IdOrigem == idOrigem && a.CodigoDaSituacao == pendente).OrderBy(a => a.Id).ToList();
        }

        public List<AprovacaoBO> ListaAprovacoesPendentes(int codigoDaOperacao, IEnumerable<int> idsOrigens)
        {
            var ids = idsOrigens.ToList();
            var pendente = SituacaoDeAprovacaoVO.Pendente.Codigo;
            // IdOrigem can be null. Such requests are excluded before Value is compared with the
            // id list.
            return QueryAprovacoes.Where(a => a.CodigoDaOperacao == codigoDaOperacao && a.IdOrigem != null && ids.Contains(a.IdOrigem.Value) && a.CodigoDaSituacao == pendente).OrderBy(a => a.Id).ToList();
        }

        public void IncluiAprovacoes(IEnumerable<AprovacaoBO> aprovacoes)
        {
            // Each request is queued as a new one, whatever its Id.
            foreach (var aprovacao in aprovacoes) IncluiAprovacao(aprovacao);
        }

        /// <summary>
        /// Queues a new request.
        /// </summary>
        public void IncluiAprovacao(AprovacaoBO aprovacao)
        {
            // The BO's Id is ignored, so calling this with a saved request queues a second row.
            var entity = new AprovacaoEntity(); adapta(aprovacao, entity);
            Db.GetTable<AprovacaoEntity>().InsertOnSubmit(entity);
            entity.PropertyChanged += aprovacao.EntityChanged;
        }

        public void SalvaAprovacao(AprovacaoBO aprovacao)
        {
            if (aprovacao.Id == 0)
            {
                IncluiAprovacao(aprovacao);
                return;
            }

            // An Id with no stored request throws. Otherwise every column, the requester's data
            // included, is overwritten from the BO.
            var entity = Db.GetTable<AprovacaoEntity>().FirstOrDefault(a => a.Id == aprovacao.Id);
            if (entity == null) throw new Exception("Aprovação não encontrada!");
            adapta(aprovacao, entity);
            entity.PropertyChanged += aprovacao.EntityChanged;
        }

        /// <summary>
        /// Copies every column except Id.
        /// </summary>
        private void adapta(AprovacaoBO bo, AprovacaoEntity entity)
        {
            entity.IdEmpresa = bo.IdEmpresa;
            entity.IdUsuarioSolicitante = bo.IdUsuarioSolicitante;
            entity.DataDaSolicitacao = bo.DataDaSolicitacao;
            entity.CodigoDaOperacao = bo.CodigoDaOperacao;
            entity.IdOrigem = bo.IdOrigem;
            entity.Dados = bo.Dados;
            entity.CodigoDaSituacao = bo.CodigoDaSituacao;
            entity.IdUsuarioAvaliador = bo.IdUsuarioAvaliador;
            entity.DataDaAvaliacao = bo.DataDaAvaliacao;
            entity.Justificativa = bo.Justificativa;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
