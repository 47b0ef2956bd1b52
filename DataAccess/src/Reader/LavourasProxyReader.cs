/*
 * Builds one query over the fields, joined to their farm, plot, crop and agricultural year and,
 * optionally, to their cost centre and variety. Every public method narrows that same query with
 * its own filter before running it, so each list keeps the query's order: start year of the
 * agricultural year, season, farm name, plot code. Nothing reaches the database until ToList or
 * FirstOrDefault runs. Farm, plot, crop and year are inner joins, so no method here returns a
 * field that lacks any of them.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.Proxy;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads fields (lavouras) as light proxies carrying the names of their farm, plot, crop and
    /// variety, for pickers and lists.
    /// </summary>
    public class LavourasProxyReader : BasicReader
    {
        /// <summary>
        /// Each read of the property builds a new query that has not run yet, so callers can add
        /// Where clauses to it and it still runs as one query.
        /// </summary>
        private IQueryable<LavouraProxy> QueryLavouras
        {
            get
            {
                // Cost centre and variety are left joins. A field without them is still listed,
                // with NomeDaVariedade null and IsCentroDeCustoAtivo false.
                return from lavoura in Db.GetTable<Lavoura>()
                       join fazenda in Db.GetTable<Fazenda>() on lavoura.IdFazenda equals fazenda.Id
                       join talhao in Db.GetTable<Talhao>() on lavoura.IdTalhao equals talhao.Id
                       join cultura in Db.GetTable<CulturaEntity>() on lavoura.IdCultura equals cultura.Id
                       join ano in Db.GetTable<AnoAgricolaEntity>() on lavoura.IdAnoAgricola equals ano.Id
                       join centro in Db.GetTable<CentroDeCustoEntity>() on lavoura.IdCentroDeCusto equals centro.Id into centros
                       from centro in centros.DefaultIfEmpty()
                       join variedade in Db.GetTable<VariedadeEntity>() on lavoura.IdVariedade equals variedade.Id into variedades
                       from variedade in variedades.DefaultIfEmpty()
                       orderby ano.AnoInicial, lavoura.Safra, fazenda.Nome, talhao.Codigo
                       select new LavouraProxy
                       {
                           // Situacao is the active flag turned into the text "ATIVA" or "INATIVA"
                           // for display. IsLavouraAtiva keeps the boolean that the filters below
                           // test. IsCentroDeCustoAtivo checks centro for null first because of
                           // the left join.
                           Id = lavoura.Id,
                           IdAnoAgricola = lavoura.IdAnoAgricola,
                           IdFazenda = lavoura.IdFazenda,
                           IdTalhao = lavoura.IdTalhao,
                           IdCentroDeCusto = lavoura.IdCentroDeCusto,
                           Area = lavoura.Area,
                           IdCultura = lavoura.IdCultura,
                           IdVariedade = lavoura.IdVariedade,
                           IdEmpresa = lavoura.IdEmpresa,
                           Situacao = lavoura.Situacao ? "ATIVA" : "INATIVA",
                           NomeDaFazenda = fazenda.Nome,
                           CodigoDoTalhao = talhao.Codigo,
                           NomeDoTalhao = talhao.Nome,
                           NomeDaCultura = cultura.Nome,
                           NomeDaVariedade = variedade.Nome,
                           IdUnidadeDeNegocio = fazenda.IdUnidadeDeNegocio,
                           AnoFormatado = ano.AnoFormatado,
                           Safra = lavoura.Safra,
                           IsLavouraAtiva = lavoura.Situacao,
                           IsCentroDeCustoAtivo = centro != null && centro.Ativo,
                           PercentagemColhida = lavoura.PercentagemColhida
                       };
            }
        }

        /// <summary>
        /// A null or empty array sets no filter on that field.
        /// </summary>
        public List<LavouraProxy> ListaLavouras(int[] idsAnosAgricolas, int[] idsFazendas)
        {
            // Each filter that is given is added with AND. For example, years {3} and farms {7, 9}
            // keep the fields of year 3 on farm 7 or farm 9. With both null or empty, every field
            // is returned.
            var lavouras = QueryLavouras;
            if (idsAnosAgricolas != null && idsAnosAgricolas.Length > 0)
                lavouras = lavouras.Where(l => idsAnosAgricolas.Contains(l.IdAnoAgricola));
            if (idsFazendas != null && idsFazendas.Length > 0)
                lavouras = lavouras.Where(l => idsFazendas.Contains(l.IdFazenda));
            return lavouras.ToList();
        }

        /// <summary>
        /// All four values must match exactly. The season is compared as text, so it has to be
        /// passed in the same form as it is stored.
        /// </summary>
        public List<LavouraProxy> ListaLavouras(int idCultura, int idAnoAgricola, string safra, int idFazenda)
        {
            return QueryLavouras.Where(l => l.IdCultura == idCultura && l.IdAnoAgricola == idAnoAgricola &&
                                            l.Safra == safra && l.IdFazenda == idFazenda).ToList();
        }

        /// <summary>
        /// A null or empty array of crops sets no filter on the crop.
        /// </summary>
        public List<LavouraProxy> ListaLavouras(int idAnoAgricola, int idEmpresa, int[] idsCulturas)
        {
            // Year and company are always required; only the crop filter is optional.
            var lavouras = QueryLavouras.Where(l => l.IdAnoAgricola == idAnoAgricola && l.IdEmpresa == idEmpresa);
            if (idsCulturas != null && idsCulturas.Length > 0)
                lavouras = lavouras.Where(l => idsCulturas.Contains(l.IdCultura));
            return lavouras.ToList();
        }

        public List<LavouraProxy> ListaLavouras(int idAnoAgricola, int idCultura)
        {
            return QueryLavouras.Where(l => l.IdAnoAgricola == idAnoAgricola && l.IdCultura == idCultura).ToList();
        }

        /// <summary>
        /// Only the field's own Situacao is checked. A field whose cost centre is inactive is still
        /// listed.
        /// </summary>
        public List<LavouraProxy> ListaLavourasAtivasDaCultura(int idCultura)
        {
            return QueryLavouras.Where(l => l.IdCultura == idCultura && l.IsLavouraAtiva).ToList();
        }

        /// <summary>
        /// Active fields of the farms authorised to weigh on the given scale.
        /// </summary>
        public List<LavouraProxy> ListaLavourasParaPesagem(int idBalanca)
        {
            // This stays a query that has not run, so it becomes part of the fields query rather
            // than being loaded first. A farm authorised more than once to the scale does not
            // duplicate its fields, because Contains only tests membership.
            var idsFazendas = Db.GetTable<FazendaAutorizadaABalancaEntity>().Where(f => f.IdBalanca == idBalanca).Select(f => f.IdFazenda);
            return QueryLavouras.Where(l => l.IsLavouraAtiva && idsFazendas.Contains(l.IdFazenda)).ToList();
        }

        public LavouraProxy ConsultaLavoura(int idLavoura)
        {
            // Returns null when no field has that id, and also when one of the field's
            // inner-joined rows is missing.
            return QueryLavouras.FirstOrDefault(l => l.Id == idLavoura);
        }
    }
}
