using System;
using System.Linq;
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class OrdensDeServicosDeFertirrigacaoReader
    {
        /// <summary>
        /// The inputs of each order, in the order they were entered; an order without inputs keeps
        /// an empty list.
        /// </summary>
        private void carregaInsumos()
        {
            var insumos = Db.GetTable<InsumoDeOrdemDeServicoDBView>()
                .Where(insumo => idsOrdens.Contains(insumo.IdOrdemDeServico))
                .OrderBy(insumo => insumo.Id)
                .ToList()
                .ToLookup(insumo => insumo.IdOrdemDeServico);

            foreach (var ordem in relatorio.Ordens)
                ordem.Insumos = insumos[ordem.Id]
                    .Select(insumo => new OrdensDeServicosDeFertirrigacaoDTO.InsumoDTO { IdItemDeEstoque = insumo.IdItemDeEstoque, DosePorHectare = insumo.DosePorHectare })
                    .ToList();
        }

        /// <summary>
        /// Every application, by any order of the same agricultural years, of the report's inputs
        /// on the report's fields: one history per (stock item, field), keyed by order id and dated
        /// by the order's final execution.
        /// </summary>
        private void carregaHistoricosDeAplicacoes()
        {
            var idsItens = relatorio.Ordens.SelectMany(o => o.Insumos).Select(i => i.IdItemDeEstoque).Distinct().ToList();
            var idsLavouras = relatorio.Ordens.SelectMany(o => o.Lavouras).Select(l => l.IdLavoura).Distinct().ToList();
            var idsAnos = relatorio.Ordens.Select(o => o.IdAnoAgricola).Distinct().ToList();

            var aplicacoes = from ordem in Db.GetTable<OrdemDeServicoEntity>()
                             join insumo in Db.GetTable<InsumoDeOrdemDeServicoDBView>() on ordem.Id equals insumo.IdOrdemDeServico
                             join lavoura in Db.GetTable<LavouraDeOrdemDeServicoEntity>() on ordem.Id equals lavoura.IdOrdemDeServico
                             where idsAnos.Contains(ordem.IdAnoAgricola) && idsItens.Contains(insumo.IdItemDeEstoque) && idsLavouras.Contains(lavoura.IdLavoura)
                             select new Aplicacao { IdOrdem = ordem.Id, IdItemDeEstoque = insumo.IdItemDeEstoque, IdLavoura = lavoura.IdLavoura, Data = ordem.DataExecucaoFinal };

            historicosDeAplicacoes.Clear();
            foreach (var aplicacao in aplicacoes.ToList())
            {
                var chave = Tuple.Create(aplicacao.IdItemDeEstoque, aplicacao.IdLavoura);
                HistoricoDeAplicacoes historico;
                if (!historicosDeAplicacoes.TryGetValue(chave, out historico))
                    historicosDeAplicacoes.Add(chave, historico = new HistoricoDeAplicacoes());
                // An order that lists the same input twice is one application.
                historico.Aplicacoes[aplicacao.IdOrdem] = aplicacao;
            }
        }

        /// <summary>
        /// The equipment of each order: its ids on the order, each equipment once in the report.
        /// </summary>
        private void carregaEquipamentos()
        {
            var equipamentos = Db.GetTable<EquipamentoDeOrdemDeServicoDBView>()
                .Where(e => idsOrdens.Contains(e.IdOrdemDeServico))
                .ToList();
            var porOrdem = equipamentos.ToLookup(e => e.IdOrdemDeServico);

            relatorio.Equipamentos = equipamentos
                .GroupBy(e => e.IdEquipamento)
                .ToDictionary(g => g.Key, g => new OrdensDeServicosDeFertirrigacaoDTO.EquipamentoDTO { Id = g.Key, Descricao = g.First().Descricao });

            foreach (var ordem in relatorio.Ordens)
                ordem.IdsEquipamentos = porOrdem[ordem.Id].Select(e => e.IdEquipamento).Distinct().ToList();
        }
    }
}
