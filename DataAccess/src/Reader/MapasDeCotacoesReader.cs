/*
 * Serves a browse-by-date view of quotation maps. ListaArvore builds a year and month tree from
 * the distinct creation dates, and the two list methods return the maps for a chosen year or
 * month. Both lists share one left-joined query that adds the requester's name from the purchase
 * requisition.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer;
using DataTransfer.DTO;
using DataAccess.Entity;
using System.Data.Linq;

namespace DataAccess.Reader
{
    public class MapasDeCotacoesReader : BasicReader
    {
        /// <summary>
        /// Left join keeps maps without a matching requisition in the results.
        /// </summary>
        private IQueryable<MapasDeCotacoesDTO.MapaDTO> QueryMapas => from mapa in Db.GetTable<MapaDeCotacoesEntity>()
                                                  join requisicao
                                                  in Db.GetTable<RequisicaoDeCompraEntity>() on mapa.IdRequisicao equals requisicao.Id into requisicoes
                                                  from requisicao in requisicoes.DefaultIfEmpty()
                                                  select new MapasDeCotacoesDTO.MapaDTO()
                                                  {
                                                      DataDeCriacao = mapa.DataDeCriacao,
                                                      Id = mapa.Id,
                                                      IdRequisicao = mapa.IdRequisicao,
                                                      NomeDoSolicitante = requisicao.NomeDoSolicitante,
                                                      Titulo = mapa.Titulo
                                                  };

        public ArvoreDeMapasDeCotacoesDTO ListaArvore()
        {
            var datas = Db.GetTable<MapaDeCotacoesEntity>().OrderBy(mapa => mapa.DataDeCriacao).Select(mapa => mapa.DataDeCriacao);
            // Distinct does not keep order, so sorting again here is what lets the loop below
            // group dates by comparing each one only with the last node.
            var listaDatas = datas.Distinct().OrderBy(data => data).ToList();
            var arvore = new ArvoreDeMapasDeCotacoesDTO() { Anos = new List<ArvoreDeMapasDeCotacoesDTO.NodeAno>() };
            ArvoreDeMapasDeCotacoesDTO.NodeAno nodeAno = null;
            ArvoreDeMapasDeCotacoesDTO.NodeMes nodeMes = null;
            foreach (var data in listaDatas)
            {
                if (nodeAno == null || nodeAno.Ano != data.Year)
                {
                    nodeAno = new ArvoreDeMapasDeCotacoesDTO.NodeAno() { Ano = data.Year, Meses = new List<ArvoreDeMapasDeCotacoesDTO.NodeMes>() };
                    arvore.Anos.Add(nodeAno);
                    // Clearing the month node makes each year start its own months: if one year
                    // ends in month 12 and the next begins in month 12, keeping the old node would
                    // match and the new year would get no months.
                    nodeMes = null;

                }
                if (nodeMes == null || nodeMes.Mes != data.Month)
                {
                    nodeMes = new ArvoreDeMapasDeCotacoesDTO.NodeMes() { Mes = data.Month };
                    nodeAno.Meses.Add(nodeMes);
                }
            }
            return arvore;
        }

        /// <summary>
        /// Ties on creation date are broken by id so the order is stable.
        /// </summary>
        public MapasDeCotacoesDTO ListaMapasDoAno(int ano) =>
            new MapasDeCotacoesDTO
            {
                Mapas = QueryMapas.Where(mapa => mapa.DataDeCriacao.Year == ano).OrderBy(mapa => mapa.DataDeCriacao).ThenBy(mapa => mapa.Id).ToList()
            };
        /// <summary>
        /// Same ordering as the yearly list, filtered to one month of that year.
        /// </summary>
        public MapasDeCotacoesDTO ListaMapasDoMes(int ano, int mes) =>
            new MapasDeCotacoesDTO
            {
                Mapas = QueryMapas.Where(mapa => mapa.DataDeCriacao.Year == ano && mapa.DataDeCriacao.Month == mes).OrderBy(mapa => mapa.DataDeCriacao).ThenBy(mapa => mapa.Id).ToList()
            };
    }
}
