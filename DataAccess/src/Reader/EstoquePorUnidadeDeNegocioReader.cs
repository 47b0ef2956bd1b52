/*
 * Builds a period's stock report by summing every stock movement up to the period's end in one
 * grouped database query, with one row per business unit, group, place, item and lot number. Rows
 * with nothing to show are dropped in memory. The remaining rows are nested into unit, group,
 * place and item lists, each sorted by name. Finally, id dictionaries are added for units, groups
 * and places so callers can reach a level by id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The stock of a period per business unit, stock group, storage place and item (and lot):
    /// the balance before the period, the entries and exits within it and the balance at its end,
    /// in quantity and value. Places without a business unit are left out.
    /// </summary>
    public class EstoquePorUnidadeDeNegocioReader : BasicReader
    {
        public EstoquePorUnidadeDeNegocioDTO Consulta(FiltroEstoquePorUnidadeDeNegocioDTO filtro)
        {
            // Both bounds lose their time part, and the period is the half-open range [inicio,
            // limite). For DataInicial on the 1st and DataFinal on the 31st, limite is 00:00 of
            // the day after the 31st, so a movement on the 31st at 23:59 is included.
            var inicio = filtro.DataInicial.Date;
            // All movements before limite are read, not only those in the period, because the
            // opening balance is summed from the earlier ones.
            var limite = filtro.DataFinal.Date.AddDays(1);

            // Inner joins to place, unit, item and group drop any movement whose place has no
            // business unit, or whose item has no group. The left join to the lot keeps movements
            // without a lot, with NumeroDoLote null.
            var linhas = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          join local in Db.GetTable<LocalDeArmazenagemEntity>() on movimento.IdLocal equals local.Id
                          join unidade in Db.GetTable<UnidadeDeNegocioEntity>() on local.IdUnidadeDeNegocio equals unidade.Id
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                          join grupo in Db.GetTable<GrupoDeEstoqueEntity>() on item.IdGrupo equals grupo.Id
                          join lote in Db.GetTable<LoteDeEstoqueEntity>() on movimento.IdLote equals lote.Id into lotes
                          from lote in lotes.DefaultIfEmpty()
                          where movimento.DataReferencia < limite
                          group movimento by new
                          {
                              // Lots are told apart by number only, so two lots of the same item
                              // and place with one number share a row.
                              IdUnidade = unidade.Id,
                              NomeDaUnidade = unidade.Nome,
                              IdGrupo = grupo.Id,
                              NomeDoGrupo = grupo.Nome,
                              IdLocal = local.Id,
                              NomeDoLocal = local.Nome,
                              IdItem = item.Id,
                              NomeDoItem = item.Nome,
                              NumeroDoLote = lote.Numero
                          } into g
                          select new
                          {
                              // Before inicio, an ENTRADA adds and any other nature subtracts. For
                              // example, 100 in and 30 out give QuantidadeInicial 70. From inicio
                              // on, ENTRADA counts as entries and every other nature as exits.
                              // After ToList, rows whose six sums are all zero are filtered out in
                              // memory.
                              g.Key,
                              QuantidadeInicial = g.Sum(m => m.DataReferencia < inicio ? (m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade) : 0),
                              ValorInicial = g.Sum(m => m.DataReferencia < inicio ? (m.Natureza == "ENTRADA" ? m.Valor : -m.Valor) : 0),
                              QuantidadeEntradas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza == "ENTRADA" ? m.Quantidade : 0),
                              ValorEntradas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza == "ENTRADA" ? m.Valor : 0),
                              QuantidadeSaidas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza != "ENTRADA" ? m.Quantidade : 0),
                              ValorSaidas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza != "ENTRADA" ? m.Valor : 0)
                          }).ToList()
                          .Where(l => l.QuantidadeInicial != 0 || l.ValorInicial != 0 || l.QuantidadeEntradas != 0 || l.QuantidadeSaidas != 0 || l.ValorEntradas != 0 || l.ValorSaidas != 0)
                          .ToList();

            // Final balance = initial + entries − exits, for quantity and value alike; 70 + 50 −
            // 20 gives QuantidadeFinal 100. Units, groups and places are sorted by name, and items
            // by name then lot number.
            var estoque = new EstoquePorUnidadeDeNegocioDTO
            {
                Unidades = linhas.GroupBy(l => new { l.Key.IdUnidade, l.Key.NomeDaUnidade }).OrderBy(u => u.Key.NomeDaUnidade).Select(unidade => new EstoquePorUnidadeDeNegocioDTO.Unidade
                {
                    Id = unidade.Key.IdUnidade,
                    Nome = unidade.Key.NomeDaUnidade,
                    Grupos = unidade.GroupBy(l => new { l.Key.IdGrupo, l.Key.NomeDoGrupo }).OrderBy(g => g.Key.NomeDoGrupo).Select(grupo => new EstoquePorUnidadeDeNegocioDTO.Grupo
                    {
                        Id = grupo.Key.IdGrupo,
                        Nome = grupo.Key.NomeDoGrupo,
                        Locais = grupo.GroupBy(l => new { l.Key.IdLocal, l.Key.NomeDoLocal }).OrderBy(l => l.Key.NomeDoLocal).Select(local => new EstoquePorUnidadeDeNegocioDTO.Local
                        {
                            Id = local.Key.IdLocal,
                            Nome = local.Key.NomeDoLocal,
                            Itens = local.OrderBy(l => l.Key.NomeDoItem).ThenBy(l => l.Key.NumeroDoLote).Select(l => new EstoquePorUnidadeDeNegocioDTO.Item
                            {
                                Id = l.Key.IdItem,
                                Nome = l.Key.NomeDoItem,
                                IdLocal = l.Key.IdLocal,
                                NumeroDoLote = l.Key.NumeroDoLote,
                                QuantidadeInicial = l.QuantidadeInicial,
                                QuantidadeEntradas = l.QuantidadeEntradas,
                                QuantidadeSaidas = l.QuantidadeSaidas,
                                QuantidadeFinal = l.QuantidadeInicial + l.QuantidadeEntradas - l.QuantidadeSaidas,
                                ValorInicial = l.ValorInicial,
                                ValorEntradas = l.ValorEntradas,
                                ValorSaidas = l.ValorSaidas,
                                ValorFinal = l.ValorInicial + l.ValorEntradas - l.ValorSaidas
                            }).ToList()
                        }).ToList()
                    }).ToList()
                }).ToList()
            };
            // Keys come from the groupings on id and name, so each id appears once per level.
            // Items get no dictionary.
            estoque.UnidadesDic = estoque.Unidades.ToDictionary(u => u.Id);
            foreach (var unidade in estoque.Unidades)
            {
                unidade.GruposDic = unidade.Grupos.ToDictionary(g => g.Id);
                foreach (var grupo in unidade.Grupos)
                    grupo.LocaisDic = grupo.Locais.ToDictionary(l => l.Id);
            }
            return estoque;
        }
    }
}
