/*
 * Summarises service invoices per company and month of issue, using one grouped query that is
 * joined to the company name.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ResumoDeNotasFiscaisDeServicosReader : BasicReader
    {
        /// <summary>
        /// One line per company and month of issue: how many service invoices and their net total,
        /// cancelled invoices left out of the total.
        /// </summary>
        public List<ResumoDeNotasFiscaisDeServicosDTO> ListaResumos()
        {
            // The count includes cancelled invoices, but the total leaves them out. The decimal?
            // cast makes a month holding only cancelled invoices total 0 rather than null.
            var resumos = from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                          join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                          group nota by new { nota.IdEmpresa, empresa.Nome, nota.DataDeEmissao.Year, nota.DataDeEmissao.Month } into g
                          select new ResumoDeNotasFiscaisDeServicosDTO
                          {
                              IdEmpresa = g.Key.IdEmpresa,
                              NomeDaEmpresa = g.Key.Nome,
                              Ano = g.Key.Year,
                              Mes = g.Key.Month,
                              QuantidadeDeNotas = g.Count(),
                              ValorTotal = g.Where(n => n.DataDoCancelamento == null).Sum(n => (decimal?)n.ValorTotalLiquido) ?? 0
                          };
            // Sorting happens in memory after loading: company name first, then the newest year
            // and month first.
            return resumos.ToList().OrderBy(r => r.NomeDaEmpresa).ThenByDescending(r => r.Ano).ThenByDescending(r => r.Mes).ToList();
        }
    }
}
