/*
 * Builds the per-worker production report from three database queries. The first joins labour
 * record items to their record, service order and farm, keeps records in the period, and
 * optionally filters by company and operation. The second adds worker and operation names and
 * loads the rows into memory. The third uses the service order ids of those loaded rows to fetch
 * plot codes, which are grouped by order. The final projection joins each row to its plot codes in
 * memory and works out the production above the goal.
 */
#region References

using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;

#endregion

namespace DataAccess.Reader
{
    /// <summary>
    /// Reader for the per-worker production report; it holds its own repository instance.
    /// </summary>
    public class ProducaoPorColaboradorReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();

        public ProducaoPorColaboradorReader() { }

        /// <summary>
        /// The production of each worker on each labour record of the period (of the filter's
        /// companies and operations unless any is allowed): hours, production, the record's goal
        /// and pay, and the plots of the record's service order.
        /// </summary>
        public ProducaoPorColaboradorDTO ListaProducao(FiltroDaProducaoPorColaboradorDTO filtro)
        {
            var inicio = filtro.Periodo.DataInicial.Date;
            // Adding one day to the final date and comparing with < fim includes the whole final
            // day. For example, a final date of the 10th at 15:00 gives an end of midnight on the
            // 11th, so records at any time on the 10th are kept.
            var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
            // Null id lists become empty lists. If the matching include-any flag is false, an
            // empty list makes Contains reject every row, so the report comes back with no items.
            var idsEmpresas = (filtro.IdsEmpresas ?? Enumerable.Empty<int>()).ToList();
            var idsOperacoes = (filtro.IdsOperacoes ?? Enumerable.Empty<int>()).ToList();

            // The company id comes from the service order's farm, not from the labour record
            // itself. This projection carries it so the optional filter below can use it.
            var query = from item in Db.GetTable<ItemDeApontamentoDeMaoDeObraEntity>()
                        join apontamento in Db.GetTable<ApontamentoDeMaoDeObraEntity>() on item.IdApontamento equals apontamento.Id
                        join ordem in Db.GetTable<OrdemDeServicoEntity>() on apontamento.IdOrdemDeServico equals ordem.Id
                        join fazenda in Db.GetTable<Fazenda>() on ordem.IdFazenda equals fazenda.Id
                        where apontamento.DataDeReferencia >= inicio && apontamento.DataDeReferencia < fim
                        select new { item, apontamento, ordem, fazenda.IdEmpresa };
            // The filters are appended to the query before it runs, so each selected id list
            // becomes an IN condition in the SQL.
            if (!filtro.IsIncluirQualquerEmpresa)
                query = query.Where(q => idsEmpresas.Contains(q.IdEmpresa));
            if (!filtro.IsIncluirQualquerOperacao)
                query = query.Where(q => idsOperacoes.Contains(q.ordem.IdOperacaoAgricola));

            // These are left joins, so a row is kept even when its worker or operation is missing.
            // In that case the name or CPF is null. ToList runs the query here because the plot
            // query needs these order ids.
            var linhas = (from q in query
                          join funcionario in Db.GetTable<ClienteFornecedorEntity>() on q.item.IdFuncionario equals funcionario.Id into funcionarios
                          from funcionario in funcionarios.DefaultIfEmpty()
                          join operacao in Db.GetTable<OperacaoAgricolaEntity>() on q.ordem.IdOperacaoAgricola equals operacao.Id into operacoes
                          from operacao in operacoes.DefaultIfEmpty()
                          orderby funcionario.Nome, q.apontamento.DataDeReferencia
                          select new
                          {
                              q.item.IdFuncionario,
                              IdOrdemDeServico = q.ordem.Id,
                              NomeDoFuncionario = funcionario.Nome,
                              CpfDoFuncionario = funcionario.Cpf,
                              Operacao = operacao.Nome,
                              q.item.HorasTrabalhadas,
                              q.item.Producao,
                              q.apontamento.Meta,
                              q.apontamento.RemuneracaoPorUnidade,
                              q.item.Remuneracao,
                              q.apontamento.DataDeReferencia
                          }).ToList();

            var idsOrdens = linhas.Select(l => l.IdOrdemDeServico).Distinct().ToList();
            // Ordering by Sequencia before ToLookup keeps each order's plot codes in sequence
            // order within its group.
            var talhoes = (from lavouraDaOrdem in Db.GetTable<LavouraDeOrdemDeServicoEntity>()
                           where idsOrdens.Contains(lavouraDaOrdem.IdOrdemDeServico)
                           join lavoura in Db.GetTable<Lavoura>() on lavouraDaOrdem.IdLavoura equals lavoura.Id
                           join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                           orderby lavouraDaOrdem.Sequencia
                           select new { lavouraDaOrdem.IdOrdemDeServico, talhao.Codigo }).ToList().ToLookup(t => t.IdOrdemDeServico, t => t.Codigo);

            // For ProducaoAcimaDaMeta, a production of 120 against a goal of 100 gives 20. Any
            // production at or below the goal gives 0. An order with no plots gets an empty list,
            // because a lookup returns an empty sequence for a missing key.
            return new ProducaoPorColaboradorDTO
            {
                Itens = linhas.Select(l => new ProducaoPorColaboradorDTO.Item
                {
                    IdFuncionario = l.IdFuncionario,
                    IdOrdemDeServico = l.IdOrdemDeServico,
                    NomeDoFuncionario = l.NomeDoFuncionario,
                    CpfDoFuncionario = l.CpfDoFuncionario,
                    Operacao = l.Operacao,
                    HorasTrabalhadas = l.HorasTrabalhadas,
                    ProducaoTotal = l.Producao,
                    Meta = l.Meta,
                    ProducaoAcimaDaMeta = l.Producao > l.Meta ? l.Producao - l.Meta : 0m,
                    ValorUnitario = l.RemuneracaoPorUnidade,
                    ValorTotal = l.Remuneracao,
                    CodigosDosTalhoes = talhoes[l.IdOrdemDeServico].Distinct().ToList(),
                    DataDeReferencia = l.DataDeReferencia
                }).ToList()
            };
        }
    }
}
