/*
 * Builds the batch list of one production day's medicated-feed dosage report in two passes that
 * share the relatorio field. carregaBateladas reads the day's batches with their feed and farm and
 * stores them in relatorio.Bateladas. carregaDosagens then takes the ids of those stored batches
 * and attaches each batch's dosage and prescription. carregaBateladas must therefore run first,
 * since carregaDosagens only sees what it stored. Both passes query through Db, and the day comes
 * from dataDeProducao.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    public partial class DosagensDeMedicamentosParaRacoesReader
    {
        /// <summary>
        /// The batches produced on the production date, with their feed and the farm of the first
        /// order line they serve.
        /// </summary>
        private void carregaBateladas()
        {
            // Date drops the time part, and the query uses the half-open range [data, proximoDia).
            // A batch produced at 23:59 is counted on the day, and one produced at 00:00 of the
            // next day is not.
            var data = dataDeProducao.Date;
            var proximoDia = data.AddDays(1);
            // Inner joins, so a batch whose plan item or feed item has no matching row is left out
            // of the report. Batches are listed in batch-number order.
            var bateladas = (from batelada in Db.GetTable<BateladaDeRacaoEntity>()
                             join itemDoPlano in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>() on batelada.IdItemDePlanoDeProducao equals itemDoPlano.Id
                             join racao in Db.GetTable<ItemDeEstoqueEntity>() on itemDoPlano.IdItemDeEstoque equals racao.Id
                             where batelada.DataDeProducao >= data && batelada.DataDeProducao < proximoDia
                             orderby batelada.NumeroDaBatelada
                             select new DosagensDeMedicamentosParaRacaoDTO.BateladaDTO
                             {
                                 Id = batelada.Id,
                                 Numero = batelada.NumeroDaBatelada,
                                 QuantidadeDeRacao = batelada.QuantidadeProduzida,
                                 Racao = new DosagensDeMedicamentosParaRacaoDTO.ItemDeEstoqueDTO { Id = racao.Id, Nome = racao.Nome }
                             }).ToList();

            // The ids are copied into a list so the second query can test membership against them.
            var ids = bateladas.Select(b => b.Id).ToList();
            // One row per destination, so a batch serving several order lines gives several rows.
            // ToList runs the query, and ToLookup then groups the rows by batch id in memory.
            var granjas = (from destino in Db.GetTable<DestinoDeBateladaDeRacaoEntity>()
                           join itemDoPedido in Db.GetTable<ItemDePedidoDeRacao>() on destino.IdItemDePedido equals itemDoPedido.Id
                           join pedido in Db.GetTable<PedidoDeRacao>() on itemDoPedido.IdPedidoDeRacao equals pedido.Id
                           join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id
                           where ids.Contains(destino.IdBatelada)
                           select new { destino.IdBatelada, granja.Id, granja.Nome }).ToList().ToLookup(g => g.IdBatelada);

            foreach (var batelada in bateladas)
            {
                // A lookup returns an empty sequence for a missing key, so a batch with no
                // destination gets null here and keeps no farm. When there are several
                // destinations, the first row returned wins; the query sets no order.
                var granja = granjas[batelada.Id].FirstOrDefault();
                if (granja != null)
                    batelada.Granja = new DosagensDeMedicamentosParaRacaoDTO.GranjaDTO { Id = granja.Id, Nome = granja.Nome };
            }

            // carregaDosagens reads this list to find the batches to complete.
            relatorio.Bateladas = bateladas;
        }

        /// <summary>
        /// The dosage recorded for each loaded batch, with the prescription it was dosed against;
        /// batches without one keep a null dosage.
        /// </summary>
        private void carregaDosagens()
        {
            // These are the batches carregaBateladas stored, so only those batches are searched
            // for dosages.
            var ids = relatorio.Bateladas.Select(b => b.Id).ToList();
            // Inner join with the prescription, so a dosage whose prescription id matches no row
            // is not found.
            var dosagens = (from dosagem in Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>()
                            join prescricao in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>() on dosagem.IdPrescricao equals prescricao.Id
                            where ids.Contains(dosagem.IdBatelada)
                            select new { dosagem.Id, dosagem.IdBatelada, IdPrescricao = prescricao.Id, prescricao.DataDeEmissao })
                           .ToList()
                           .ToLookup(d => d.IdBatelada);

            foreach (var batelada in relatorio.Bateladas)
            {
                // Only the first dosage of a batch is used, with no order set. A batch without a
                // dosage is skipped and its DosagemDeMedicamentos is left as it was.
                var dosagem = dosagens[batelada.Id].FirstOrDefault();
                if (dosagem == null) continue;
                // The nested BateladaDTO repeats the batch's id, number and quantity, so the
                // dosage carries its own copy of the batch it belongs to.
                batelada.DosagemDeMedicamentos = new DosagemDeMedicamentosParaRacaoDTO
                {
                    Id = dosagem.Id,
                    Prescricao = new DosagemDeMedicamentosParaRacaoDTO.PrescricaoDTO { Id = dosagem.IdPrescricao, DataDeEmissao = dosagem.DataDeEmissao },
                    Batelada = new DosagemDeMedicamentosParaRacaoDTO.BateladaDTO { Id = batelada.Id, Numero = batelada.Numero, QuantidadeDeRacao = batelada.QuantidadeDeRacao }
                };
            }
        }
    }
}
