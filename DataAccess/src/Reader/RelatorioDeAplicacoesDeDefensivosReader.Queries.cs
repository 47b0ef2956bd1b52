/*
 * Three loaders complete a report whose applications are already in relatorio.Aplicacoes: each
 * collects the distinct service order ids of the applications, reads the rows of all those orders
 * in one query, then writes per-application data back and, for equipment and operators, a
 * de-duplicated list on the report. They need Aplicacoes filled first. Operator names and
 * functions come one by one from repositorio.Operadores.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.DBView;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class RelatorioDeAplicacoesDeDefensivosReader
    {
        /// <summary>
        /// The equipment of each application's service order, each equipment once in the report.
        /// </summary>
        private void carregaEquipamentos()
        {
            // Distinct ids keep the Contains list short when several applications share an order.
            var idsOrdens = relatorio.Aplicacoes.Select(a => a.IdOrdemDeServico).Distinct().ToList();
            var equipamentos = Db.GetTable<EquipamentoDeOrdemDeServicoDBView>()
                .Where(e => idsOrdens.Contains(e.IdOrdemDeServico))
                .ToList();
            // The lookup and the report list come from the same rows; an order with no equipment
            // gives an empty lookup group, so its applications get an empty IdsEquipamentos, not
            // null.
            var porOrdem = equipamentos.ToLookup(e => e.IdOrdemDeServico);

            // An equipment used in several orders appears once, with the description of its first
            // row.
            relatorio.Equipamentos = equipamentos
                .GroupBy(e => e.IdEquipamento)
                .Select(g => new RelatorioDeAplicacoesDeDefensivosDTO.EquipamentoDTO { Id = g.Key, Descricao = g.First().Descricao })
                .ToList();

            foreach (var aplicacao in relatorio.Aplicacoes)
                aplicacao.IdsEquipamentos = porOrdem[aplicacao.IdOrdemDeServico].Select(e => e.IdEquipamento).Distinct().ToList();
        }

        /// <summary>
        /// The operators of each application's service order, each operator once in the report,
        /// with the name and function of their registration.
        /// </summary>
        private void carregaOperadores()
        {
            var idsOrdens = relatorio.Aplicacoes.Select(a => a.IdOrdemDeServico).Distinct().ToList();
            var porOrdem = Db.GetTable<OperadorDeOrdemDeServicoEntity>()
                .Where(o => idsOrdens.Contains(o.IdOrdemDeServico))
                .Select(o => new { o.IdOrdemDeServico, o.IdOperador })
                .ToList()
                .ToLookup(o => o.IdOrdemDeServico);

            var operadores = new Dictionary<int, RelatorioDeAplicacoesDeDefensivosDTO.OperadorDTO>();
            repositorio.Operadores.CriaPool();
            foreach (var aplicacao in relatorio.Aplicacoes)
            {
                aplicacao.IdsOperadores = porOrdem[aplicacao.IdOrdemDeServico].Select(o => o.IdOperador).Distinct().ToList();
                foreach (var id in aplicacao.IdsOperadores)
                {
                    // The dictionary makes ConsultaOperador run once per distinct operator,
                    // however many applications name it.
                    if (operadores.ContainsKey(id)) continue;
                    var operador = repositorio.Operadores.ConsultaOperador(id);
                    // When the repository returns null, the operator is still listed by id, with
                    // null name and function.
                    operadores.Add(id, new RelatorioDeAplicacoesDeDefensivosDTO.OperadorDTO { Id = id, Nome = operador?.Nome, Funcao = operador?.Funcao });
                }
            }
            relatorio.Operadores = operadores.Values.ToList();
        }

        /// <summary>
        /// The start and end of the time entries of each application's service order; orders
        /// without entries leave the summary null.
        /// </summary>
        private void carregaResumoDosApontamentos()
        {
            var idsOrdens = relatorio.Aplicacoes.Select(a => a.IdOrdemDeServico).Distinct().ToList();
            // ToDictionary throws if the view returns two rows for one order, so it must hold at
            // most one row per order.
            var resumos = Db.GetTable<ResumoDeApontamentosDeOrdemDeServicoDBView>()
                .Where(r => idsOrdens.Contains(r.IdOrdemDeServico))
                .ToList()
                .ToDictionary(r => r.IdOrdemDeServico);

            foreach (var aplicacao in relatorio.Aplicacoes)
            {
                ResumoDeApontamentosDeOrdemDeServicoDBView resumo;
                if (!resumos.TryGetValue(aplicacao.IdOrdemDeServico, out resumo)) continue;
                aplicacao.ResumoDosApontamentos = new RelatorioDeAplicacoesDeDefensivosDTO.ResumoDeApontamentosDTO
                {
                    IdOrdem = resumo.IdOrdemDeServico,
                    DataEHoraInicio = resumo.DataEHoraInicio,
                    DataEHoraTermino = resumo.DataEHoraTermino
                };
            }
        }
    }
}
