/*
 * One query reads the header of every grid version, with no filter, newest version first, and
 * wraps the list in a DTO. The category pairs are not loaded here.
 */
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists the versions of the feed sensitivity grid, newest first.
    /// </summary>
    public class GradesDeSensibilidadeReader : BasicReader
    {
        public GradesDeSensibilidadeDTO ListaGrades()
        {
            var grades = from grade in Db.GetTable<GradeDeSensibilidadeEntity>()
                         orderby grade.NumeroDaVersao descending
                         select new GradesDeSensibilidadeDTO.GradeDTO
                         {
                             Id = grade.Id,
                             NumeroDaVersao = grade.NumeroDaVersao,
                             DataEHoraDeCriacao = grade.DataEHoraDeCriacao,
                             NomeDoUsuarioCriador = grade.NomeDoUsuarioCriador,
                             IsAtiva = grade.IsAtiva
                         };
            // ToList runs the query at once, so an empty table gives an empty list, not null.
            return new GradesDeSensibilidadeDTO { Grades = grades.ToList() };
        }
    }
}
