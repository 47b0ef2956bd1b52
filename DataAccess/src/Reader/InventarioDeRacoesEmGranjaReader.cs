/*
 * Reads the monthly feed inventories of farms and builds their item lines from stock movements.
 * ListaInventariosVazios and ConsultaInventario both fill the header first and then call itens.
 * itens needs Ano, Mes, IdLocalDeArmazenagem and Id already set, and it writes the two corn
 * estimates back onto the header. The consumption per feed reaches itens as a dictionary: empty
 * for a new inventory, read from the saved items for an existing one. Movements are summed in the
 * database per feed, then filtered, matched with formulas and computed in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the feed inventories taken on the farms: those of one month, new ones for chosen farms,
    /// one inventory with its items, and the months that have inventories.
    /// </summary>
    public class InventarioDeRacoesEmGranjaReader : BasicReader
    {
        /// <summary>
        /// Left joins keep inventories whose farm or storage place row is missing, with null names.
        /// </summary>
        public List<InventarioDeRacoesEmGranjaDTO> ListaInventarios(int ano, int mes)
        {
            return (from inventario in Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                    join granja in Db.GetTable<Granja>() on inventario.IdGranja equals granja.Id into granjas
                    from granja in granjas.DefaultIfEmpty()
                    join local in Db.GetTable<LocalDeArmazenagemEntity>() on inventario.IdLocalDeArmazenagem equals local.Id into locais
                    from local in locais.DefaultIfEmpty()
                    where inventario.Ano == ano && inventario.Mes == mes
                    orderby granja.Nome
                    select new InventarioDeRacoesEmGranjaDTO
                    {
                        Id = inventario.Id,
                        TimeStamp = inventario.TimeStamp,
                        IdGranja = inventario.IdGranja,
                        IdLocalDeArmazenagem = inventario.IdLocalDeArmazenagem,
                        IdAnoAgricola = inventario.IdAnoAgricola,
                        Ano = inventario.Ano,
                        Mes = inventario.Mes,
                        NomeDaGranja = granja.Nome,
                        NomeDoLocalDeArmazenagem = local.Nome
                    }).ToList();
        }

        /// <summary>
        /// New (unsaved) inventories of the month for the given farms, one per farm with a storage
        /// place, each listing the feeds with stock there in the month and nothing consumed yet.
        /// </summary>
        public List<InventarioDeRacoesEmGranjaDTO> ListaInventariosVazios(List<int> idsGranjas, int ano, int mes)
        {
            // First day of the month; a month outside 1 to 12 makes the DateTime constructor
            // throw.
            var inicio = new DateTime(ano, mes, 1);
            // The agricultural year that contains the month's first day; when none does, the Id
            // falls back to 0.
            var idAnoAgricola = Db.GetTable<AnoAgricolaEntity>().Where(a => a.DataInicial <= inicio && a.DataFinal >= inicio).Select(a => (int?)a.Id).FirstOrDefault() ?? 0;

            // Inner join: a farm with no storage place, or an unknown one, gets no inventory, and
            // Ids that match no farm are skipped.
            var granjas = (from granja in Db.GetTable<Granja>()
                           join local in Db.GetTable<LocalDeArmazenagemEntity>() on granja.IdLocalDeArmazenagem equals local.Id
                           where idsGranjas.Contains(granja.Id)
                           orderby granja.Nome
                           select new { granja.Id, granja.Nome, IdLocal = local.Id, NomeDoLocal = local.Nome }).ToList();

            return granjas.Select(granja =>
            {
                var inventario = new InventarioDeRacoesEmGranjaDTO
                {
                    IdGranja = granja.Id,
                    NomeDaGranja = granja.Nome,
                    IdLocalDeArmazenagem = granja.IdLocal,
                    NomeDoLocalDeArmazenagem = granja.NomeDoLocal,
                    IdAnoAgricola = idAnoAgricola,
                    Ano = ano,
                    Mes = mes
                };
                // Id is 0 on a new inventory, so itens leaves out only consumption movements whose
                // origin Id is 0. The empty dictionary gives each feed a consumption of 0.
                inventario.Itens = itens(inventario, new Dictionary<int, decimal>());
                return inventario;
            }).ToList();
        }

        /// <summary>
        /// The inventory with the given Id and its items, or null.
        /// </summary>
        public InventarioDeRacoesEmGranjaDTO ConsultaInventario(int idInventario)
        {
            var inventario = (from i in Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                              join granja in Db.GetTable<Granja>() on i.IdGranja equals granja.Id into granjas
                              from granja in granjas.DefaultIfEmpty()
                              join local in Db.GetTable<LocalDeArmazenagemEntity>() on i.IdLocalDeArmazenagem equals local.Id into locais
                              from local in locais.DefaultIfEmpty()
                              where i.Id == idInventario
                              select new InventarioDeRacoesEmGranjaDTO
                              {
                                  Id = i.Id,
                                  TimeStamp = i.TimeStamp,
                                  IdGranja = i.IdGranja,
                                  IdLocalDeArmazenagem = i.IdLocalDeArmazenagem,
                                  IdAnoAgricola = i.IdAnoAgricola,
                                  Ano = i.Ano,
                                  Mes = i.Mes,
                                  NomeDaGranja = granja.Nome,
                                  NomeDoLocalDeArmazenagem = local.Nome
                              }).FirstOrDefault();
            // Returns null before building items, which need the month and the place.
            if (inventario == null)
                return null;

            // Items are grouped by stock item after loading, so several lines for the same feed
            // add up their consumption.
            var consumos = Db.GetTable<ItemDeInventarioDeRacoesEmGranjaEntity>().Where(i => i.IdInventario == idInventario)
                .Select(i => new { i.IdItemDeEstoque, i.Consumo }).ToList()
                .GroupBy(i => i.IdItemDeEstoque).ToDictionary(g => g.Key, g => g.Sum(i => i.Consumo));
            inventario.Itens = itens(inventario, consumos);
            return inventario;
        }

        /// <summary>
        /// The feeds of the inventory's place that had a balance or moved in its month: the
        /// balance before the month, the entries and the exits of the month other than this
        /// inventory's consumption, the consumption given and the balance left; with the dry and
        /// wet corn shares of the feed's formula in force in the month and the corn they estimate
        /// for the consumption. The inventory's estimates are the items' sums.
        /// </summary>
        private List<InventarioDeRacoesEmGranjaDTO.Item> itens(InventarioDeRacoesEmGranjaDTO inventario, Dictionary<int, decimal> consumos)
        {
            // inicio is the month's first day and limite the first day of the next month, so
            // "before limite" covers everything up to the month's end.
            var inicio = new DateTime(inventario.Ano, inventario.Mes, 1);
            var limite = inicio.AddMonths(1);
            var idLocal = inventario.IdLocalDeArmazenagem;
            var idInventario = inventario.Id;

            // Only items with a feed category count. This inventory's own consumption movements
            // are left out, so the Consumo subtracted below is not counted twice as an exit. The
            // sums run in the database per feed. The list is then kept in memory only for feeds
            // with an opening balance, movement in the month, or a consumption in this inventory.
            var saldos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on movimento.IdItem equals item.Id
                          where movimento.IdLocal == idLocal && movimento.DataReferencia < limite && item.IdCategoriaDeRacao != null
                                && !(movimento.Origem == "ConsumoDeRacao" && movimento.IdOrigem == idInventario)
                          group movimento by new { item.Id, item.Nome, item.IdUnidade, item.IdGrupo } into g
                          select new
                          {
                              // Movements before inicio make the opening balance, with entries
                              // added and other natures subtracted; for example, 100 in and 30 out
                              // give 70. Any nature other than ENTRADA counts as an exit.
                              g.Key,
                              SaldoAnterior = g.Sum(m => m.DataReferencia < inicio ? (m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade) : 0),
                              Entradas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza == "ENTRADA" ? m.Quantidade : 0),
                              OutrasSaidas = g.Sum(m => m.DataReferencia >= inicio && m.Natureza != "ENTRADA" ? m.Quantidade : 0)
                          }).ToList()
                         .Where(s => s.SaldoAnterior != 0 || s.Entradas != 0 || s.OutrasSaidas != 0 || consumos.ContainsKey(s.Key.Id))
                         .ToList();

            var idsRacoes = saldos.Select(s => s.Key.Id).ToList();
            // Formulas in force at some point in the month: activated before its end and not
            // inactivated before its start. Formulas never activated are ignored, and when several
            // qualify for one feed the highest Versao wins.
            var formulas = Db.GetTable<FormulaDeRacaoEntity>()
                .Where(f => idsRacoes.Contains(f.IdProduto) && f.DataDaAtivacao != null && f.DataDaAtivacao < limite && (f.DataDaInativacao == null || f.DataDaInativacao >= inicio))
                .Select(f => new { f.IdProduto, f.Versao, f.PercentagemMilhoSeco, f.PercentagemMilhoUmido }).ToList()
                .GroupBy(f => f.IdProduto).ToDictionary(g => g.Key, g => g.OrderByDescending(f => f.Versao).First());

            var itensDoInventario = saldos.OrderBy(s => s.Key.Nome).Select(s =>
            {
                consumos.TryGetValue(s.Key.Id, out var consumo);
                formulas.TryGetValue(s.Key.Id, out var formula);
                // A feed with no formula gets 0 percent for both corns, so its estimates are 0.
                var milhoSeco = formula?.PercentagemMilhoSeco ?? 0;
                var milhoUmido = formula?.PercentagemMilhoUmido ?? 0;
                // For example, an opening balance of 70, entries of 50, other exits of 20 and a
                // consumption of 40 leave a current balance of 60. At 60 percent dry corn, that
                // consumption estimates 24.00 of dry corn.
                return new InventarioDeRacoesEmGranjaDTO.Item
                {
                    IdItemDeEstoque = s.Key.Id,
                    NomeDoItemDeEstoque = s.Key.Nome,
                    IdUnidadeDeMedida = s.Key.IdUnidade,
                    IdGrupoDeEstoque = s.Key.IdGrupo,
                    SaldoAnterior = s.SaldoAnterior,
                    Entradas = s.Entradas,
                    OutrasSaidas = s.OutrasSaidas,
                    Consumo = consumo,
                    SaldoAtual = s.SaldoAnterior + s.Entradas - s.OutrasSaidas - consumo,
                    PercentagemMilhoSeco = milhoSeco,
                    PercentagemMilhoUmido = milhoUmido,
                    EstimativaDeConsumoMilhoSeco = Math.Round(consumo * milhoSeco / 100, 2),
                    EstimativaDeConsumoMilhoUmido = Math.Round(consumo * milhoUmido / 100, 2)
                };
            }).ToList();

            // The header's estimates are the sums of the already-rounded item estimates.
            inventario.EstimativaDeConsumoMilhoSeco = itensDoInventario.Sum(i => i.EstimativaDeConsumoMilhoSeco);
            inventario.EstimativaDeConsumoMilhoUmido = itensDoInventario.Sum(i => i.EstimativaDeConsumoMilhoUmido);
            return itensDoInventario;
        }

        public List<MesEAnoDTO> ListaMeses()
        {
            // The distinct year-month pairs are fetched first and then sorted in memory, newest
            // first.
            return Db.GetTable<InventarioDeRacoesEmGranjaEntity>()
                .Select(i => new { i.Ano, i.Mes })
                .Distinct()
                .ToList()
                .OrderByDescending(m => m.Ano)
                .ThenByDescending(m => m.Mes)
                .Select(m => new MesEAnoDTO { Ano = m.Ano, Mes = m.Mes })
                .ToList();
        }
    }
}
