/*
 * Builds the variable-cost grid of one account for a budget year and season. The budget version is
 * found first, and without it nothing more is read. PrecosParaOrcamentoReader supplies the item
 * columns, whose Index links the prices to the coefficients. Each field of the season gets a
 * coefficient array filled from the version's stored rows by column index. The field's cost per
 * area and its total cost are derived from those coefficients.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The grid of the variable costs of an accounting account in the agricultural budget of a
    /// year and season: one column per active stock item whose group posts to the account, with
    /// its price; one row per field of the season, with the coefficient of use of each item, the
    /// cost per area unit and the field's total cost. Null when the year and season have no
    /// budget version.
    /// </summary>
    public class CustosVariaveisReader : BasicReader
    {
        public CustosVariaveisDTO ListaCustosVariaveis(FiltroOrcamentoAgricolaDTO filtro)
        {
            // The int? cast makes a year and season without a version yield null instead of 0.
            var idVersao = Db.GetTable<VersaoDeOrcamentoAgricolaEntity>()
                .Where(v => v.IdAnoAgricola == filtro.IdAnoAgricola && v.Safra == filtro.Safra)
                .Select(v => (int?)v.Id).FirstOrDefault();
            if (idVersao == null) return null;

            // The season is passed as text, matching the Safra text used to filter the fields
            // below.
            var precos = new PrecosParaOrcamentoReader().ConsultaPrecos(filtro.IdContaContabil, filtro.IdAnoAgricola, filtro.Safra.ToString());
            var colunas = precos.Itens.Select((item, indice) => new CustosVariaveisDTO.ColunaDTO
            {
                Index = indice,
                IdItemDeEstoque = item.IdItem,
                Descricao = item.Descricao,
                Unidade = item.Unidade,
                Preco = item.Preco
            }).ToList();

            var safra = filtro.Safra.ToString();
            // The left joins keep fields without a plot, crop or variety, with null names; rows
            // are ordered by plot code.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            where lavoura.IdAnoAgricola == filtro.IdAnoAgricola && lavoura.Safra == safra
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                            from talhao in talhoes.DefaultIfEmpty()
                            join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                            from cultura in culturas.DefaultIfEmpty()
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            orderby talhao.Codigo
                            select new CustosVariaveisDTO.ItemDTO
                            {
                                IdLavoura = lavoura.Id,
                                NomeDoTalhao = talhao.Nome,
                                NomeDaCultura = cultura.Nome,
                                NomeDaVariedade = variedade.Nome,
                                AreaDaLavoura = lavoura.Area
                            }).ToList();

            var custos = Db.GetTable<CustoVariavelDeLavouraEntity>()
                .Where(c => c.IdVersao == idVersao.Value && c.IdContaContabil == filtro.IdContaContabil)
                .Select(c => new { c.IdLavoura, c.IdItemDeEstoque, c.CoeficienteDeUso }).ToList();
            // This map from item id to column index needs each column to have an item id, and
            // ToDictionary throws if an id appears twice.
            var indices = colunas.ToDictionary(c => c.IdItemDeEstoque.Value, c => c.Index);
            foreach (var lavoura in lavouras)
            {
                // A fresh array per field, one slot per column, stays null where no coefficient is
                // stored.
                lavoura.Coeficientes = new decimal?[colunas.Count];
                // Stored rows without an item, or with an item that is not a column, are skipped;
                // if one item has several rows, the last one wins.
                foreach (var custo in custos.Where(c => c.IdLavoura == lavoura.IdLavoura && c.IdItemDeEstoque.HasValue && indices.ContainsKey(c.IdItemDeEstoque.Value)))
                    lavoura.Coeficientes[indices[custo.IdItemDeEstoque.Value]] = custo.CoeficienteDeUso;
                // A missing coefficient counts as zero, so coefficients 2 and null with prices 10
                // and 30 give a cost per area of 20.
                lavoura.CustoDaLavoura = colunas.Sum(c => (lavoura.Coeficientes[c.Index] ?? 0m) * c.Preco);
                // The total is the cost per area times the field's area, rounded to cents, so 20 ×
                // 12.5 gives 250.00.
                lavoura.CustoTotal = decimal.Round(lavoura.CustoDaLavoura * lavoura.AreaDaLavoura, 2);
            }

            return new CustosVariaveisDTO
            {
                IdVersao = idVersao.Value,
                IdContaContabil = filtro.IdContaContabil,
                NomeDaContaContabil = precos.NomeDaContaContabil,
                UnidadeDeArea = "ha",
                Itens = lavouras,
                Colunas = colunas
            };
        }
    }
}
