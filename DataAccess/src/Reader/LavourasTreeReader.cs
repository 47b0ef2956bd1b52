/*
 * Turns an agricultural year's fields into a three-level tree of farms, plots and fields. One
 * query loads flat rows that are already sorted, and in-memory grouping then nests them. Sibling
 * nodes follow the query's order because LINQ to Objects GroupBy keeps keys in order of first
 * appearance and keeps the elements' order within each group.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using Domain.ControleAgricola.Views;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Builds the tree of an agricultural year's fields: farms, under each its plots, under each
    /// plot its fields (season and crop).
    /// </summary>
    public class LavourasTreeReader : BasicReader
    {
        public List<Tree> Consulta(int idAnoAgricola)
        {
            // A field whose farm, plot or crop is missing is dropped by the inner joins. ToList
            // brings the rows into memory so that the grouping below runs there.
            var lavouras = (from lavoura in Db.GetTable<Lavoura>()
                            join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                            join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                            join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                            where lavoura.IdAnoAgricola == idAnoAgricola
                            orderby fazenda.Nome, talhao.Codigo, lavoura.Safra, cultura.Nome
                            select new
                            {
                                lavoura.Id,
                                lavoura.Safra,
                                NomeDaCultura = cultura.Nome,
                                IdFazenda = fazenda.Id,
                                NomeDaFazenda = fazenda.Nome,
                                IdTalhao = talhao.Id,
                                talhao.Codigo,
                                NomeDoTalhao = talhao.Nome
                            }).ToList();

            var arvore = new List<Tree>();
            // Anonymous-type keys compare by value, so all rows of one farm fall into one group.
            // Farms come out in name order.
            foreach (var fazenda in lavouras.GroupBy(l => new { l.IdFazenda, l.NomeDaFazenda }))
            {
                // Farm, plot and field ids all go into the same Tree id slot, so an id alone does
                // not tell which level a node belongs to.
                var noFazenda = new Tree(fazenda.Key.IdFazenda, fazenda.Key.NomeDaFazenda);
                foreach (var talhao in fazenda.GroupBy(l => new { l.IdTalhao, l.Codigo, l.NomeDoTalhao }))
                {
                    // A plot's label is its code and name separated by a space, e.g. code "T01"
                    // and name "Norte" give "T01 Norte".
                    var noTalhao = new Tree(talhao.Key.IdTalhao, talhao.Key.Codigo + " " + talhao.Key.NomeDoTalhao);
                    // Each leaf is labelled with season and crop, e.g. season "1" and crop "Soja"
                    // give "1 - Soja".
                    noTalhao.Nodes.AddRange(talhao.Select(l => new Tree(l.Id, l.Safra + " - " + l.NomeDaCultura)));
                    noFazenda.Nodes.Add(noTalhao);
                }
                arvore.Add(noFazenda);
            }
            return arvore;
        }
    }
}
