/*
 * Loads crop balance rows from a database view, turns null money and production columns into zero,
 * and derives per-row productivity, total cost, revenue share and margins. The method first
 * materializes the projection into a list, then sums field production per group of agricultural
 * year, harvest, crop name and business unit. It then walks the same list again, splitting each
 * business unit's gross revenue and deductions by the row's share of its group production. All
 * derived values are written into the DTO instances that are returned.
 */
using DataAccess.DBView;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class BalancoDeLavouraReader : BasicReader
    {
        public List<BalancoDeLavouraDTO> ListaBalancos()
        {
            // ToList runs the query once, so both later passes read the same in-memory objects,
            // and the values set in the loop stay on the returned items.
            var query = Db.GetTable<BalancoDeLavouraDBView>().Select(balanco =>
                new BalancoDeLavouraDTO
                {
                    AnoAgricola = balanco.AnoAgricola,
                    AreaDaLavoura = balanco.AreaDaLavoura,
                    CodigoDoTalhao = balanco.CodigoDoTalhao,
                    CustosFixos = balanco.CustosFixos ?? 0,
                    CustosVariaveis = balanco.CustosVariaveis ?? 0,
                    DataDePlantioFinal = balanco.DataDePlantioFinal,
                    DataDePlantioInicial = balanco.DataDePlantioInicial,
                    DeducoesDasReceitasDaUnidadeDeNegocio = balanco.DeducoesDasReceitasDaUnidadeDeNegocio ?? 0,
                    IdFazenda = balanco.IdFazenda,
                    IdUnidadeDeNegocio = balanco.IdUnidadeDeNegocio,
                    NomeDaCultura = balanco.NomeDaCultura,
                    NomeDaFazenda = balanco.NomeDaFazenda,
                    NomeDaVariedade = balanco.NomeDaVariedade,
                    ProducaoDaFazenda = balanco.ProducaoDaFazenda ?? 0,
                    ProducaoDaLavoura = balanco.ProducaoDaLavoura ?? 0,
                    ReceitaBrutaDaUnidadeDeNegocio = balanco.ReceitaBrutaDaUnidadeDeNegocio ?? 0,
                    Safra = balanco.Safra
                }
            ).ToList();

            // The anonymous-type key compares by value, so the lookup built from a fresh key
            // inside the loop finds the matching group.
            var producoes = query.GroupBy(balanco => new { balanco.AnoAgricola, balanco.Safra, balanco.NomeDaCultura, balanco.IdUnidadeDeNegocio })
                .Select(grupo => new
                {
                    grupo.Key.AnoAgricola,
                    grupo.Key.Safra,
                    grupo.Key.NomeDaCultura,
                    grupo.Key.IdUnidadeDeNegocio,
                    Producao = grupo.Sum(b => b.ProducaoDaLavoura)
                }).ToDictionary(u => new
                {
                    u.AnoAgricola,
                    u.Safra,
                    u.NomeDaCultura,
                    u.IdUnidadeDeNegocio
                });

            foreach (var balanco in query)
            {
                // Production per unit of area, rounded to two decimals, e.g. 1234 over 10 gives
                // 123.40; zero area yields 0 rather than dividing by zero.
                balanco.Produtividade = balanco.AreaDaLavoura == 0 ? 0 : decimal.Round(balanco.ProducaoDaLavoura / balanco.AreaDaLavoura, 2);
                balanco.CustoTotal = balanco.CustosVariaveis + balanco.CustosFixos;
                var balancoProducao = new
                {
                    balanco.AnoAgricola,
                    balanco.Safra,
                    balanco.NomeDaCultura,
                    balanco.IdUnidadeDeNegocio
                };

                if (!producoes.ContainsKey(balancoProducao))
                    continue;

                var producaoGrupo = producoes[balancoProducao];
                // Row's fraction of its group's production, e.g. 300 of 1200 gives 0.25, so unit
                // revenue 10000 becomes 2500.00; a zero group total gives 0.
                var rateio = producaoGrupo.Producao == 0 ? 0 : ((decimal)balanco.ProducaoDaLavoura / producaoGrupo.Producao);

                balanco.ReceitaBruta = decimal.Round(balanco.ReceitaBrutaDaUnidadeDeNegocio * rateio, 2);
                balanco.DeducoesDasReceitas = decimal.Round(balanco.DeducoesDasReceitasDaUnidadeDeNegocio * rateio, 2);
                balanco.ReceitaLiquida = balanco.ReceitaBruta - balanco.DeducoesDasReceitas;
                // Margins cascade: net revenue minus variable costs, then minus fixed costs.
                balanco.MargemDeContribuicao = balanco.ReceitaLiquida - balanco.CustosVariaveis;
                balanco.MargemLiquida = balanco.MargemDeContribuicao - balanco.CustosFixos;
                // Net margin over gross revenue, e.g. 500 over 2500 gives 0.20; zero revenue
                // yields 0.
                balanco.RentabilidadeDaReceita = balanco.ReceitaBruta == 0 ? 0 : decimal.Round(balanco.MargemLiquida / balanco.ReceitaBruta, 2);
            }

            return query;
        }
    }
}
