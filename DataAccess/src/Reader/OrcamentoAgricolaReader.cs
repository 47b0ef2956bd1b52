/*
 * Finds the version of the year and season first, then sums the area of that season's fields, then
 * groups the version's variable costs by account and divides each sum by the area.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The agricultural budget of a year and season: the variable costs of its version summed
    /// by accounting account, in total and per area unit of the season's fields; null when the
    /// year and season have no version.
    /// </summary>
    public class OrcamentoAgricolaReader : BasicReader
    {
        public OrcamentoAgricolaDTO ConsultaOrcamento(FiltroOrcamentoAgricolaDTO filtro)
        {
            // The cast to int? makes a year and season with no version give null instead of 0.
            var idVersao = Db.GetTable<VersaoDeOrcamentoAgricolaEntity>()
                .Where(v => v.IdAnoAgricola == filtro.IdAnoAgricola && v.Safra == filtro.Safra)
                .Select(v => (int?)v.Id).FirstOrDefault();
            if (idVersao == null) return null;

            var safra = filtro.Safra.ToString();
            // Fields store the season as text, so it is compared as a string; with no fields the
            // nullable sum is null and becomes 0.
            var area = Db.GetTable<Lavoura>().Where(l => l.IdAnoAgricola == filtro.IdAnoAgricola && l.Safra == safra).Sum(l => (decimal?)l.Area) ?? 0m;

            // The left join keeps the costs whose account id has no matching account as an item of
            // their own.
            var itens = (from custo in Db.GetTable<CustoVariavelDeLavouraEntity>()
                         where custo.IdVersao == idVersao.Value
                         group custo by custo.IdContaContabil into grupo
                         join conta in Db.GetTable<ContaContabilEntity>() on grupo.Key equals conta.Id into contas
                         from conta in contas.DefaultIfEmpty()
                         orderby conta.Classificacao
                         select new OrcamentoAgricolaDTO.ItemDTO
                         {
                             IdConta = grupo.Key,
                             TipoDeCustoVariavel = conta.TipoDeCustoVariavel,
                             Descricao = conta.Nome,
                             Valor = grupo.Sum(c => c.CustoVariavelTotal)
                         }).ToList();
            // For example, 1500 over 120 ha gives 12.50; zero area gives 0 instead of dividing by
            // zero.
            foreach (var item in itens)
                item.ValorPorUnidade = area == 0m ? 0m : decimal.Round(item.Valor / area, 2);

            return new OrcamentoAgricolaDTO
            {
                IdVersao = idVersao.Value,
                UnidadeDeArea = "ha",
                Itens = itens
            };
        }
    }
}
