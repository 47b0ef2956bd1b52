/*
 * Works out balances in the database by summing signed movements per place and item, then loads
 * item details and place order only for the pairs that remain. Every report is built in memory
 * from those lists. ENTRADA movements add and any other nature subtracts, for both quantity and
 * value. Types are filtered through the item join on the movement query, so a place with no
 * remaining item of the chosen types gets no report.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock at a date per storage place and item: one report per place, holding the items of
    /// the chosen types whose balance, summed from the movements up to the end of that day, is
    /// not zero.
    /// </summary>
    public class RelatorioDeEstoquePorItemELocalReader : BasicReader
    {
        /// <summary>
        /// No place or type chosen means all of them. Places and items in name order.
        /// </summary>
        public List<RelatorioDeEstoqueDTO> Consulta(FiltroDoRelatorioDeEstoquePorItemELocalDTO filtro)
        {
            // The limit is exclusive and set at the start of the next day, so movements of the
            // whole reference day count.
            var limite = filtro.DataReferencia.Date.AddDays(1);
            // A null list becomes empty, and an empty list turns its filter off through the flags
            // below.
            var idsLocais = filtro.IdsLocaisDeArmazenagem ?? new List<int>();
            var idsTipos = filtro.IdsTipos ?? new List<int>();
            var todosOsLocais = idsLocais.Count == 0;
            var todosOsTipos = idsTipos.Count == 0;

            // Zero pairs are dropped after loading. A pair with zero quantity but a nonzero value
            // stays, and its average cost is then 0.
            var saldos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                          where movimento.DataReferencia < limite
                                && (todosOsLocais || idsLocais.Contains(movimento.IdLocal))
                                && (todosOsTipos || idsTipos.Contains(item.IdTipo))
                          group movimento by new { movimento.IdLocal, movimento.IdItem } into g
                          select new
                          {
                              // Example: ENTRADA of 10 units worth 100 and another nature of 4
                              // units worth 40 give quantity 6 and value 60.
                              g.Key.IdLocal,
                              g.Key.IdItem,
                              Quantidade = g.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade),
                              Valor = g.Sum(m => m.Natureza == "ENTRADA" ? m.Valor : -m.Valor)
                          }).ToList().Where(s => s.Quantidade != 0 || s.Valor != 0).ToList();

            // Items are loaded only for the balances kept. Group and unit are left joins, so an
            // item without them still appears, with those names empty.
            var idsItens = saldos.Select(s => s.IdItem).Distinct().ToList();
            var itens = (from item in Db.GetTable<ItemDeEstoqueEntity>()
                         join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id into grupos
                         from grupo in grupos.DefaultIfEmpty()
                         join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                         from unidade in unidades.DefaultIfEmpty()
                         where idsItens.Contains(item.Id)
                         select new { item.Id, item.Nome, item.IdTipo, item.IdGrupo, item.EstoqueMinimo, NomeDoGrupo = grupo.Nome, unidade.Abreviatura }).ToList().ToDictionary(i => i.Id);

            // A place id missing from the places table is not in locais, so its balances are not
            // reported. The remaining places come in name order.
            var idsDosLocais = saldos.Select(s => s.IdLocal).Distinct().ToList();
            var locais = Db.GetTable<LocalDeArmazenagemEntity>().Where(l => idsDosLocais.Contains(l.Id)).OrderBy(l => l.Nome).Select(l => l.Id).ToList();

            // Every balance came through the item join, so itens holds its item. Average cost is
            // Valor/Quantidade rounded to 4 places, for example 60/6 = 10, and 0 when the quantity
            // is zero.
            return locais.Select(idLocal => new RelatorioDeEstoqueDTO
            {
                IdLocalDeArmazenagem = idLocal,
                Detalhes = saldos.Where(s => s.IdLocal == idLocal)
                    .Select(s => new { Saldo = s, Item = itens[s.IdItem] })
                    .OrderBy(s => s.Item.Nome)
                    .Select(s => new RelatorioDeEstoqueDTO.Detalhe
                    {
                        IdItemDeEstoque = s.Item.Id,
                        NomeDoItemDeEstoque = s.Item.Nome,
                        IdGrupoDeEstoque = s.Item.IdGrupo,
                        NomeDoGrupoDeEstoque = s.Item.NomeDoGrupo,
                        Unidade = s.Item.Abreviatura,
                        IdTipo = s.Item.IdTipo,
                        EstoqueMinimo = s.Item.EstoqueMinimo,
                        Quantidade = s.Saldo.Quantidade,
                        Valor = s.Saldo.Valor,
                        CustoMedio = s.Saldo.Quantidade == 0 ? 0 : Math.Round(s.Saldo.Valor / s.Saldo.Quantidade, 4)
                    }).ToList()
            }).ToList();
        }
    }
}
