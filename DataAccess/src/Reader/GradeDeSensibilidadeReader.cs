/*
 * Two public entry points narrow the grid table, one to a single id and one to the active grids
 * ordered by descending version. Both hand that query to one private method, which takes the first
 * header row and then loads that grid's category pairs with their names. The result is one DTO
 * holding the header and its list of pairs, or null when the query finds no grid.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads one version of the feed sensitivity grid: for each pair of feed categories, whether
    /// producing the second after the first needs a line cleaning.
    /// </summary>
    public class GradeDeSensibilidadeReader : BasicReader
    {
        /// <summary>
        /// The grid is returned whether or not it is active, and the result is null when no grid
        /// has this id.
        /// </summary>
        public GradeDeSensibilidadeDTO ConsultaGrade(int idGrade)
        {
            return Consulta(Db.GetTable<GradeDeSensibilidadeEntity>().Where(g => g.Id == idGrade));
        }

        /// <summary>
        /// The active grid, the highest version when more than one is; null when none is active.
        /// </summary>
        public GradeDeSensibilidadeDTO ConsultaGradeVigente()
        {
            // Ordering by version descending makes FirstOrDefault in Consulta pick the highest
            // active version. Without it, the choice among several active grids would be left to
            // the database's row order.
            return Consulta(Db.GetTable<GradeDeSensibilidadeEntity>().Where(g => g.IsAtiva).OrderByDescending(g => g.NumeroDaVersao));
        }

        private GradeDeSensibilidadeDTO Consulta(IQueryable<GradeDeSensibilidadeEntity> grades)
        {
            var grade = grades.Select(g => new GradeDeSensibilidadeDTO
            {
                Id = g.Id,
                TimeStamp = g.TimeStamp,
                NumeroDaVersao = g.NumeroDaVersao,
                DataEHoraDeCriacao = g.DataEHoraDeCriacao,
                NomeDoUsuarioCriador = g.NomeDoUsuarioCriador,
                IsAtiva = g.IsAtiva
            }).FirstOrDefault();
            // No pairs query runs when no grid matched.
            if (grade == null)
                return null;

            // Inner joins drop any pair whose previous or next category id matches no category
            // row. Pairs are ordered by previous category name, then by next category name, so
            // (A,B) and (A,C) come before (B,A).
            var sensibilidades = from s in Db.GetTable<SensibilidadeRacaoEntity>()
                                 join anterior in Db.GetTable<CategoriaDeRacaoEntity>() on s.IdCategoriaAnterior equals anterior.Id
                                 join seguinte in Db.GetTable<CategoriaDeRacaoEntity>() on s.IdCategoriaSeguinte equals seguinte.Id
                                 where s.IdGrade == grade.Id
                                 orderby anterior.Nome, seguinte.Nome
                                 select new GradeDeSensibilidadeDTO.SensibilidadeDTO
                                 {
                                     Id = s.Id,
                                     IdGrade = s.IdGrade,
                                     CategoriaAnterior = new GradeDeSensibilidadeDTO.CategoriaDTO { Id = anterior.Id, Nome = anterior.Nome },
                                     CategoriaSeguinte = new GradeDeSensibilidadeDTO.CategoriaDTO { Id = seguinte.Id, Nome = seguinte.Nome },
                                     IsExigeLimpezaDeLinha = s.IsExigeLimpezaDeLinha
                                 };
            grade.Sensibilidades = sensibilidades.ToList();
            return grade;
        }
    }
}
