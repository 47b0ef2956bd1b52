/*
 * Finds approved purchase requisitions that were not closed by hand and have no quotation map yet.
 * A single query tests for a map with a subquery, left-joins the company for its name and sorts by
 * date then id.
 */
using Domain.interfaces;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using System.Management.Instrumentation;
using Constants;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Holds only a repository instance; no queries are defined here.
    /// </summary>
    public class RequisicoesDeComprasProxyReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// The approved requisitions, not closed by hand, for which no quotation map was made yet,
        /// oldest first.
        /// </summary>
        public RequisicoesDeComprasProxyDTO ListaRequisicoesSemMapa()
        {
            // Kept as a query rather than loaded, so the Any below becomes part of the same
            // database query for each requisition.
            var mapas = Db.GetTable<MapaDeCotacoesEntity>();
            // The left join through DefaultIfEmpty keeps requisitions whose company row is
            // missing, and their NomeDaEmpresa is then null. Only the exact status text matches.
            var requisicoes = (from requisicao in Db.GetTable<RequisicaoDeCompraEntity>()
                               where requisicao.SituacaoDaRequisicao == "Aprovada"
                                   && !requisicao.IsCompraEncerradaManualmente
                                   && !mapas.Any(mapa => mapa.IdRequisicao == requisicao.Id)
                               join empresa in Db.GetTable<EmpresaEntity>() on requisicao.IdEmpresa equals empresa.Id into empresas
                               from empresa in empresas.DefaultIfEmpty()
                               orderby requisicao.Data, requisicao.Id
                               select new RequisicoesDeComprasProxyDTO.Requisicao
                               {
                                   Id = requisicao.Id,
                                   Data = requisicao.Data,
                                   Titulo = requisicao.Titulo,
                                   IdEmpresa = requisicao.IdEmpresa,
                                   NomeDaEmpresa = empresa.Nome,
                                   NomeDoSolicitante = requisicao.NomeDoSolicitante,
                                   SituacaoDaRequisicao = requisicao.SituacaoDaRequisicao
                               }).ToList();

            // An empty list, not null, when nothing matches.
            return new RequisicoesDeComprasProxyDTO { Requisicoes = requisicoes };
        }
    }
}
