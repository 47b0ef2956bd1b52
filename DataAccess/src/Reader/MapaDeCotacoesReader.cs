/*
 * Builds a quotation map for display as a grid. One query loads the map header with its optional
 * purchase requisition, then its suppliers in sequence order and its quotation lines, then every
 * price for those lines in one batch. The prices are indexed by line and supplier, and each line
 * is given exactly one price per supplier, in supplier order, with blank prices filling the gaps.
 */
using DataAccess.Entity;
using DataAccess.Repository;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace DataAccess.Reader
{
    public partial class MapaDeCotacoesReader : BasicReader
    {
        /// <summary>
        /// Left join: a map whose requisition id matches no requisition row still comes back, with
        /// Requisicao set to null instead of being dropped.
        /// </summary>
        private IQueryable<MapaDeCotacoesDTO> QueryMapas => from mapa in Db.GetTable<MapaDeCotacoesEntity>()
                                                  join requisicao
                                                  in Db.GetTable<RequisicaoDeCompraEntity>() on mapa.IdRequisicao equals requisicao.Id into requisicoes
                                                  from requisicao in requisicoes.DefaultIfEmpty()
                                                  select new MapaDeCotacoesDTO()
                                                  {
                                                      DataDeCriacao = mapa.DataDeCriacao,
                                                      Id = mapa.Id,
                                                      Requisicao = requisicao == null? null: new MapaDeCotacoesDTO.RequisicaoDTO()
                                                      {
                                                          Data = requisicao.Data,
                                                          IdEmpresa = requisicao.IdEmpresa,
                                                          Id = requisicao.Id,
                                                          NomeDoSolicitante = requisicao.NomeDoSolicitante,
                                                      },
                                                      TimeStamp = mapa.TimeStamp,
                                                      Titulo = mapa.Titulo
                                                  };
        /// <summary>
        /// Plain projection of every stored price; callers narrow it, as ConsultaMapa does by
        /// quotation id.
        /// </summary>
        public IQueryable<MapaDeCotacoesDTO.PrecoDTO> QueryPrecos => from preco in Db.GetTable<PrecoDeCotacaoEntity>()
                                                                     select new MapaDeCotacoesDTO.PrecoDTO()
                                                                     {
                                                                         Desconto = preco.Desconto,
                                                                         Frete = preco.Frete,
                                                                         Icms = preco.Icms,
                                                                         IdCotacao = preco.IdCotacao,
                                                                         IdFornecedor = preco.IdFornecedor,
                                                                         Ipi = preco.Ipi,
                                                                         OutrasDespesas = preco.OutrasDespesas,
                                                                         Preco = preco.Preco,
                                                                         Quantidade = preco.Quantidade,
                                                                         Seguro = preco.Seguro,
                                                                         ValorUnitario = preco.ValorUnitario
                                                                     };
        public MapaDeCotacoesDTO ConsultaMapa(int idMapa)
        {
            var mapa = QueryMapas.FirstOrDefault(r => r.Id == idMapa);
            if (mapa == null) return null;
            mapa.Fornecedores = QueryFornecedores.Where(f => f.IdMapa == mapa.Id).OrderBy(f => f.Sequencia).ToList();
            mapa.Cotacoes = QueryCotacoes.Where(c => c.IdMapa == mapa.Id).ToList();
            // Deferred selection of the loaded line ids; LINQ to SQL turns the Contains below into
            // an IN list, so all prices for the map arrive in one round trip rather than one per
            // line.
            var idsCotacoes = mapa.Cotacoes.Select(c => c.Id);
            var precos = QueryPrecos.Where(p => idsCotacoes.Contains(p.IdCotacao)).ToList();
            // Anonymous-type keys compare by value, so lookup works on the pair of quotation line
            // and supplier; two stored prices with the same pair would make ToDictionary throw.
            var cachePrecos = precos.ToDictionary(p => new { p.IdCotacao, p.IdFornecedor });

            foreach (var cotacao in mapa.Cotacoes)
            {
                cotacao.Precos = new List<MapaDeCotacoesDTO.PrecoDTO>();
                foreach (var fornecedor in mapa.Fornecedores)
                {
                    // Same property names, types and order as the dictionary key, so both are the
                    // same anonymous type and compare equal.
                    var key = new { IdCotacao = cotacao.Id, fornecedor.IdFornecedor };
                    // A supplier with no stored price for this line gets an empty price carrying
                    // only the two ids, so the grid has no holes.
                    var preco = cachePrecos.ContainsKey(key) ?cachePrecos[key]
                        : new MapaDeCotacoesDTO.PrecoDTO()
                        {
                            IdCotacao = cotacao.Id,
                            IdFornecedor = fornecedor.IdFornecedor
                        };
                    cotacao.Precos.Add(preco);
                }
            }
            return mapa;
        }
    }
}
