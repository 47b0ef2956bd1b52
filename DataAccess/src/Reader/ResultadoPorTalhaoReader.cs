/*
 * Builds a result report per crop field (lavoura). It has one column for each field of the chosen
 * crop year and crop, and rows for the chart of accounts filled with realised postings. Consulta
 * numbers the fields in column order and passes that count to SaldosPorContaContabil. It then sums
 * the non-forecast postings per account and cost centre and adds each sum into the column of every
 * field that shares the cost centre. The recursive itens walks the accounts from Filhas(null)
 * downwards, asking the same saldos object for children, movement and values at each level.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ResultadoPorTalhaoReader : BasicReader
    {
        /// <summary>
        /// The crop's fields (lavouras) of the year, one column each, and the chart of accounts as a
        /// tree with the realised postings of each field's cost centre; accounts without postings
        /// are left out unless the preferences ask for them. Estimated production is area times
        /// expected yield, actual production the net weight of the field's weighings not cancelled.
        /// </summary>
        public ResultadoPorTalhaoDTO Consulta(PreferenciasDeResultadoPorTalhaoDTO preferencias, FiltroDeResultadoPorTalhaoDTO filtro)
        {
            // A null or empty company list means there is no company filter.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var filtrarEmpresas = idsEmpresas.Any();
            // Fields join their plot (talhão) with an inner join, so a field without a matching
            // plot is left out. Variety and cost centre use left joins, so a missing one keeps the
            // field, and IdUnidadeDeNegocio falls back to 0.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            join centro in Db.GetTable<CentroDeCustoEntity>() on lavoura.IdCentroDeCusto equals centro.Id into centros
                            from centro in centros.DefaultIfEmpty()
                            where lavoura.IdAnoAgricola == filtro.IdAnoAgricola && lavoura.IdCultura == filtro.IdCultura
                                  && (!filtrarEmpresas || idsEmpresas.Contains(lavoura.IdEmpresa))
                            orderby talhao.Codigo, lavoura.Safra, lavoura.Id
                            select new ResultadoPorTalhaoDTO.Talhao
                            {
                                // The decimal? cast lets Sum over a field with no uncancelled
                                // weighings give null, which ?? turns into 0. Estimated production
                                // is area times yield: 12.5 ha at 3000 gives 37500.
                                IdLavoura = lavoura.Id,
                                IdCentroDeCusto = lavoura.IdCentroDeCusto,
                                IdUnidadeDeNegocio = centro.IdUnidadeDeNegocio ?? 0,
                                IdTalhao = talhao.Id.ToString(),
                                CodigoDoTalhao = talhao.Codigo,
                                NomeDoTalhao = talhao.Nome,
                                NomeDaVariedade = variedade.Nome,
                                Safra = lavoura.Safra,
                                Area = lavoura.Area,
                                ProducaoEstimada = lavoura.Area * lavoura.Produtividade,
                                ProducaoEfetiva = Db.GetTable<PesagemEntity>()
                                    .Where(p => p.IdLavoura == lavoura.Id && p.DataEHoraDoCancelamento == null)
                                    .Sum(p => (decimal?)p.PesoLiquido) ?? 0m
                            }).ToList();
            // Sequencia is the field's column index in the ordered list. saldos and each row's
            // Valores are indexed by it, so it must be set before any posting is added.
            for (int i = 0; i < lavouras.Count; i++) lavouras[i].Sequencia = i;

            // Every account is loaded, and saldos receives one value slot per field.
            var saldos = new SaldosPorContaContabil(Db.GetTable<ContaContabilEntity>().ToList(), lavouras.Count);
            // Postings are read only for the cost centres these fields use, and a posting with no
            // cost centre is skipped.
            var idsCentros = lavouras.Select(l => l.IdCentroDeCusto).Distinct().ToList();
            // Forecasts are excluded at both entry and posting level. A group's value is debits
            // minus everything else: postings of 100 and 30 marked "DEBITO" plus one of 20 marked
            // otherwise give 110.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              where partida.IdCentroDeCusto != null && idsCentros.Contains(partida.IdCentroDeCusto.Value)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao
                              group partida by new { partida.IdContaContabil, IdCentroDeCusto = partida.IdCentroDeCusto.Value } into partidas
                              select new
                              {
                                  partidas.Key.IdContaContabil,
                                  partidas.Key.IdCentroDeCusto,
                                  Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor)
                              }).ToList();
            // When several fields share a cost centre, each of them receives the full amount in
            // its own column rather than a share.
            foreach (var movimento in movimentos)
                foreach (var lavoura in lavouras.Where(l => l.IdCentroDeCusto == movimento.IdCentroDeCusto))
                    saldos.Soma(movimento.IdContaContabil, lavoura.Sequencia, movimento.Valor);

            // With no preferences, accounts without movement are left out.
            return new ResultadoPorTalhaoDTO
            {
                Talhoes = lavouras,
                Grupos = itens(saldos, null, preferencias != null && preferencias.IsIncluirContasSemMovimentacao)
            };
        }

        /// <summary>
        /// Lists the children of idContaMae and keeps those with movement unless all are asked for.
        /// It recurses into each kept account, and Sumario adds up its values across all field
        /// columns.
        /// </summary>
        private List<ResultadoPorTalhaoDTO.Item> itens(SaldosPorContaContabil saldos, int? idContaMae, bool incluirSemMovimentacao)
        {
            return saldos.Filhas(idContaMae)
                .Where(c => incluirSemMovimentacao || saldos.TemMovimento(c.Id))
                .Select(c =>
                {
                    var valores = saldos.Valores(c);
                    return new ResultadoPorTalhaoDTO.Item
                    {
                        IdConta = c.Id,
                        Grau = c.Grau,
                        CodigoReduzido = c.CodigoReduzido,
                        Natureza = c.Natureza,
                        GrupoDeOrcamentoAgricola = c.GrupoDeOrcamentoAgricola,
                        NomeConta = c.Nome,
                        Valores = valores,
                        Sumario = valores.Sum(),
                        Itens = itens(saldos, c.Id, incluirSemMovimentacao)
                    };
                }).ToList();
        }
    }
}
