/*
 * Builds a cash-flow statement from ledger rows within a date range, optionally limited to chosen
 * companies and checking accounts. Rows are grouped by movement, and each movement's value is
 * split across its entries in proportion to the entry values, rounded to cents. The shares are
 * summed per group and account pair, then named through the repository. Each group total adds
 * accounts flagged as inflows and subtracts the rest, and the overall cash generation is the sum
 * of the group totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public class DemonstracaoDeFluxoDeCaixaReader : BasicReader
    {
        private readonly Domain.interfaces.IRepositorio repositorio = new DataAccess.Context.Repositorio();

        public DemonstracaoDeFluxoDeCaixaDTO ConsultaDfc(FiltroDaDemonstracaoDeFluxoDeCaixaDTO filtro)
        {
            // Both date bounds are inclusive. A true IsIncluir flag bypasses its id list, so that
            // list is not consulted.
            var lancamentos = Db.GetTable<DataAccess.DBView.DfcDBView>()
                .Where(lancamento => lancamento.DataReferencia >= filtro.Periodo.DataInicial
                && lancamento.DataReferencia <= filtro.Periodo.DataFinal
                && (filtro.IsIncluirQualquerEmpresa || filtro.IdsEmpresas.Contains(lancamento.IdEmpresa))
                && (filtro.IsIncluirQualquerContaCorrente || filtro.IdsContasCorrentes.Contains(lancamento.IdContaCorrente)));

            // ToLookup runs the query here and groups the entries by movement id.
            var movimentacoesRelacionadas = lancamentos.Select(lancamento => new
            {
                lancamento.IdMovimentacao,
                lancamento.IdContaDaDfc,
                lancamento.IdGrupoDaDfc,
                lancamento.Natureza,
                lancamento.ValorDaMovimentacao,
                lancamento.ValorDaPartida
            }).ToLookup(l => l.IdMovimentacao);

            var itens = new List<Item>();

            foreach (var grupoMov in movimentacoesRelacionadas)
            {
                var totalDaMovimentacao = grupoMov.Sum(m => m.ValorDaPartida);
                // A zero entry total would divide by zero below, so such a movement contributes
                // nothing.
                if (totalDaMovimentacao == 0)
                    continue;

                var valorDaMovimentacao = grupoMov.First().ValorDaMovimentacao;

                var itensDaMovimentacao = new List<Item>();

                foreach (var partida in grupoMov)
                {
                    // For example, entries 1 and 2 on a movement worth 10 give proportions 1/3 and
                    // 2/3, so the items are 3.33 and 6.67.
                    var proporcaoDoItem = partida.ValorDaPartida / totalDaMovimentacao;

                    var item = new Item()
                    {
                        IdContaDaDfc = partida.IdContaDaDfc,
                        IdGrupoDaDfc = partida.IdGrupoDaDfc,
                        Valor = decimal.Round(valorDaMovimentacao * proporcaoDoItem, 2)
                    };

                    itensDaMovimentacao.Add(item);
                }

                // With three equal entries on a movement worth 10, each item rounds to 3.33 and
                // the sum is 9.99. The last item then gets 0.01, so the items always add up to the
                // movement value.
                var arredondamento = valorDaMovimentacao - itensDaMovimentacao.Sum(i => i.Valor);
                itensDaMovimentacao.Last().Valor += arredondamento;

                itens.AddRange(itensDaMovimentacao);
            }

            // Sums item values per group and account pair, then indexes the sums by group.
            var grupos = itens.GroupBy(item => new { item.IdGrupoDaDfc, item.IdContaDaDfc }).Select(grupo => new
            {
                IdGrupo = grupo.Key.IdGrupoDaDfc,
                IdConta = grupo.Key.IdContaDaDfc,
                Valor = grupo.Sum(i => i.Valor)
            }).ToLookup(i => i.IdGrupo);

            var dfc = new DemonstracaoDeFluxoDeCaixaDTO() { Grupos = new List<DemonstracaoDeFluxoDeCaixaDTO.GrupoDTO>() };

            foreach (var grupos1 in grupos.OrderBy(g => g.Key))
            {
                var grupo = repositorio.GruposDaDemonstracaoDeFluxoDeCaixa.ConsultaGrupo(grupos1.Key);
                grupo.Repositorio = repositorio;
                var grupoDTO = new DemonstracaoDeFluxoDeCaixaDTO.GrupoDTO() { Contas = new List<DemonstracaoDeFluxoDeCaixaDTO.ContaDTO>() };
                grupoDTO.Id = grupos1.Key;
                grupoDTO.Nome = grupo.Nome;
                dfc.Grupos.Add(grupoDTO);

                foreach (var grupo2 in grupos1.OrderBy(i => i.IdConta))
                {
                    var conta = repositorio.ContasDaDemonstracaoDeFluxoDeCaixa.ConsultaConta(grupo2.IdConta);
                    conta.Repositorio = repositorio;

                    // The account keeps its unsigned sum; only the group total below applies the
                    // sign.
                    var contaDTO = new DemonstracaoDeFluxoDeCaixaDTO.ContaDTO() { Id = grupo2.IdConta, Nome = conta.Nome, Valor = grupo2.Valor };
                    grupoDTO.Contas.Add(contaDTO);

                    // Inflow accounts add to the group total and all other accounts subtract from
                    // it.
                    grupoDTO.Valor += conta.IsIngresso ? grupo2.Valor : -grupo2.Valor;
                }
            }

            dfc.ValorDaGeracaoDeCaixa = dfc.Grupos.Sum(g => g.Valor);

            return dfc;
        }

        /// <summary>
        /// One entry's rounded share of a movement, tagged with its statement group and account.
        /// </summary>
        private class Item
        {
            public int IdContaDaDfc { get; set; }
            public int IdGrupoDaDfc { get; set; }
            public decimal Valor { get; set; }
        }
    }
}
