/*
 * Reads the distinct year, month and category of every payroll in one query, then nests them in
 * memory. Years and months are newest first, and categories are ascending within each month.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The tree of the payrolls: the reference years, newest first, each with its months and the
    /// categories of payroll that month has.
    /// </summary>
    public class ArvoreDeFolhasDePagamentoReader : BasicReader
    {
        public ArvoreDeFolhasDePagamentoDTO ConsultaArvore()
        {
            // Distinct runs in the database, so a month with many payrolls of one category returns
            // a single row for it.
            var linhas = Db.GetTable<FolhaDePagamentoEntity>()
                .Select(f => new { f.DataDeReferencia.Year, f.DataDeReferencia.Month, f.Categoria })
                .Distinct()
                .ToList();

            // With no payrolls, Anos is an empty list. A month appears only if it has at least one
            // payroll.
            return new ArvoreDeFolhasDePagamentoDTO
            {
                Anos = linhas
                    .GroupBy(l => l.Year)
                    .OrderByDescending(g => g.Key)
                    .Select(g => new ArvoreDeFolhasDePagamentoDTO.AnoDTO
                    {
                        Ano = g.Key,
                        Meses = g.GroupBy(l => l.Month)
                            .OrderByDescending(m => m.Key)
                            .Select(m => new ArvoreDeFolhasDePagamentoDTO.MesDTO
                            {
                                Mes = m.Key,
                                Categorias = m.Select(l => l.Categoria).Distinct().OrderBy(c => c).ToList()
                            }).ToList()
                    }).ToList()
            };
        }
    }
}
