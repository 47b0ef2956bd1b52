/*
 * Builds the feed production report of a period in two stages: one database query fetches each
 * produced batch together with every farm it was destined to, and the rest runs in memory. Each
 * batch's produced quantity is split among its destination rows. The shares are then summed per
 * production day, feed and farm, and sorted by date, feed name and farm name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The feed produced in a period per production day, feed and farm: each batch's produced
    /// quantity is shared among the farms it was destined to in proportion to their quantities.
    /// </summary>
    public class RelatorioDeProducaoDeRacoesReader : BasicReader
    {
        public RelatorioDeProducaoDeRacoesDTO ListaProducao(BasicPeriodoDTO periodo)
        {
            // When ConsiderarDataInicial is false the start date is not applied, so every batch up
            // to the end of the final date is reported. The end is always midnight after
            // DataFinal.
            var considerarInicio = periodo.ConsiderarDataInicial;
            var inicio = periodo.DataInicial.Date;
            var limite = periodo.DataFinal.Date.AddDays(1);

            // The inner joins keep only batches that reach a farm through plan item, feed,
            // destination, order item and order. Unproduced batches and batches without a
            // production date are left out. A batch with several destinations gives several rows,
            // each repeating the batch's QuantidadeProduzida.
            var destinos = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                            join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                            join racao in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals racao.Id
                            join destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>() on batelada.Id equals destino.IdBatelada
                            join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                            join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                            join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                            where batelada.QuantidadeProduzida != 0 && batelada.DataDeProducao != null
                                  && (!considerarInicio || batelada.DataDeProducao >= inicio) && batelada.DataDeProducao < limite
                            select new
                            {
                                IdBatelada = batelada.Id,
                                DataDeProducao = batelada.DataDeProducao.Value,
                                batelada.QuantidadeProduzida,
                                IdRacao = racao.Id,
                                NomeDaRacao = racao.Nome,
                                IdGranja = granja.Id,
                                NomeDaGranja = granja.Nome,
                                destino.Quantidade
                            }).ToList();

            var partes = destinos.GroupBy(d => d.IdBatelada).SelectMany(batelada =>
            {
                // Each destination's share is the batch quantity times its destination quantity,
                // divided by the sum of the batch's destination quantities: 900 produced over
                // destinations of 200 and 400 gives 300 and 600. When those quantities sum to zero
                // the batch is split evenly, so three zero destinations get 300 each and no
                // division by zero happens.
                var total = batelada.Sum(d => d.Quantidade);
                var quantidade = batelada.Count();
                return batelada.Select(d => new
                {
                    d.DataDeProducao,
                    d.IdRacao,
                    d.NomeDaRacao,
                    d.IdGranja,
                    d.NomeDaGranja,
                    Quantidade = total == 0 ? d.QuantidadeProduzida / quantidade : d.QuantidadeProduzida * d.Quantidade / total
                });
            });

            // Grouping uses only the date part, so batches produced at different hours of one day
            // merge. The sum is rounded to two decimals only after all shares are added. Ids and
            // names ride in the key so that each line can be rebuilt from it.
            var relatorio = new RelatorioDeProducaoDeRacoesDTO
            {
                Producoes = partes.GroupBy(p => new { Data = p.DataDeProducao.Date, p.IdRacao, p.NomeDaRacao, p.IdGranja, p.NomeDaGranja })
                    .OrderBy(g => g.Key.Data).ThenBy(g => g.Key.NomeDaRacao).ThenBy(g => g.Key.NomeDaGranja)
                    .Select(g => new RelatorioDeProducaoDeRacoesDTO.ProducaoDTO
                    {
                        DataDeProducao = g.Key.Data,
                        IdItemDeEstoque = g.Key.IdRacao,
                        IdGranja = g.Key.IdGranja,
                        QuantidadeProduzida = decimal.Round(g.Sum(p => p.Quantidade), 2),
                        ItemDeEstoque = new RelatorioDeProducaoDeRacoesDTO.ItemDeEstoqueDTO { Id = g.Key.IdRacao, Nome = g.Key.NomeDaRacao },
                        Granja = new RelatorioDeProducaoDeRacoesDTO.GranjaDTO { Id = g.Key.IdGranja, Nome = g.Key.NomeDaGranja }
                    }).ToList()
            };
            relatorio.Normaliza();
            return relatorio;
        }
    }
}
