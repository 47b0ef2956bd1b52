/*
 * Builds a table of inputs applied on fields in one filtered query over applications, sheets,
 * fields and items. From those rows it loads the fields as columns, each with its index, and the
 * items as rows. It then fills, in memory, each item's dose array at the fields' indexes and
 * computes an area-weighted average per item.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The table of the inputs applied on the fields of an agricultural year and season (of the
    /// crops, farms and stock groups of the filter, and in its period when asked): one column per
    /// field, one row per input with the dose applied per area on each field (the sum of the
    /// sheets' doses) and its average weighted by the applied areas.
    /// </summary>
    public class QuadroDeInsumosAplicadosReader : BasicReader
    {
        public QuadroDeInsumosAplicadosDTO Consulta(FiltroDoQuadroDeInsumosAplicadosDTO filtro)
        {
            // Applications join sheet, field and item with inner joins, so one missing any of them
            // is left out. Year and season are taken from the field.
            var aplicacoes = from aplicacao in Db.GetTable<AplicacaoDeInsumoEntity>()
                             join ficha in Db.GetTable<FichaDeAplicacaoDeInsumosEntity>() on aplicacao.IdFicha equals ficha.Id
                             join lavoura in Db.GetTable<Lavoura>() on aplicacao.IdLavoura equals lavoura.Id
                             join item in Db.GetTable<ItemDeEstoqueEntity>() on aplicacao.IdItemDeEstoque equals item.Id
                             where lavoura.IdAnoAgricola == filtro.IdAnoAgricola && lavoura.Safra == filtro.Safra
                             select new { aplicacao, ficha.DataDaAplicacao, lavoura.IdCultura, lavoura.IdFazenda, item.IdGrupo };
            // Each filter needs both its flag and a non-null list. A flag with a null list filters
            // nothing, while a flag with an empty list removes every row.
            if (filtro.IsFiltrarCulturas && filtro.IdsCulturas != null)
                aplicacoes = aplicacoes.Where(a => filtro.IdsCulturas.Contains(a.IdCultura));
            if (filtro.IsFiltrarFazendas && filtro.IdsFazendas != null)
                aplicacoes = aplicacoes.Where(a => filtro.IdsFazendas.Contains(a.IdFazenda));
            if (filtro.IsFiltrarGruposDeEstoque && filtro.IdsGruposDeEstoque != null)
                aplicacoes = aplicacoes.Where(a => filtro.IdsGruposDeEstoque.Contains(a.IdGrupo));
            if (filtro.IsFiltrarPeriodo && filtro.Periodo != null)
            {
                // The period covers whole days: from 1 to 31 March becomes at or after 1 March and
                // before 1 April.
                var inicio = filtro.Periodo.DataInicial.Date;
                var fim = filtro.Periodo.DataFinal.Date.AddDays(1);
                aplicacoes = aplicacoes.Where(a => a.DataDaAplicacao >= inicio && a.DataDaAplicacao < fim);
            }
            // Only field, item, dose and area are brought into memory; the steps below work on
            // this list.
            var lista = aplicacoes.Select(a => new { a.aplicacao.IdLavoura, a.aplicacao.IdItemDeEstoque, a.aplicacao.Dose, a.aplicacao.Area }).ToList();

            var idsLavouras = lista.Select(a => a.IdLavoura).Distinct().ToList();
            // Columns are ordered by plot code, then field id. The plot is a left join, so a field
            // with no plot has a null code. Sequencia is the column index from 0, assigned after
            // ToList.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            where idsLavouras.Contains(lavoura.Id)
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id into talhoes
                            from talhao in talhoes.DefaultIfEmpty()
                            orderby talhao.Codigo, lavoura.Id
                            select new { lavoura.Id, talhao.Codigo, lavoura.Area }).ToList()
                           .Select((l, indice) => new QuadroDeInsumosAplicadosDTO.Lavoura { Sequencia = indice, IdLavoura = l.Id, CodigoDoTalhao = l.Codigo, Area = l.Area })
                           .ToList();
            // Maps each field id to its column index. Every field in the list has an entry,
            // because the columns come from the same ids.
            var colunas = lavouras.ToDictionary(l => l.IdLavoura, l => l.Sequencia);

            var idsItens = lista.Select(a => a.IdItemDeEstoque).Distinct().ToList();
            // Rows are ordered by item name. An item with no unit gets a null abbreviation.
            var itensDeEstoque = (from item in Db.GetTable<ItemDeEstoqueEntity>()
                                  where idsItens.Contains(item.Id)
                                  join unidade in Db.GetTable<UnidadeDeMedidaEntity>() on item.IdUnidade equals unidade.Id into unidades
                                  from unidade in unidades.DefaultIfEmpty()
                                  orderby item.Nome
                                  select new { item.Id, item.Nome, unidade.Abreviatura }).ToList();

            var itens = new List<QuadroDeInsumosAplicadosDTO.Item>();
            foreach (var itemDeEstoque in itensDeEstoque)
            {
                var doItem = lista.Where(a => a.IdItemDeEstoque == itemDeEstoque.Id).ToList();
                // One slot per field. A field where the item was not applied keeps 0.
                var doses = new decimal[lavouras.Count];
                foreach (var aplicacao in doItem)
                    doses[colunas[aplicacao.IdLavoura]] += aplicacao.Dose;
                // The weights are each application's own area. For example, dose 2 on 10 ha and
                // dose 4 on 30 ha average (20 + 120) / 40 = 3.5. The result is rounded to four
                // places and is 0 when the total area is 0.
                var area = doItem.Sum(a => a.Area);
                itens.Add(new QuadroDeInsumosAplicadosDTO.Item
                {
                    IdItemDeEstoque = itemDeEstoque.Id,
                    NomeDoItemDeEstoque = itemDeEstoque.Nome,
                    AbreviaturaDaUnidadeDeMedida = itemDeEstoque.Abreviatura,
                    Doses = doses,
                    DoseMediaPonderada = area == 0m ? 0m : decimal.Round(doItem.Sum(a => a.Dose * a.Area) / area, 4)
                });
            }
            return new QuadroDeInsumosAplicadosDTO { Lavouras = lavouras, Itens = itens };
        }
    }
}
