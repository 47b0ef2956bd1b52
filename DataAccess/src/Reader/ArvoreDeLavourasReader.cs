/*
 * Returns the fields as one flat list of rows, sorted in the order the tree levels need: year,
 * farm, plot, season and crop. Each row carries the ids and names of every level.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The fields of every agricultural year, newest year first, then by farm, plot, season and
    /// crop.
    /// </summary>
    public class ArvoreDeLavourasReader : BasicReader
    {
        /// <summary>
        /// With no fields, Itens is an empty list.
        /// </summary>
        public ArvoreDeLavourasDTO Cria()
        {
            // The variety is a left join: a field with no variety row is kept, with
            // NomeDaVariedade null. A missing year, farm, plot or crop row drops the field. The
            // database sorts by AnoInicial descending, then farm name, plot code, season and crop
            // name. The plot is therefore ordered by code, not by the name also returned.
            var itens = from lavoura in Db.GetTable<Lavoura>()
                        join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                        join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                        join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                        join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                        join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                        from variedade in variedades.DefaultIfEmpty()
                        orderby ano.AnoInicial descending, fazenda.Nome, talhao.Codigo, lavoura.Safra, cultura.Nome
                        select new ArvoreDeLavourasDTO.Item
                        {
                            IdLavoura = lavoura.Id,
                            IdAnoAgricola = lavoura.IdAnoAgricola,
                            NomeDoAnoAgricola = ano.AnoFormatado,
                            Safra = lavoura.Safra,
                            IdFazenda = lavoura.IdFazenda,
                            NomeDaFazenda = fazenda.Nome,
                            IdTalhao = lavoura.IdTalhao,
                            CodigoDoTalhao = talhao.Codigo,
                            NomeDoTalhao = talhao.Nome,
                            IdCultura = lavoura.IdCultura,
                            NomeDaCultura = cultura.Nome,
                            NomeDaVariedade = variedade.Nome,
                            Area = lavoura.Area
                        };
            // The query is deferred until this ToList, so it runs once, here.
            return new ArvoreDeLavourasDTO { Itens = itens.ToList() };
        }
    }
}
