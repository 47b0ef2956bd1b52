/*
 * Builds a crop's production matrix from reception tickets in three queries. The first sums clean
 * and dry weight per field and stock item. The second loads those items as the columns (types),
 * sorted by name. The third loads the fields with their year, farm, plot and variety. Each field
 * then gets an array whose positions line up with the order of the types list.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Production of the fields of a crop by product type: the types are the stock items the
    /// fields' reception tickets brought in, and each field gets, in the order of the types, the
    /// clean and dry weight it produced of each.
    /// </summary>
    public class ProducaoPorTipoReader : BasicReader
    {
        public ProducaoPorTipoDTO Consulta(FiltroDeProducaoPorTipoDTO filtro)
        {
            // Null id lists become empty lists, so switching a filter on without ids gives no
            // rows.
            var anos = filtro.IdsAnosAgricolas ?? new List<int>();
            var fazendas = filtro.IdsFazendas ?? new List<int>();
            var query = from romaneio in Db.GetTable<RomaneioDeEntradaEntity>()
                        join lavoura in Db.GetTable<Lavoura>() on romaneio.IdLavoura equals lavoura.Id
                        where lavoura.IdCultura == filtro.IdCultura
                        select new { romaneio, lavoura };
            // Year and farm filters are added only when their flags are set; otherwise every year
            // and farm of the crop counts.
            if (filtro.IsFiltrarAnosAgricolas)
                query = query.Where(r => anos.Contains(r.lavoura.IdAnoAgricola));
            if (filtro.IsFiltrarFazendas)
                query = query.Where(r => fazendas.Contains(r.lavoura.IdFazenda));

            // Grouping happens in the database, giving one row per field and item pair with the
            // weights of all its tickets added together.
            var producoes = (from r in query
                             group r.romaneio by new { IdLavoura = r.lavoura.Id, r.romaneio.IdItemDeEstoque } into g
                             select new { g.Key.IdLavoura, g.Key.IdItemDeEstoque, Peso = g.Sum(x => x.PesoLimpoESeco) }).ToList();

            var idsItens = producoes.Select(p => p.IdItemDeEstoque).Distinct().ToList();
            // Sequencia is assigned in memory after sorting by name, so it runs 0, 1, 2 and
            // matches the position of each type in the list.
            var tipos = Db.GetTable<ItemDeEstoqueEntity>().Where(i => idsItens.Contains(i.Id)).OrderBy(i => i.Nome)
                .Select(i => new { i.Id, i.Nome }).ToList()
                .Select((i, indice) => new ProducaoPorTipoDTO.Tipo { Sequencia = indice, IdItemDeEstoque = i.Id, NomeDoItemDeEstoque = i.Nome })
                .ToList();

            // Only fields that have at least one matching ticket get a line.
            var idsLavouras = producoes.Select(p => p.IdLavoura).Distinct().ToList();
            // Year, farm and plot are inner joins, so a field missing any of them drops out.
            // Variety is a left join, so NomeDaVariedade may be null. Lines are ordered by the
            // year's start, then farm name, then plot code.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                            from variedade in variedades.DefaultIfEmpty()
                            where idsLavouras.Contains(lavoura.Id)
                            orderby ano.AnoInicial, fazenda.Nome, talhao.Codigo
                            select new ProducaoPorTipoDTO.Item
                            {
                                IdLavoura = lavoura.Id,
                                IdAnoAgricola = lavoura.IdAnoAgricola,
                                IdFazenda = lavoura.IdFazenda,
                                IdTalhao = lavoura.IdTalhao,
                                IdVariedade = lavoura.IdVariedade,
                                AnoFormatado = ano.AnoFormatado,
                                NomeDaFazenda = fazenda.Nome,
                                CodigoDoTalhao = talhao.Codigo,
                                NomeDoTalhao = talhao.Nome,
                                NomeDaVariedade = variedade.Nome
                            }).ToList();
            // Producoes[i] is the weight for tipos[i]. With types [A, B] and a field that produced
            // only 100 of B, the array is [0, 100].
            foreach (var lavoura in lavouras)
                lavoura.Producoes = tipos.Select(t => producoes.Where(p => p.IdLavoura == lavoura.IdLavoura && p.IdItemDeEstoque == t.IdItemDeEstoque).Sum(p => p.Peso)).ToArray();

            return new ProducaoPorTipoDTO { Tipos = tipos, Itens = lavouras };
        }
    }
}
