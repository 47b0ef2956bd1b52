/*
 * Collects two kinds of readings for one fixed asset: fuel fillings, joined to the fuel's stock
 * item, and hour-meter/odometer resets. Each is turned into a common reading record tagged with
 * its origin name. The two lists are merged in memory, sorted by reference date descending, and
 * returned with the asset's fleet code and description.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the hour-meter / odometer readings of a fixed asset, taken from its fuel fillings,
    /// newest first.
    /// </summary>
    public class HistoricoDeHorimetroOdometroReader : BasicReader
    {
        public HistoricoDeHorimetroOdometroDTO ConsultaHistorico(int idItemDeImobilizado)
        {
            // The inner join drops fillings whose stock item id matches no stock item. The
            // ordering here sets the order of same-date fillings that the final sort keeps.
            var leituras = from abastecimento in Db.GetTable<AbastecimentoDeCombustivelEntity>()
                           join combustivel in Db.GetTable<ItemDeEstoqueEntity>() on abastecimento.IdItemDeEstoque equals combustivel.Id
                           where abastecimento.IdItemDeImobilizado == idItemDeImobilizado
                           orderby abastecimento.DataReferencia descending, abastecimento.Id descending
                           select new
                           {
                               abastecimento.DataReferencia,
                               abastecimento.Id,
                               NomeDoCombustivel = combustivel.Nome,
                               abastecimento.HorimetroOdometro
                           };
            // Item is null when no asset has this id, yet the readings are still queried. The
            // final OrderByDescending is stable, so readings on the same date keep their merged
            // order: fillings by id descending, then resets, each with Valor 0.
            return new HistoricoDeHorimetroOdometroDTO
            {
                Item = Db.GetTable<ItemDeImobilizadoEntity>().Where(i => i.Id == idItemDeImobilizado)
                    .Select(i => new HistoricoDeHorimetroOdometroDTO.ItemDeImobilizado { Id = i.Id, CodigoDeFrota = i.CodigoDeFrota, Descricao = i.Descricao }).FirstOrDefault(),
                Leituras = leituras.ToList().Select(l => new HistoricoDeHorimetroOdometroDTO.Leitura
                {
                    IdItemDeImobilizado = idItemDeImobilizado,
                    DataDeReferencia = l.DataReferencia,
                    Origem = "AbastecimentoDeCombustivel",
                    IdOrigem = l.Id,
                    Detalhes = l.NomeDoCombustivel,
                    Valor = l.HorimetroOdometro
                }).Concat(Db.GetTable<ZeramentoDeHorimetroOdometroEntity>().Where(z => z.IdItemDeImobilizado == idItemDeImobilizado).ToList().Select(z => new HistoricoDeHorimetroOdometroDTO.Leitura
                {
                    IdItemDeImobilizado = idItemDeImobilizado,
                    DataDeReferencia = z.DataDeReferencia,
                    Origem = "ZeramentoDeHorimetroOdometro",
                    IdOrigem = z.Id,
                    Detalhes = "Zeramento",
                    Valor = 0
                })).OrderByDescending(l => l.DataDeReferencia).ToList()
            };
        }
    }
}
