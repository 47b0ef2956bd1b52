/*
 * Reports a packing machine's employee output over a date range. One query links machines to
 * labour-report items by employee id, then to the report header and the employee record, filtered
 * by date and packing house. Rows are loaded first, then mapped in memory, where the surplus and
 * per-hour figures are derived.
 */
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;

using Domain.interfaces;
using System.Linq;

namespace DataAccess.Reader
{ 
    /// <summary>
    /// What each packing machine's operator produced per work-order report in a period: the
    /// labour report items of the machine's employee.
    /// </summary>
    public class ProducaoPorEmbaladeiraReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();

        public ProducaoPorEmbaladeiraDTO ListaProducao(FiltroDaProducaoPorEmbaladeiraDTO filtro)
        {
            var inicio = filtro.Periodo.DataInicial.Date;
            // Half-open range of whole days: a filter of 1 to 31 March keeps reports from 1 March
            // 00:00 up to but not including 1 April 00:00, whatever the times in the filter.
            var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
            var idsPackingHouses = filtro.IdsPackingHouses.ToList();

            // All joins are inner, so items lacking a report or employee record drop out; machines
            // without a packing house appear only when any packing house is allowed.
            var linhas = (from embaladeira in Db.GetTable<EmbaladeiraEntity>()
                          join item in Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>() on embaladeira.IdFuncionario equals item.IdFuncionario
                          join apontamento in Db.GetTable<ApontamentoDeMaoDeObraEntity>() on item.IdApontamento equals apontamento.Id
                          join funcionario in Db.GetTable<ClienteFornecedorEntity>() on item.IdFuncionario equals funcionario.Id
                          where apontamento.DataDeReferencia >= inicio && apontamento.DataDeReferencia < fim
                             && (filtro.IsIncluirQualquerPackingHouse || (embaladeira.IdPackingHouse.HasValue && idsPackingHouses.Contains(embaladeira.IdPackingHouse.Value)))
                          orderby embaladeira.Nome, apontamento.DataDeReferencia
                          select new { IdEmbaladeira = embaladeira.Id, apontamento.IdOrdemDeServico, funcionario.Nome, item.Producao, item.HorasTrabalhadas, apontamento.Meta, item.Remuneracao, apontamento.DataDeReferencia }).ToList();

            // Surplus is never negative: production 120 against target 100 gives 20, and 90 gives
            // 0. Zero hours yields productivity 0 instead of dividing; 100 over 3 hours rounds to
            // 33.33.
            return new ProducaoPorEmbaladeiraDTO
            {
                Itens = linhas.Select(l => new ProducaoPorEmbaladeiraDTO.Item
                {
                    IdEmbaladeira = l.IdEmbaladeira,
                    IdOrdemDeServico = l.IdOrdemDeServico,
                    NomeDoFuncionario = l.Nome,
                    Producao = l.Producao,
                    Meta = l.Meta,
                    ProducaoAcimaDaMeta = l.Producao > l.Meta ? l.Producao - l.Meta : 0m,
                    Produtividade = l.HorasTrabalhadas == 0 ? 0m : decimal.Round(l.Producao / l.HorasTrabalhadas, 2),
                    ValorDaProducao = l.Remuneracao,
                    DataDeReferencia = l.DataDeReferencia
                }).ToList()
            };
        }
    }
}
