/*
 * Defines two deferred queries that project the supplier and quote views of a quotation map into
 * DTOs. Each property builds a new IQueryable on every access, and nothing runs until a caller
 * enumerates it. Callers can therefore add filters, such as by IdMapa, that are translated into
 * the same database query.
 */
using System.Linq;
using DataAccess.DBView;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class MapaDeCotacoesReader
    {
        /// <summary>
        /// This query has no ordering, so a caller that needs suppliers in sequence must add one.
        /// </summary>
        private IQueryable<MapaDeCotacoesDTO.FornecedorDTO> QueryFornecedores => from fornecedor in Db.GetTable<FornecedorDeMapaDeCotacoesDBView>()
                                                                                  select new MapaDeCotacoesDTO.FornecedorDTO()
                                                                                  {
                                                                                      IdFornecedor = fornecedor.IdFornecedor,
                                                                                      IdMapa = fornecedor.IdMapa,
                                                                                      NomeDoContato = fornecedor.NomeDoContato,
                                                                                      Sequencia = fornecedor.Sequencia
                                                                                  };

        /// <summary>
        /// Quotes are ordered by Id. A Where added later by a caller keeps that order.
        /// </summary>
        private IQueryable<MapaDeCotacoesDTO.CotacaoDTO> QueryCotacoes => from cotacao in Db.GetTable<CotacaoDBView>()
                                                                          orderby cotacao.Id
                                                                          select new MapaDeCotacoesDTO.CotacaoDTO()
                                                                          {
                                                                              Discriminacao = cotacao.Discriminacao,
                                                                              Id = cotacao.Id,
                                                                              IdMapa = cotacao.IdMapa,
                                                                              IdItemDeEstoque = cotacao.IdItemDeEstoque,
                                                                              IdItemDeRequisicao = cotacao.IdItemDeRequisicao,
                                                                              IdUnidadeDeMedida = cotacao.IdUnidadeDeMedida,
                                                                              Quantidade = cotacao.Quantidade
                                                                          };
    }
}
