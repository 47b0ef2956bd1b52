/*
 * Loads the rows of a purchase requisition listing from RequisicaoDeCompraDBView into
 * requisicoes.Itens, then attaches to each row the fixed assets linked to it. Both methods work on
 * the shared filtro, repositorio and requisicoes of the partial class.
 * carregaItensDeImobilizadoVinculados reads the rows that carregaRequisicoes left in
 * requisicoes.Itens, so it must run second.
 */
using System.Linq;
using DataAccess.DBView;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class RequisicoesDeComprasReader
    {
        /// <summary>
        /// The requisitions of the permitted companies (narrowed to the filter's when it filters
        /// companies), issued in the period and in the chosen requisition statuses.
        /// </summary>
        private void carregaRequisicoes()
        {
            // Companies are always limited to the permitted ones. A company filter can only narrow
            // that set through Intersect, so a company that is not permitted adds nothing, and an
            // empty intersection returns no rows.
            var idsEmpresasPermitidas = repositorio.Empresas.ListaIdsDasEmpresasPermitidas();
            var idsEmpresas = filtro.IsFiltrarEmpresas ? filtro.IdsEmpresas.Intersect(idsEmpresasPermitidas).ToList() : idsEmpresasPermitidas.ToList();
            // A missing period becomes a default BasicPeriodoDTO so its dates can be read without
            // a null check. Each bound applies only when both the period filter and that bound's
            // own flag are on.
            var periodo = filtro.PeriodoDeEmissao ?? new BasicPeriodoDTO();
            var filtrarPeriodo = filtro.IsFiltrarPeriodoDeEmissao;
            var considerarInicio = filtrarPeriodo && periodo.ConsiderarDataInicial;
            var considerarFim = filtrarPeriodo && periodo.ConsiderarDataFinal;
            var inicio = periodo.DataInicial.Date;
            // The end date becomes an exclusive limit at the next midnight, so requisitions timed
            // late on the final day still count.
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);
            var situacoes = filtro.SituacoesDasRequisicoes;
            // The flags are kept in locals that the query tests, so a filter that is off becomes
            // an always-true condition instead of a separate branch.
            var filtrarSituacoes = filtro.IsFiltrarSituacoesDasRequisicoes;

            requisicoes.Itens = Db.GetTable<RequisicaoDeCompraDBView>()
                .Where(r => idsEmpresas.Contains(r.IdEmpresa) &&
                            (!considerarInicio || r.Data >= inicio) &&
                            (!considerarFim || r.Data < fimExclusivo) &&
                            (!filtrarSituacoes || situacoes.Contains(r.SituacaoDaRequisicao)))
                .OrderBy(r => r.IdRequisicao)
                .Select(r => new RequisicoesDeComprasDTO.Item
                {
                    IdRequisicao = r.IdRequisicao,
                    Data = r.Data,
                    Titulo = r.Titulo,
                    IdEmpresa = r.IdEmpresa,
                    IdUsuario = r.IdUsuario,
                    SituacaoDaRequisicao = r.SituacaoDaRequisicao,
                    NomeDoSolicitante = r.NomeDoSolicitante,
                    IsCompraEncerradaManualmente = r.IsCompraEncerradaManualmente,
                    IsAlteracaoPermitidaAposAprovacao = r.IsAlteracaoPermitidaAposAprovacao,
                    ComentariosDoAvaliador = r.ComentariosDoAvaliador,
                    NumeroDeItens = r.NumeroDeItens,
                    NumeroDeItensComPrioridadeAlta = r.NumeroDeItensComPrioridadeAlta,
                    NumeroDeArquivos = r.NumeroDeArquivos,
                    NumeroDeItensNaoAprovados = r.NumeroDeItensNaoAprovados,
                    NumeroDeItensTotalmenteAprovados = r.NumeroDeItensTotalmenteAprovados,
                    NumeroDeItensNaoRecebidos = r.NumeroDeItensNaoRecebidos,
                    NumeroDeItensTotalmenteRecebidos = r.NumeroDeItensTotalmenteRecebidos
                })
                .ToList();
        }

        /// <summary>
        /// The fixed assets each requisition is for; requisitions without any get an empty list.
        /// </summary>
        private void carregaItensDeImobilizadoVinculados()
        {
            // The ids of the rows just loaded limit the view query. The lookup gives every row a
            // list, including an empty one for a requisition with no linked asset.
            var ids = requisicoes.Itens.Select(i => i.IdRequisicao).ToList();
            var vinculados = Db.GetTable<ItemDeImobilizadoVinculadoARequisicaoDBView>()
                .Where(v => ids.Contains(v.IdRequisicao))
                .Select(v => new RequisicoesDeComprasDTO.ItemDeImobilizadoVinculado
                {
                    IdRequisicao = v.IdRequisicao,
                    IdItemDeImobilizado = v.IdItemDeImobilizado,
                    CodigoDeFrota = v.CodigoDeFrota,
                    Descricao = v.Descricao
                })
                .ToList()
                .ToLookup(v => v.IdRequisicao);

            foreach (var item in requisicoes.Itens)
                item.ItensDeImobilizadoVinculados = vinculados[item.IdRequisicao].ToList();
        }
    }
}
