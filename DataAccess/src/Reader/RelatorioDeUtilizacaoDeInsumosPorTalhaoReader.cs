/*
 * Reports the inputs applied on the fields of one agricultural year and season. A grouped subquery
 * sums quantity and value per field and input, and the database then joins those sums to the
 * descriptive tables and sorts them. The quantity per area is computed in memory on the
 * materialized rows.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.entity;
using Domain.view;

namespace DataAccess.Reader
{
    /// <summary>
    /// The inputs applied on each field of an agricultural year and season, summed by field and
    /// input from the application sheets, with the quantity per area of the field.
    /// </summary>
    public class RelatorioDeUtilizacaoDeInsumosPorTalhaoReader : BasicReader
    {
        public List<ViewInsumoUtilizadoPorLavoura> Consulta(int idAnoAgricola, string safra)
        {
            // This query is not run yet: it is composed into the next one, so grouping and joining
            // happen in a single database round trip. Only applications whose field belongs to the
            // given year and season are summed.
            var somas = from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                        join lavoura in Db.GetTable<Lavoura>() on aplicacao.IdLavoura equals lavoura.Id
                        where lavoura.IdAnoAgricola == idAnoAgricola && lavoura.Safra == safra
                        group aplicacao by new { aplicacao.IdLavoura, aplicacao.IdItemDeEstoque } into grupo
                        select new { grupo.Key.IdLavoura, grupo.Key.IdItemDeEstoque, Quantidade = grupo.Sum(a => a.QuantidadeTotal), Valor = grupo.Sum(a => a.ValorTotal) };

            // The field is joined again as an inner join to reach its area and related rows. Farm,
            // plot, crop, item and unit are optional, so a missing one leaves its name empty
            // instead of dropping the line. The unit can only be found when the item is.
            var linhas = (from soma in somas
                          join lavoura in Db.GetTable<Lavoura>() on soma.IdLavoura equals lavoura.Id
                          join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id into fazendas
                          from fazenda in fazendas.DefaultIfEmpty()
                          join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                          from talhao in talhoes.DefaultIfEmpty()
                          join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id into culturas
                          from cultura in culturas.DefaultIfEmpty()
                          join item in Db.GetTable<ItemDeEstoqueEntity>() on soma.IdItemDeEstoque equals item.Id into itens
                          from item in itens.DefaultIfEmpty()
                          join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                          from unidade in unidades.DefaultIfEmpty()
                          orderby fazenda.Nome, talhao.Codigo, item.Nome
                          select new ViewInsumoUtilizadoPorLavoura
                          {
                              IdLavoura = soma.IdLavoura,
                              NomeDaFazenda = fazenda.Nome,
                              CodigoDoTalhao = talhao.Codigo,
                              NomeDoTalhao = talhao.Nome,
                              NomeDaCultura = cultura.Nome,
                              AreaDaLavoura = lavoura.Area,
                              IdItemDeEstoque = soma.IdItemDeEstoque,
                              NomeDoItemDeEstoque = item.Nome,
                              AbreviaturaDaUnidadeDeMedida = unidade.Abreviatura,
                              Quantidade = soma.Quantidade,
                              Valor = soma.Valor
                          }).ToList();

            // A field with zero area gets 0 instead of a division by zero. Otherwise the result is
            // rounded to four decimals, so 100 over an area of 3 gives 33.3333.
            foreach (var linha in linhas)
                linha.QuantidadePorArea = linha.AreaDaLavoura == 0m ? 0m : decimal.Round(linha.Quantidade / linha.AreaDaLavoura, 4);
            return linhas;
        }
    }
}
