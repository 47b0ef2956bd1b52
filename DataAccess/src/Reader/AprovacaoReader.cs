/*
 * Both lookups share one query that joins each approval to its company, to its requesting user
 * and, by a left join, to its evaluating user; each lookup then narrows it by id or by operation
 * and origin. Because the company and the requester are inner joins, an approval whose company or
 * requester row is missing is never returned.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one approval request with its company and the users who asked for and judged it.
    /// </summary>
    public class AprovacaoReader : BasicReader
    {
        private IQueryable<AprovacaoDTO> QueryAprovacoes
        {
            get
            {
                var usuarios = Db.GetTable<UsuarioEntity>();
                return from aprovacao in Db.GetTable<AprovacaoEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on aprovacao.IdEmpresa equals empresa.Id
                       join solicitante in usuarios on aprovacao.IdUsuarioSolicitante equals solicitante.Id
                       join avaliador in usuarios on aprovacao.IdUsuarioAvaliador equals avaliador.Id into avaliadores
                       from avaliador in avaliadores.DefaultIfEmpty()
                       select new AprovacaoDTO
                       {
                           Id = aprovacao.Id,
                           TimeStamp = aprovacao.TimeStamp,
                           Empresa = new AprovacaoDTO.EmpresaDTO { Id = empresa.Id, Nome = empresa.Nome },
                           UsuarioSolicitante = new AprovacaoDTO.UsuarioDTO { Id = solicitante.Id, Nome = solicitante.Nome },
                           DataDaSolicitacao = aprovacao.DataDaSolicitacao,
                           CodigoDaOperacao = aprovacao.CodigoDaOperacao,
                           IdOrigem = aprovacao.IdOrigem,
                           Dados = aprovacao.Dados,
                           CodigoDaSituacao = aprovacao.CodigoDaSituacao,
                           DataDaAvaliacao = aprovacao.DataDaAvaliacao,
                           Justificativa = aprovacao.Justificativa,
                           UsuarioAvaliador = avaliador == null ? null : new AprovacaoDTO.UsuarioDTO { Id = avaliador.Id, Nome = avaliador.Nome }
                       };
            }
        }

        public AprovacaoDTO ConsultaAprovacao(int idAprovacao)
        {
            // Returns null when the id is unknown or when the inner joins drop the approval.
            return QueryAprovacoes.FirstOrDefault(a => a.Id == idAprovacao);
        }

        /// <summary>
        /// The most recent request of the operation for the origin; null when there is none.
        /// </summary>
        public AprovacaoDTO ConsultaUltimaAprovacao(int codigoDaOperacao, int idOrigem)
        {
            return QueryAprovacoes
                .Where(a => a.CodigoDaOperacao == codigoDaOperacao && a.IdOrigem == idOrigem)
                .OrderByDescending(a => a.DataDaSolicitacao).ThenByDescending(a => a.Id)
                .FirstOrDefault();
        }
    }
}
