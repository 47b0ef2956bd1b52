/*
 * Works out one production day's ingredient demand. The day's plan is found first, and without one
 * an empty demand is returned. The plan's items are read with their optional order and farm, and
 * each feed is paired with the rows of its highest active formula version. Every plan item then
 * expands into one row per included ingredient, carrying the demand for one batch. Finally, stock
 * balances summed from all movements per item and lot fill in each ingredient's stock on hand and
 * its lots with a positive balance.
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
    /// The ingredients the production plan of a day demands: for each item of the plan, the
    /// ingredients of its feed's formula in force, of the chosen classes (macro, meso, micro) and
    /// medicines, each with what one batch takes; per ingredient, the stock on hand and its lots
    /// with a balance.
    /// </summary>
    public class DemandaDeIngredientesParaRacoesReader : BasicReader
    {
        /// <summary>
        /// The first three values are compared with the ingredient's class id, the last with its
        /// type id.
        /// </summary>
        private const int Micro = 1;
        private const int Meso = 2;
        private const int Macro = 3;
        private const int MedicamentoVeterinario = 9;

        public DemandaDeIngredientesParaRacoesDTO ListaDemanda(DateTime dataDaProducao, bool isIncluirMacro, bool isIncluirMeso, bool isIncluirMicro, bool isIncluirMedicamentos)
        {
            var inicio = dataDaProducao.Date;
            var fim = inicio.AddDays(1);
            // The plan is matched on the day range [inicio, fim), so any time on the production
            // day counts.
            var plano = Db.GetTable<PlanoDiarioDeProducaoDeRacoesEntity>().FirstOrDefault(p => p.DataDeProducao >= inicio && p.DataDeProducao < fim);
            var demanda = new DemandaDeIngredientesParaRacoesDTO { DataDeProducao = inicio, Ingredientes = new List<DemandaDeIngredientesParaRacoesDTO.IngredienteDTO>() };
            // Without a plan, the demand has an empty ingredient list and no workflow id.
            if (plano == null)
                return demanda;
            demanda.IdWorkflow = plano.IdWorkflow;

            // The order, farm and per-batch quantity come through left joins, so a plan item
            // without an order still appears, with those values null.
            var itensDoPlano = (from item in Db.GetTable<ItemDePlanoDiarioDeProducaoDeRacoesEntity>()
                                join racao in Db.GetTable<ItemDeEstoqueEntity>() on item.IdItemDeEstoque equals racao.Id
                                join itemDePedido in Db.GetTable<ItemDePedidoDeRacao>() on item.IdItemDePedido equals itemDePedido.Id into itensDePedidos
                                from itemDePedido in itensDePedidos.DefaultIfEmpty()
                                join pedido in Db.GetTable<PedidoDeRacao>() on itemDePedido.IdPedidoDeRacao equals pedido.Id into pedidos
                                from pedido in pedidos.DefaultIfEmpty()
                                join granja in Db.GetTable<Granja>() on pedido.IdGranja equals granja.Id into granjas
                                from granja in granjas.DefaultIfEmpty()
                                where item.IdPlano == plano.Id
                                orderby item.Sequencia
                                select new
                                {
                                    item.IdPlano,
                                    item.QuantidadeAProduzir,
                                    IdRacao = racao.Id,
                                    NomeDaRacao = racao.Nome,
                                    IdPedido = (int?)pedido.Id,
                                    DataDoPedido = (DateTime?)pedido.DataDeEmissao,
                                    IdGranja = (int?)granja.Id,
                                    NomeDaGranja = granja.Nome,
                                    QuantidadePorBatelada = (decimal?)itemDePedido.QuantidadePorBatelada
                                }).ToList();

            var idsRacoes = itensDoPlano.Select(i => i.IdRacao).Distinct().ToList();
            // Keeps formulas that are activated and not inactivated; when a feed has several such
            // versions, only the rows of the highest Versao are kept.
            var formulas = (from formula in Db.GetTable<FormulaDeRacaoEntity>()
                            join item in Db.GetTable<ItemDeFormulaDeRacaoEntity>() on formula.Id equals item.IdFormulaDeRacao
                            join ingrediente in Db.GetTable<ItemDeEstoqueEntity>() on item.IdProduto equals ingrediente.Id
                            where idsRacoes.Contains(formula.IdProduto) && formula.DataDaAtivacao != null && formula.DataDaInativacao == null
                            select new { formula.IdProduto, formula.Versao, item.Quantidade, IdIngrediente = ingrediente.Id, NomeDoIngrediente = ingrediente.Nome, ingrediente.IdClasseDeIngrediente, ingrediente.IdTipo }).ToList()
                           .GroupBy(f => f.IdProduto)
                           .ToDictionary(g => g.Key, g => g.Where(f => f.Versao == g.Max(v => v.Versao)).ToList());

            var itens = new List<DemandaDeIngredientesParaRacoesDTO.ItemDTO>();
            foreach (var itemDoPlano in itensDoPlano)
            {
                // A feed without an active formula adds no demand.
                if (!formulas.TryGetValue(itemDoPlano.IdRacao, out var formula))
                    continue;
                // Each ingredient's share of the formula total scales the per-batch quantity: with
                // 600 corn and 400 soy (total 1000) and 2000 per batch, corn demands 1200.0000.
                var total = formula.Sum(f => f.Quantidade);
                // Without an order item's per-batch quantity, the whole quantity to produce counts
                // as one batch.
                var porBatelada = itemDoPlano.QuantidadePorBatelada ?? itemDoPlano.QuantidadeAProduzir;
                foreach (var ingrediente in formula)
                {
                    // The type test comes first, so a medicine is included only by
                    // isIncluirMedicamentos, whatever its class; other ingredients with a class
                    // outside these three are never included.
                    var isMedicamento = ingrediente.IdTipo == MedicamentoVeterinario;
                    var incluir = isMedicamento ? isIncluirMedicamentos
                        : (ingrediente.IdClasseDeIngrediente == Macro && isIncluirMacro) || (ingrediente.IdClasseDeIngrediente == Meso && isIncluirMeso) || (ingrediente.IdClasseDeIngrediente == Micro && isIncluirMicro);
                    if (!incluir)
                        continue;
                    // Missing order and farm ids become 0, and a missing order date becomes the
                    // production day.
                    itens.Add(new DemandaDeIngredientesParaRacoesDTO.ItemDTO
                    {
                        IdPlano = itemDoPlano.IdPlano,
                        IdPedido = itemDoPlano.IdPedido ?? 0,
                        IdGranja = itemDoPlano.IdGranja ?? 0,
                        DataDoPedido = itemDoPlano.DataDoPedido ?? inicio,
                        NomeDaGranja = itemDoPlano.NomeDaGranja,
                        NomeDaRacao = itemDoPlano.NomeDaRacao,
                        IdIngrediente = ingrediente.IdIngrediente,
                        NomeDoIngrediente = ingrediente.NomeDoIngrediente,
                        IdClasseDeIngrediente = ingrediente.IdClasseDeIngrediente,
                        IsMedicamento = isMedicamento,
                        QuantidadeDoIngredienteNaFormula = ingrediente.Quantidade,
                        QuantidadeTotalDoPedido = itemDoPlano.QuantidadeAProduzir,
                        QuantidadePorBatelada = porBatelada,
                        DemandaPorBatelada = total == 0 ? 0 : decimal.Round(ingrediente.Quantidade / total * porBatelada, 4)
                    });
                }
            }

            var idsIngredientes = itens.Select(i => i.IdIngrediente).Distinct().ToList();
            // Balances are grouped per item and lot, with "ENTRADA" adding and every other nature
            // subtracting; movements without a lot form their own null-lot group.
            var saldos = (from movimento in Db.GetTable<MovimentoDeEstoque>()
                          where idsIngredientes.Contains(movimento.IdItem)
                          group movimento by new { movimento.IdItem, movimento.IdLote } into g
                          select new { g.Key.IdItem, g.Key.IdLote, Quantidade = g.Sum(m => m.Natureza == "ENTRADA" ? m.Quantidade : -m.Quantidade) }).ToList();
            // Only lots with a positive balance are loaded and listed.
            var idsLotes = saldos.Where(s => s.IdLote.HasValue && s.Quantidade > 0).Select(s => s.IdLote.Value).ToList();
            var lotes = Db.GetTable<LoteDeEstoqueEntity>().Where(l => idsLotes.Contains(l.Id)).ToList();

            // QuantidadeEmEstoque sums every lot group of the ingredient, including the null lot
            // and any negative balances, so it can differ from the sum of the listed lots.
            demanda.Ingredientes = itens.GroupBy(i => new { i.IdIngrediente, i.NomeDoIngrediente })
                .OrderBy(g => g.Key.NomeDoIngrediente)
                .Select(g => new DemandaDeIngredientesParaRacoesDTO.IngredienteDTO
                {
                    IdIngrediente = g.Key.IdIngrediente,
                    NomeDoIngrediente = g.Key.NomeDoIngrediente,
                    QuantidadeEmEstoque = saldos.Where(s => s.IdItem == g.Key.IdIngrediente).Sum(s => s.Quantidade),
                    Itens = g.ToList(),
                    Lotes = lotes.Where(l => l.IdItemDeEstoque == g.Key.IdIngrediente)
                        .OrderBy(l => l.DataDeValidade).ThenBy(l => l.Numero)
                        .Select(l => new DemandaDeIngredientesParaRacoesDTO.LoteDTO
                        {
                            Id = l.Id,
                            IdItemDeEstoque = l.IdItemDeEstoque,
                            Numero = l.Numero,
                            DataDeValidade = l.DataDeValidade,
                            SaldoEmEstoque = saldos.Where(s => s.IdLote == l.Id).Sum(s => s.Quantidade)
                        }).ToList()
                }).ToList();
            return demanda;
        }
    }
}
