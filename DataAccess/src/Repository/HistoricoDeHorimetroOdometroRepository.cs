/*
 * Builds meter histories for fixed assets by merging two sources. One source is the readings from
 * fuel fillings, joined to the stock item to get the fuel name. The other is recorded zeroings,
 * which appear as readings of value 0. ListaHistoricos does this for many assets in three queries
 * and groups the rows in memory by asset, and ConsultaHistorico is the single-asset case.
 * SalvaZeramentoDeHorimetroOdometro is the only write, and it submits at once instead of leaving
 * that to the caller.
 */
using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Hour-meter / odometer histories of fixed assets: the readings taken from their fuel
    /// fillings, newest first.
    /// </summary>
    public class HistoricoDeHorimetroOdometroRepository : RepositoryBase, IHistoricoDeHorimetroOdometroRepository
    {
        /// <summary>
        /// Null when there is no such asset.
        /// </summary>
        public HistoricoDeHorimetroOdometroBO ConsultaHistorico(int idItemDeImobilizado)
        {
            // A missing asset yields an empty list, so FirstOrDefault returns null.
            return ListaHistoricos(new List<int> { idItemDeImobilizado }).FirstOrDefault();
        }

        /// <summary>
        /// One history for each of the assets that exist among the ids.
        /// </summary>
        public List<HistoricoDeHorimetroOdometroBO> ListaHistoricos(IEnumerable<int> ids)
        {
            // Distinct and ToList give a fixed list with each id once, which the three queries
            // below use in their Contains filters.
            var idsItens = ids.Distinct().ToList();
            // Only ids that match an asset produce a history. Unknown ids are dropped silently,
            // and the result follows the query's row order, not the order of the ids.
            var itens = Db.GetTable<ItemDeImobilizadoEntity>().Where(i => idsItens.Contains(i.Id)).Select(i => new HistoricoDeHorimetroOdometroBO.ItemDeImobilizado
            {
                Id = i.Id,
                CodigoDeFrota = i.CodigoDeFrota,
                Descricao = i.Descricao
            }).ToList();

            // An inner join, so a filling whose stock item is not found is left out, as is any
            // filling with no asset.
            var leituras = (from abastecimento in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                            join combustivel in Db.GetTable<ItemDeEstoqueEntity>() on abastecimento.IdItemDeEstoque equals combustivel.Id
                            where abastecimento.IdItemDeImobilizado != null && idsItens.Contains(abastecimento.IdItemDeImobilizado.Value)
                            orderby abastecimento.DataReferencia descending, abastecimento.Id descending
                            select new
                            {
                                IdItemDeImobilizado = abastecimento.IdItemDeImobilizado.Value,
                                abastecimento.DataReferencia,
                                abastecimento.Id,
                                NomeDoCombustivel = combustivel.Nome,
                                abastecimento.HorimetroOdometro
                            }).ToList().ToLookup(l => l.IdItemDeImobilizado);

            // As with the readings, the lookup returns an empty sequence, not an error, for an
            // asset with no zeroings.
            var zeramentos = Db.GetTable<ZeramentoDeHorimetroOdometroEntity>().Where(z => idsItens.Contains(z.IdItemDeImobilizado)).ToList().ToLookup(z => z.IdItemDeImobilizado);

            // Each asset's fillings arrive sorted by date and Id, newest first. The zeroings are
            // appended after them, and the combined list is re-sorted by date alone.
            // OrderByDescending is stable, so on equal dates the earlier order holds. For example,
            // a filling and a zeroing on the same day list the filling first, and two fillings on
            // one day keep descending Id.
            return itens.Select(item => new HistoricoDeHorimetroOdometroBO
            {
                Item = item,
                Leituras = leituras[item.Id].Select(l => new HistoricoDeHorimetroOdometroBO.Leitura
                {
                    IdItemDeImobilizado = l.IdItemDeImobilizado,
                    DataDeReferencia = l.DataReferencia,
                    Origem = "AbastecimentoDeCombustivel",
                    IdOrigem = l.Id,
                    Detalhes = l.NomeDoCombustivel,
                    Valor = l.HorimetroOdometro
                }).Concat(zeramentos[item.Id].Select(z => new HistoricoDeHorimetroOdometroBO.Leitura
                {
                    IdItemDeImobilizado = z.IdItemDeImobilizado,
                    DataDeReferencia = z.DataDeReferencia,
                    Origem = "ZeramentoDeHorimetroOdometro",
                    IdOrigem = z.Id,
                    Detalhes = "Zeramento",
                    Valor = 0
                })).OrderByDescending(l => l.DataDeReferencia).ToList()
            }).ToList();
        }

        /// <summary>
        /// Queues the zeroing of the asset's meter on the date; the readings after it count from
        /// zero.
        /// </summary>
        public void SalvaZeramentoDeHorimetroOdometro(int idItemDeImobilizado, DateTime dataDeReferencia)
        {
            Db.GetTable<ZeramentoDeHorimetroOdometroEntity>().InsertOnSubmit(new ZeramentoDeHorimetroOdometroEntity { IdItemDeImobilizado = idItemDeImobilizado, DataDeReferencia = dataDeReferencia });
            // Submits immediately, which also writes any other change already queued on Db.
            Db.SubmitChanges();
        }
    }
}
