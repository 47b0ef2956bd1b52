/*
 * Serves payroll taxes in two shapes: a tree of companies and years, and flat lists. ListaArvore
 * reads distinct company, name and year triples in one query and nests them in memory. The three
 * ListaTributos overloads narrow the taxes by company, then also by year, then also by month. Each
 * passes its query to Lista before it has run. Lista adds the sort and projection, so every call
 * runs a single database query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the taxes on payroll: the tree of companies and competence years that have them, and
    /// the taxes of a company, year or month.
    /// </summary>
    public class TributosSobreFolhaReader : BasicReader
    {
        /// <summary>
        /// The companies that have payroll taxes, by name, each with the competence years it has,
        /// newest first.
        /// </summary>
        public ArvoreDeTributosSobreFolhaDTO ListaArvore()
        {
            // Distinct runs in the database. Twelve monthly taxes of one company in one year
            // therefore come back as one row. The inner join drops taxes whose company row is
            // missing.
            var linhas = (from tributo in Db.GetTable<TributoSobreFolhaEntity>()
                          join empresa in Db.GetTable<EmpresaEntity>() on tributo.IdEmpresa equals empresa.Id
                          select new { tributo.IdEmpresa, empresa.Nome, tributo.AnoDeCompetencia })
                         .Distinct()
                         .ToList();

            // The tree is built only from tax rows, so a company without taxes never appears.
            // Companies are sorted by name, and companies with equal names have no set relative
            // order. Years come out newest first, and each year node holds only the year.
            return new ArvoreDeTributosSobreFolhaDTO
            {
                Empresas = linhas
                    .GroupBy(linha => new { linha.IdEmpresa, linha.Nome })
                    .OrderBy(grupo => grupo.Key.Nome)
                    .Select(grupo => new ArvoreDeTributosSobreFolhaDTO.NodeEmpresa
                    {
                        IdEmpresa = grupo.Key.IdEmpresa,
                        NomeDaEmpresa = grupo.Key.Nome,
                        Anos = grupo
                            .Select(linha => linha.AnoDeCompetencia)
                            .Distinct()
                            .OrderByDescending(ano => ano)
                            .Select(ano => new ArvoreDeTributosSobreFolhaDTO.NodeAno { Ano = ano })
                            .ToList()
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// Returns every tax of the company across all competence years.
        /// </summary>
        public TributosSobreFolhaDTO ListaTributos(int idEmpresa)
        {
            // The Where stays an IQueryable, so Lista's sort and projection are translated into
            // the same database statement.
            return Lista(Db.GetTable<TributoSobreFolhaEntity>().Where(tributo => tributo.IdEmpresa == idEmpresa));
        }

        /// <summary>
        /// Returns the company's taxes for one competence year, across all its months.
        /// </summary>
        public TributosSobreFolhaDTO ListaTributos(int idEmpresa, int anoDeCompetencia)
        {
            return Lista(Db.GetTable<TributoSobreFolhaEntity>().Where(tributo => tributo.IdEmpresa == idEmpresa && tributo.AnoDeCompetencia == anoDeCompetencia));
        }

        /// <summary>
        /// Returns the company's taxes for a single competence month.
        /// </summary>
        public TributosSobreFolhaDTO ListaTributos(int idEmpresa, int anoDeCompetencia, int mesDeCompetencia)
        {
            return Lista(Db.GetTable<TributoSobreFolhaEntity>().Where(tributo => tributo.IdEmpresa == idEmpresa && tributo.AnoDeCompetencia == anoDeCompetencia && tributo.MesDeCompetencia == mesDeCompetencia));
        }

        /// <summary>
        /// The given taxes by competence (year, month) and due date.
        /// </summary>
        private TributosSobreFolhaDTO Lista(IQueryable<TributoSobreFolhaEntity> tributos)
        {
            // Sorts by year, then month, then due date. Two taxes of the same month are ordered by
            // due date, and equal due dates keep the database's order. An empty result gives an
            // empty Tributos list, not null.
            return new TributosSobreFolhaDTO
            {
                Tributos = tributos
                    .OrderBy(tributo => tributo.AnoDeCompetencia)
                    .ThenBy(tributo => tributo.MesDeCompetencia)
                    .ThenBy(tributo => tributo.DataDeVencimento)
                    .Select(tributo => new TributosSobreFolhaDTO.Tributo
                    {
                        Id = tributo.Id,
                        IdEmpresa = tributo.IdEmpresa,
                        AnoDeCompetencia = tributo.AnoDeCompetencia,
                        MesDeCompetencia = tributo.MesDeCompetencia,
                        DataDeLancamento = tributo.DataDeLancamento,
                        DataDeVencimento = tributo.DataDeVencimento,
                        Valor = tributo.Valor
                    })
                    .ToList()
            };
        }
    }
}
