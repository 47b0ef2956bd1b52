/*
 * Reads and writes service sheets on the data context returned by WorkingUnit.GetDb(). It offers
 * lookups by Id, a company's sheets for one month, a summary per company and month with the totals
 * of their items, and the distinct professional names. Salva queues the sheet through the
 * inherited Grava and submits at once, so a refused write throws to the caller instead of becoming
 * the HasErrors flag that the inherited Save returns.
 */
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class FolhaDeServicosDAO : GenericDAO<FolhaDeServicos>
    {
        public FolhaDeServicos Consulta(int idFolha)
        {
            // Null when no sheet has this Id. Id 0 is looked up like any other Id, unlike the
            // inherited Get, which returns a new sheet for 0.
            return WorkingUnit.GetDb().GetTable<FolhaDeServicos>().FirstOrDefault(f => f.Id == idFolha);
        }

        /// <summary>
        /// The company's sheets opened in the given month.
        /// </summary>
        public List<FolhaDeServicos> Lista(int idEmpresa, int ano, int mes)
        {
            // The filter compares the Year and Month parts of DataDeAbertura. Ordering by Id after
            // the opening date keeps sheets opened at the same moment in a fixed order.
            return WorkingUnit.GetDb().GetTable<FolhaDeServicos>()
                .Where(f => f.IdEmpresa == idEmpresa && f.DataDeAbertura.Year == ano && f.DataDeAbertura.Month == mes)
                .OrderBy(f => f.DataDeAbertura).ThenBy(f => f.Id)
                .ToList();
        }

        /// <summary>
        /// One line per company and month of opening: how many sheets and the sum of their items.
        /// </summary>
        public List<ResumoDeFolhaDeServicosDTO> ListaResumo()
        {
            var db = WorkingUnit.GetDb();
            // Valor is a sum over each sheet's items, cast to decimal? so a sheet without items
            // gives null instead of failing a non-nullable sum. The inner join leaves out sheets
            // whose IdEmpresa matches no company.
            var folhas = from folha in db.GetTable<FolhaDeServicos>()
                         join empresa in db.GetTable<EmpresaEntity>() on folha.IdEmpresa equals empresa.Id
                         select new { folha.IdEmpresa, empresa.Nome, folha.DataDeAbertura.Year, folha.DataDeAbertura.Month, Valor = db.GetTable<ItemDeFolhaDeServicos>().Where(i => i.IdFolhaDeServicos == folha.Id).Sum(i => (decimal?)i.Valor) };

            // Grouping and totals run in memory after ToList. For example, two sheets of one
            // company opened in the same month, one with items 100 and 50 and one with none, give
            // one line with QuantidadeDeFolhas 2 and ValorTotal 150, because the null counts as 0.
            return folhas.ToList()
                .GroupBy(f => new { f.IdEmpresa, f.Nome, f.Year, f.Month })
                .Select(g => new ResumoDeFolhaDeServicosDTO
                {
                    IdEmpresa = g.Key.IdEmpresa,
                    NomeDaEmpresa = g.Key.Nome,
                    Ano = g.Key.Year,
                    Mes = g.Key.Month,
                    QuantidadeDeFolhas = g.Count(),
                    ValorTotal = g.Sum(f => f.Valor ?? 0)
                })
                .OrderBy(r => r.NomeDaEmpresa).ThenByDescending(r => r.Ano).ThenByDescending(r => r.Mes)
                .ToList();
        }

        public List<FolhaDeServicos> Lista(List<int> idsFolhas)
        {
            // An empty list returns no sheets.
            return WorkingUnit.GetDb().GetTable<FolhaDeServicos>().Where(f => idsFolhas.Contains(f.Id)).ToList();
        }

        /// <summary>
        /// The distinct professional names already typed, in alphabetical order, for the
        /// auto-complete of the sheet screen.
        /// </summary>
        public List<string> ListaProfissionais()
        {
            // Null and empty names are both left out, so no blank suggestion appears.
            return WorkingUnit.GetDb().GetTable<FolhaDeServicos>()
                .Where(f => f.Profissional != null && f.Profissional != "")
                .Select(f => f.Profissional).Distinct().OrderBy(p => p)
                .ToList();
        }

        public FolhaDeServicos Salva(FolhaDeServicos folha)
        {
            var db = WorkingUnit.GetDb();
            // Id 0 queues an insert, and the generated Id is set on the object after the submit.
            // Any other Id attaches the sheet as modified when this context does not already track
            // it.
            Grava(db, folha);
            db.SubmitChanges();
            return folha;
        }
    }
}
