/*
 * Narrows the approvals by request period and by company, then joins them to company, requester
 * and, by a left join, evaluator. It returns them newest first, after calling Normaliza on the
 * result. Approvals whose company or requester row is missing are left out by the inner joins.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the approval requests made in a period, for the chosen companies or for all of them.
    /// </summary>
    public class AprovacoesReader : BasicReader
    {
        public AprovacoesDTO ListaAprovacoes(FiltroDeAprovacoesDTO filtro)
        {
            var aprovacoes = Db.GetTable<AprovacaoEntity>().AsQueryable();
            // A period applies both of its bounds; with no period, requests of every date are
            // kept.
            if (filtro.Periodo != null)
            {
                var inicio = filtro.Periodo.DataInicial.Date;
                // The end bound is the day after the final date, compared with <, so the whole
                // final day counts. For example, a final date of 31 May keeps requests before 1
                // June 00:00.
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                aprovacoes = aprovacoes.Where(a => a.DataDaSolicitacao >= inicio && a.DataDaSolicitacao < fim);
            }
            // With IsIncluirQualquerEmpresa set, or with no id list, every company is kept. An
            // empty list keeps none.
            if (!filtro.IsIncluirQualquerEmpresa && filtro.IdsEmpresas != null)
            {
                var idsEmpresas = filtro.IdsEmpresas.ToList();
                aprovacoes = aprovacoes.Where(a => idsEmpresas.Contains(a.IdEmpresa));
            }
            var usuarios = Db.GetTable<UsuarioEntity>();
            var lista = (from aprovacao in aprovacoes
                         join empresa in Db.GetTable<EmpresaEntity>() on aprovacao.IdEmpresa equals empresa.Id
                         join solicitante in usuarios on aprovacao.IdUsuarioSolicitante equals solicitante.Id
                         join avaliador in usuarios on aprovacao.IdUsuarioAvaliador equals avaliador.Id into avaliadores
                         from avaliador in avaliadores.DefaultIfEmpty()
                         orderby aprovacao.DataDaSolicitacao descending
                         select new AprovacoesDTO.AprovacaoDTO
                         {
                             IdAprovacao = aprovacao.Id,
                             IdEmpresa = aprovacao.IdEmpresa,
                             IdUsuarioSolicitante = aprovacao.IdUsuarioSolicitante,
                             DataDaSolicitacao = aprovacao.DataDaSolicitacao,
                             CodigoDaOperacao = aprovacao.CodigoDaOperacao,
                             IdOrigem = aprovacao.IdOrigem,
                             CodigoDaSituacao = aprovacao.CodigoDaSituacao,
                             IdUsuarioAvaliador = aprovacao.IdUsuarioAvaliador,
                             DataDaAvaliacao = aprovacao.DataDaAvaliacao,
                             Empresa = new AprovacoesDTO.EmpresaDTO { Id = empresa.Id, Nome = empresa.Nome },
                             UsuarioSolicitante = new AprovacoesDTO.UsuarioDTO { Id = solicitante.Id, Nome = solicitante.Nome },
                             UsuarioAvaliador = avaliador == null ? null : new AprovacoesDTO.UsuarioDTO { Id = avaliador.Id, Nome = avaliador.Nome }
                         }).ToList();
            var dto = new AprovacoesDTO { Aprovacoes = lista };
            dto.Normaliza();
            return dto;
        }
    }
}
