/*
 * Builds production runs for display from any filtered query of runs. One query reads the runs
 * with names for their product, place and lot. When raw materials are wanted, a second query reads
 * those of all the runs at once, and they are split per run in memory. ConsultaFabricacao asks for
 * one run with raw materials, while FabricacoesReader passes a period filter without them.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one production run with its product and raw materials.
    /// </summary>
    public class FabricacaoReader : BasicReader
    {
        /// <summary>
        /// The runs with the given Ids, each with its product (item, place, lot) and, when asked,
        /// its raw materials.
        /// </summary>
        internal List<FabricacaoDTO> Lista(IQueryable<FabricacaoEntity> fabricacoes, bool comMateriasPrimas)
        {
            // Left joins keep a run whose item, place or lot row is missing, with that name empty.
            // The caller's filter is part of this query, so only matching runs are read, newest
            // first with Id breaking ties.
            var linhas = (from f in fabricacoes
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on f.IdProduto equals item.Id into itens
                          from item in itens.DefaultIfEmpty()
                          join local in Db.GetTable<LocalDeArmazenagemEntity>() on f.IdLocalDeArmazenagemDoProduto equals local.Id into locais
                          from local in locais.DefaultIfEmpty()
                          join lote in Db.GetTable<LoteDeEstoqueEntity>() on f.IdLoteDeProduto equals lote.Id into lotes
                          from lote in lotes.DefaultIfEmpty()
                          orderby f.Data descending, f.Id descending
                          select new { f, NomeDoItem = item.Nome, NomeDoLocal = local.Nome, NumeroDoLote = lote.Numero }).ToList();

            // The product is shaped like a raw material line so both carry GenericoVO pairs of Id
            // and name; Lote is null when the run has no lot Id.
            var fabricacoesDTO = linhas.Select(linha => new FabricacaoDTO
            {
                Id = linha.f.Id,
                TimeStamp = linha.f.TimeStamp,
                Data = linha.f.Data,
                NumeroProducao = linha.f.NumeroProducao,
                Produto = new FabricacaoDTO.MateriaPrima
                {
                    IdFabricacao = linha.f.Id,
                    ItemDeEstoque = new GenericoVO(linha.f.IdProduto, linha.NomeDoItem),
                    LocalDeArmazenagem = new GenericoVO(linha.f.IdLocalDeArmazenagemDoProduto, linha.NomeDoLocal),
                    Lote = linha.f.IdLoteDeProduto.HasValue ? new GenericoVO(linha.f.IdLoteDeProduto.Value, linha.NumeroDoLote) : null,
                    Quantidade = linha.f.QuantidadeDeProduto
                }
            }).ToList();

            // Returning early skips the second query when raw materials are not wanted or no run
            // was found, which also avoids an empty Contains list.
            if (!comMateriasPrimas || fabricacoesDTO.Count == 0)
                return fabricacoesDTO;

            var ids = fabricacoesDTO.Select(f => f.Id).ToList();
            // One query covers all listed runs: Contains on the Id list filters by run, and
            // ordering by Id keeps each run's lines in Id order.
            var materiasPrimas = (from m in Db.GetTable<MateriaPrimaDeFabricacaoEntity>()
                                  join item in Db.GetTable<ItemDeEstoqueEntity>() on m.IdItemDeEstoque equals item.Id into itens
                                  from item in itens.DefaultIfEmpty()
                                  join local in Db.GetTable<LocalDeArmazenagemEntity>() on m.IdLocalDeArmazenagem equals local.Id into locais
                                  from local in locais.DefaultIfEmpty()
                                  join lote in Db.GetTable<LoteDeEstoqueEntity>() on m.IdLote equals lote.Id into lotes
                                  from lote in lotes.DefaultIfEmpty()
                                  where ids.Contains(m.IdFabricacao)
                                  orderby m.Id
                                  select new { m, NomeDoItem = item.Nome, NomeDoLocal = local.Nome, NumeroDoLote = lote.Numero }).ToList();

            foreach (var fabricacao in fabricacoesDTO)
            {
                // Each run scans the whole loaded list, so a run with no raw materials ends with
                // an empty list, not null.
                fabricacao.MateriasPrimas = materiasPrimas.Where(linha => linha.m.IdFabricacao == fabricacao.Id)
                    .Select(linha => new FabricacaoDTO.MateriaPrima
                    {
                        Id = linha.m.Id,
                        IdFabricacao = linha.m.IdFabricacao,
                        ItemDeEstoque = new GenericoVO(linha.m.IdItemDeEstoque, linha.NomeDoItem),
                        LocalDeArmazenagem = new GenericoVO(linha.m.IdLocalDeArmazenagem, linha.NomeDoLocal),
                        Lote = linha.m.IdLote.HasValue ? new GenericoVO(linha.m.IdLote.Value, linha.NumeroDoLote) : null,
                        Quantidade = linha.m.Quantidade
                    }).ToList();
            }
            return fabricacoesDTO;
        }

        /// <summary>
        /// The run with the given Id, or null.
        /// </summary>
        public FabricacaoDTO ConsultaFabricacao(int idFabricacao)
        {
            // FirstOrDefault gives null when no run has this Id.
            return Lista(Db.GetTable<FabricacaoEntity>().Where(f => f.Id == idFabricacao), true).FirstOrDefault();
        }
    }
}
