/*
 * Reports a crop's realised costs with one column per season. The crop's fields in the chosen
 * years, and companies when some are given, are grouped into season columns, and each cost centre
 * is mapped to the column of its first field. Postings are summed per account and centre in the
 * database and added into a SaldosPorContaContabil sized to the column count. The recursive arvore
 * method then turns those balances into the account tree, starting at accounts without a parent.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class CustosPorSafraReader : BasicReader
    {
        /// <summary>
        /// The crop's seasons (year and season of its fields) as columns, and the realised costs
        /// (DRE group CUSTOS, with DESPESAS when the criterion says so) posted to the fields' cost
        /// centres, by account as a tree, with the mean of the columns.
        /// </summary>
        public CustosPorSafraDTO Consulta(FiltroDeCustosPorSafraDTO filtro, CriteriosDeCustosPorSafraDTO criterios)
        {
            // A null criteria object falls back to the DTO's defaults.
            criterios = criterios ?? new CriteriosDeCustosPorSafraDTO();
            // With no years given, Contains never matches, so no field and no season is found.
            var idsAnos = filtro.IdsAnosAgricolas ?? new List<int>();
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // An empty company list means no company filter.
            var filtrarEmpresas = idsEmpresas.Any();
            // The cost centre is a left join, so fields without a centre still add their area and
            // production, with a null centre name.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                            join centro in Db.GetTable<CentroDeCustoEntity>() on lavoura.IdCentroDeCusto equals centro.Id into centros
                            from centro in centros.DefaultIfEmpty()
                            where lavoura.IdCultura == filtro.IdCultura && idsAnos.Contains(lavoura.IdAnoAgricola)
                                  && (!filtrarEmpresas || idsEmpresas.Contains(lavoura.IdEmpresa))
                            select new
                            {
                                // ProducaoEfetiva sums the net weight of weighings that are not
                                // cancelled; the cast to decimal? turns a field without weighings
                                // into null and then 0.
                                lavoura.IdAnoAgricola,
                                ano.AnoFormatado,
                                ano.AnoInicial,
                                lavoura.Safra,
                                lavoura.IdCentroDeCusto,
                                NomeDoCentro = centro.Nome,
                                lavoura.Area,
                                ProducaoEstimada = lavoura.Area * lavoura.Produtividade,
                                ProducaoEfetiva = Db.GetTable<PesagemEntity>().Where(p => p.IdLavoura == lavoura.Id && p.DataEHoraDoCancelamento == null).Sum(p => (decimal?)p.PesoLiquido) ?? 0m
                            }).ToList();

            // Sequencia is the column index after ordering by starting year and then season text,
            // so (2022,"1"), (2022,"2") and (2023,"1") become columns 0, 1 and 2.
            var safras = lavouras.GroupBy(l => new { l.IdAnoAgricola, l.AnoFormatado, l.AnoInicial, l.Safra })
                .OrderBy(g => g.Key.AnoInicial).ThenBy(g => g.Key.Safra)
                .Select((g, i) => new CustosPorSafraDTO.SafraDTO
                {
                    Sequencia = i,
                    IdAnoAgricola = g.Key.IdAnoAgricola,
                    AnoFormatado = g.Key.AnoFormatado,
                    NomeDaSafra = g.Key.Safra,
                    Area = g.Sum(l => l.Area),
                    ProducaoTotalEstimada = g.Sum(l => l.ProducaoEstimada),
                    ProducaoTotalEfetiva = g.Sum(l => l.ProducaoEfetiva)
                }).ToList();
            // A centre takes the column of its first field, so all of its postings fall in that
            // one season's column.
            var colunaPorCentro = lavouras.GroupBy(l => l.IdCentroDeCusto)
                .ToDictionary(g => g.Key, g => safras.First(s => s.IdAnoAgricola == g.First().IdAnoAgricola && s.NomeDaSafra == g.First().Safra).Sequencia);

            // Only the CustosEDespesas criterion adds the DESPESAS group.
            var grupos = criterios.CriterioDeApuracao == CustosPorSafraDTO.CriterioDeApuracaoCustosEDespesas
                ? new List<string> { "CUSTOS", "DESPESAS" } : new List<string> { "CUSTOS" };
            var idsCentros = colunaPorCentro.Keys.ToList();
            // The balances get one value slot per season column.
            var saldos = new SaldosPorContaContabil(Db.GetTable<ContaContabilEntity>().ToList(), safras.Count);
            // Realised postings on the fields' centres in the chosen DRE groups are summed as
            // debit minus credit, so debits of 500 and a credit of 120 give 380.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                              where partida.IdCentroDeCusto != null && idsCentros.Contains(partida.IdCentroDeCusto.Value)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && grupos.Contains(conta.GrupoDoDRE)
                              group partida by new { partida.IdContaContabil, IdCentroDeCusto = partida.IdCentroDeCusto.Value } into partidas
                              select new { partidas.Key.IdContaContabil, partidas.Key.IdCentroDeCusto, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) }).ToList();
            // Every centre in the results came from colunaPorCentro's keys, so the lookup always
            // finds its column.
            foreach (var movimento in movimentos) saldos.Soma(movimento.IdContaContabil, colunaPorCentro[movimento.IdCentroDeCusto], movimento.Valor);

            // An unknown crop leaves both the crop name and the unit of product null.
            var cultura = Db.GetTable<CulturaEntity>().FirstOrDefault(c => c.Id == filtro.IdCultura);
            return new CustosPorSafraDTO
            {
                NomeDaCultura = cultura == null ? null : cultura.Nome,
                Area = lavouras.Sum(l => l.Area),
                Producao = criterios.Producao == CustosPorSafraDTO.ProducaoEfetiva ? lavouras.Sum(l => l.ProducaoEfetiva) : lavouras.Sum(l => l.ProducaoEstimada),
                UnidadeDeProduto = cultura == null ? null : Db.GetTable<UnidadeDeMedidaEntity>().Where(u => u.Id == cultura.IdUnidadeDeMedida).Select(u => u.Abreviatura).FirstOrDefault(),
                CentrosDeCustos = string.Join(", ", lavouras.Select(l => l.NomeDoCentro).Where(n => n != null).Distinct().OrderBy(n => n)),
                Safras = safras,
                Grupos = arvore(saldos, null, criterios.Ordem)
            };
        }

        /// <summary>
        /// Recursive call that builds one tree level: the children of idContaMae for which saldos
        /// reports movement, each carrying its own subtree.
        /// </summary>
        private List<CustosPorSafraDTO.ItemDTO> arvore(SaldosPorContaContabil saldos, int? idContaMae, string ordem)
        {
            var itens = saldos.Filhas(idContaMae).Where(c => saldos.TemMovimento(c.Id)).Select(c =>
            {
                // Media averages the season columns and rounds to 2 places: columns of 100 and 250
                // give 175.00, and no columns gives 0.
                var valores = saldos.Valores(c);
                return new CustosPorSafraDTO.ItemDTO
                {
                    IdConta = c.Id,
                    Grau = c.Grau,
                    CodigoReduzido = c.CodigoReduzido,
                    Natureza = c.Natureza,
                    GrupoDeOrcamentoAgricola = c.GrupoDeOrcamentoAgricola,
                    NomeConta = c.Nome,
                    Valores = valores,
                    Media = valores.Length == 0 ? 0 : decimal.Round(valores.Average(), 2),
                    Itens = arvore(saldos, c.Id, ordem)
                };
            }).ToList();
            // Ordering applies within each level only; an order other than these two keeps the
            // order in which Filhas returned the accounts.
            if (ordem == CustosPorSafraDTO.OrdemAlfabetica) return itens.OrderBy(i => i.NomeConta).ToList();
            if (ordem == CustosPorSafraDTO.OrdemDeValor) return itens.OrderByDescending(i => i.Media).ToList();
            return itens;
        }
    }
}
