/*
 * Loads the feed batches of one production date, ordered by batch number, and returns them in one
 * DTO together with lookup tables of the stock items, feed categories and farms they refer to.
 * Lista runs the batch query, then carregaDestinos attaches each batch's destinations, then
 * normaliza fills the lookup dictionaries. That order matters, because the farm table is built
 * from the destinations already attached. All three steps read and write the one
 * BateladasDeRacaoDTO held in a field.
 */
namespace DataAccess.Reader
{
    using DataTransfer.DTO;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class BateladasDeRacaoReader : BasicReader
    {
        readonly Domain.interfaces.IRepositorio repositorio = new Context.Repositorio();

        /// <summary>
        /// Each call to Lista refills and returns this same instance, so a second call on one
        /// reader overwrites the result handed out by the first.
        /// </summary>
        readonly BateladasDeRacaoDTO bateladas = new BateladasDeRacaoDTO();

        public BateladasDeRacaoDTO Lista(DateTime dataDeProducao)
        {
            var queryBateladas = QueryItens.Where(item => item.DataDeProducao != null && item.DataDeProducao.Value == dataDeProducao).OrderBy(item => item.NumeroDaBatelada);
            var queryDestinos = QueryDestinos.Where(destino => destino.DataDeProducao != null && destino.DataDeProducao.Value == dataDeProducao);

            bateladas.Bateladas = queryBateladas.ToList();

            carregaDestinos(queryDestinos);

            normaliza();

            return bateladas;
        }

        void carregaDestinos(IQueryable<BateladasDeRacaoDTO.DestinoDTO> queryDestinos)
        {
            // Grouping by IdBatelada lets each batch take its destinations in one pass; a batch
            // with no destinations gets an empty list rather than null, because an ILookup returns
            // an empty sequence for a missing key.
            var destinos = queryDestinos.ToLookup(d => d.IdBatelada);

            foreach (var b in bateladas.Bateladas)
            {
                b.Destinos = destinos[b.IdBatelada].ToList();
            }
        }

        /// <summary>
        /// Each stock item, category and farm is fetched once however many batches share it; for
        /// example, batches using items 5, 5 and 7 give two dictionary entries and two repository
        /// queries.
        /// </summary>
        void normaliza()
        {
            bateladas.ItensDeEstoque = new Dictionary<int, BateladasDeRacaoDTO.ItemDeEstoqueDTO>();
            foreach (var b in bateladas.Bateladas)
            {
                if (bateladas.ItensDeEstoque.ContainsKey(b.IdItemDeEstoque))
                    continue;

                // When the repository finds nothing, the entry is still added with a null name and
                // category, so every batch's item id has a key.
                var item = repositorio.ItensDeEstoque.Consulta(b.IdItemDeEstoque);
                var dto = new BateladasDeRacaoDTO.ItemDeEstoqueDTO
                {
                    Id = b.IdItemDeEstoque,
                    IdCategoriaDeRacao = item?.IdCategoriaDeRacao,
                    Nome = item?.Nome,
                };
                bateladas.ItensDeEstoque.Add(b.IdItemDeEstoque, dto);
            }

            bateladas.CategoriasDeRacoes = new Dictionary<int, BateladasDeRacaoDTO.CategoriaDeRacaoDTO>();
            repositorio.CategoriasDeRacoes.CriaPool();

            // Categories are taken from the deduplicated items, not from the batches; items
            // without a category add nothing here.
            foreach (var i in bateladas.ItensDeEstoque.Values)
            {
                if (i.IdCategoriaDeRacao == null)
                    continue;

                if (bateladas.CategoriasDeRacoes.ContainsKey(i.IdCategoriaDeRacao.Value))
                    continue;

                var cat = repositorio.CategoriasDeRacoes.ConsultaCategoria(i.IdCategoriaDeRacao.Value);

                var dto = new BateladasDeRacaoDTO.CategoriaDeRacaoDTO
                {
                    Id = i.IdCategoriaDeRacao.Value,
                    IsAtiva = cat?.IsAtiva ?? false,
                    IsMedicada = cat?.IsMedicada ?? false,
                    Nome = cat?.Nome,
                };

                bateladas.CategoriasDeRacoes.Add(i.IdCategoriaDeRacao.Value, dto);
            }

            bateladas.Granjas = new Dictionary<int, BateladasDeRacaoDTO.GranjaDTO>();
            repositorio.Granjas.CriaPool();

            // Farms come only from the destinations attached earlier, so batches without
            // destinations add no farm.
            foreach (var b in bateladas.Bateladas)
                foreach (var d in b.Destinos)
                {
                    if (bateladas.Granjas.ContainsKey(d.IdGranja))
                        continue;

                    var granja = repositorio.Granjas.ConsultaGranja(d.IdGranja);

                    var dto = new BateladasDeRacaoDTO.GranjaDTO
                    {
                        Id = d.IdGranja,
                        Nome = granja?.Nome,
                    };

                    bateladas.Granjas.Add(d.IdGranja, dto);
                }
        }

    }
}
