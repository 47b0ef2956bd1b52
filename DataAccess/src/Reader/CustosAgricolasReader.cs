/*
 * Gathers the fields of the chosen year and crop, optionally limited to some companies, with their
 * area and their estimated and actual production. It sums the realised postings on their cost
 * centres per account and feeds those sums into a SaldosPorContaContabil. Items read their value
 * back from it, and the tree walk uses it to decide which accounts to show. Values per area, per
 * unit produced and as a share of the total are then derived, and every level is ordered as the
 * filter asks.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class CustosAgricolasReader : BasicReader
    {
        /// <summary>
        /// The realised costs (DRE group CUSTOS, with DESPESAS when the criterion says so) posted to
        /// the cost centres of the crop's fields of the year, by account as a tree or as the list of
        /// the accounts that received postings, each with its value per area, per unit produced
        /// (estimated: area times expected yield; actual: net weight of the weighings) and share of
        /// the total cost.
        /// </summary>
        public CustosAgricolasDTO Consulta(FiltroDeCustosAgricolasDTO filtro)
        {
            // A null or empty company list turns the company filter off. The flag is worked out
            // once, so the query receives a constant condition.
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var filtrarEmpresas = idsEmpresas.Any();
            // A field without a matching cost centre is kept by the left join, with a null centre
            // name. Estimated production is area times yield, so 50 times 60 gives 3000. Actual
            // production is the net weight of the field's weighings that were not cancelled, and 0
            // when there are none.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join centro in Db.GetTable<CentroDeCustoEntity>() on lavoura.IdCentroDeCusto equals centro.Id into centros
                            from centro in centros.DefaultIfEmpty()
                            where lavoura.IdAnoAgricola == filtro.IdAnoAgricola && lavoura.IdCultura == filtro.IdCultura
                                  && (!filtrarEmpresas || idsEmpresas.Contains(lavoura.IdEmpresa))
                            select new
                            {
                                lavoura.IdCentroDeCusto,
                                NomeDoCentro = centro.Nome,
                                lavoura.Area,
                                ProducaoEstimada = lavoura.Area * lavoura.Produtividade,
                                ProducaoEfetiva = Db.GetTable<PesagemEntity>().Where(p => p.IdLavoura == lavoura.Id && p.DataEHoraDoCancelamento == null).Sum(p => (decimal?)p.PesoLiquido) ?? 0m
                            }).ToList();

            // The costs-and-expenses criterion adds the DESPESAS group of the DRE. Any other value
            // keeps only CUSTOS.
            var grupos = filtro.CriterioDeApuracao == CustosAgricolasDTO.CriterioDeApuracaoCustosEDespesas
                ? new List<string> { "CUSTOS", "DESPESAS" } : new List<string> { "CUSTOS" };
            // Several fields may share a cost centre, so the ids are made distinct. When no field
            // matches, this list is empty and so are the postings below.
            var idsCentros = lavouras.Select(l => l.IdCentroDeCusto).Distinct().ToList();
            var saldos = new SaldosPorContaContabil(Db.GetTable<ContaContabilEntity>().ToList(), 1);
            // Skips postings without a cost centre and forecasts, whether the entry or the posting
            // is the forecast. Debits add and any other nature subtracts, so a debit of 1000 and a
            // credit of 200 on one account give 800.
            var movimentos = (from partida in Db.GetTable<PartidaContabilEntity>()
                              join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                              join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                              where partida.IdCentroDeCusto != null && idsCentros.Contains(partida.IdCentroDeCusto.Value)
                                    && !lancamento.IsPrevisao && !partida.IsPrevisao && grupos.Contains(conta.GrupoDoDRE)
                              group partida by partida.IdContaContabil into partidas
                              select new { IdConta = partidas.Key, Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor) }).ToList();
            // Each account's sum goes into column 0 of the balances, which item later reads back
            // through Valores(conta)[0].
            foreach (var movimento in movimentos) saldos.Soma(movimento.IdConta, 0, movimento.Valor);

            var area = lavouras.Sum(l => l.Area);
            var producao = filtro.Producao == CustosAgricolasDTO.ProducaoEfetiva ? lavouras.Sum(l => l.ProducaoEfetiva) : lavouras.Sum(l => l.ProducaoEstimada);
            var idsAnaliticas = movimentos.Select(m => m.IdConta).ToList();
            // The total used for percentages is the sum over the accounts that received postings
            // directly.
            var total = movimentos.Sum(m => m.Valor);

            List<CustosAgricolasDTO.Item> itens;
            // The flat list holds only accounts with direct postings. The tree starts from the
            // top-level accounts.
            if (filtro.Hierarquia == CustosAgricolasDTO.SemHierarquia)
                itens = saldos.Contas.Where(c => idsAnaliticas.Contains(c.Id)).Select(c => item(saldos, c, area, producao, total, null)).ToList();
            else
                itens = arvore(saldos, null, area, producao, total);

            // A missing year or crop leaves its name, and the product unit, null instead of
            // failing.
            var ano = Db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.Id == filtro.IdAnoAgricola);
            var cultura = Db.GetTable<CulturaEntity>().FirstOrDefault(c => c.Id == filtro.IdCultura);
            return new CustosAgricolasDTO
            {
                AnoFormatado = ano == null ? null : ano.AnoFormatado,
                NomeDaCultura = cultura == null ? null : cultura.Nome,
                Area = area,
                Producao = producao,
                UnidadeDeProduto = cultura == null ? null : Db.GetTable<UnidadeDeMedidaEntity>().Where(u => u.Id == cultura.IdUnidadeDeMedida).Select(u => u.Abreviatura).FirstOrDefault(),
                CentrosDeCustos = string.Join(", ", lavouras.Select(l => l.NomeDoCentro).Where(n => n != null).Distinct().OrderBy(n => n)),
                Grupos = ordena(itens, filtro.Ordem)
            };
        }

        /// <summary>
        /// Takes the children of idContaMae, where null means the top level, keeps those for which
        /// TemMovimento holds, and builds each one's subtree first.
        /// </summary>
        private List<CustosAgricolasDTO.Item> arvore(SaldosPorContaContabil saldos, int? idContaMae, decimal area, decimal producao, decimal total)
        {
            return saldos.Filhas(idContaMae).Where(c => saldos.TemMovimento(c.Id))
                .Select(c => item(saldos, c, area, producao, total, arvore(saldos, c.Id, area, producao, total))).ToList();
        }

        /// <summary>
        /// Each division is guarded against zero. A value of 12000 over an area of 100 gives
        /// 120.00, and 12000 times 100 over a total of 48000 gives 25.00 percent.
        /// </summary>
        private static CustosAgricolasDTO.Item item(SaldosPorContaContabil saldos, ContaContabilEntity conta, decimal area, decimal producao, decimal total, List<CustosAgricolasDTO.Item> itens)
        {
            var valor = saldos.Valores(conta)[0];
            return new CustosAgricolasDTO.Item
            {
                IdConta = conta.Id,
                Grau = conta.Grau,
                CodigoReduzido = conta.CodigoReduzido,
                Natureza = conta.Natureza,
                GrupoDeOrcamentoAgricola = conta.GrupoDeOrcamentoAgricola,
                NomeConta = conta.Nome,
                ValorTotal = valor,
                ValorPorUnidadeDeArea = area == 0 ? 0 : decimal.Round(valor / area, 2),
                ValorPorUnidadeProduzida = producao == 0 ? 0 : decimal.Round(valor / producao, 2),
                PercentagemDoCustoTotal = total == 0 ? 0 : decimal.Round(valor * 100 / total, 2),
                Itens = itens ?? new List<CustosAgricolasDTO.Item>()
            };
        }

        /// <summary>
        /// Sorts the children first, then the level itself. An unknown order keeps the order in
        /// which the items were built.
        /// </summary>
        private static List<CustosAgricolasDTO.Item> ordena(List<CustosAgricolasDTO.Item> itens, string ordem)
        {
            foreach (var item in itens) item.Itens = ordena(item.Itens, ordem);
            if (ordem == CustosAgricolasDTO.OrdemAlfabetica) return itens.OrderBy(i => i.NomeConta).ToList();
            if (ordem == CustosAgricolasDTO.OrdemDeValor) return itens.OrderByDescending(i => i.ValorTotal).ToList();
            return itens;
        }
    }
}
