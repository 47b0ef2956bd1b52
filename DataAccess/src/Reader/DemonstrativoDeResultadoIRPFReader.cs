/*
 * Runs one grouped query over IRPF postings, entries and accounts, then wraps the rows with the
 * period text, the company names and the total. The filter decides which companies count and
 * whether year-closing entries are included.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The IRPF income statement of a period: credits less debits of the accounts of each DRE group.
    /// </summary>
    public class DemonstrativoDeResultadoIRPFReader : BasicReader
    {
        public DemonstrativoDeResultadoIRPFDTO MontaDemonstrativo(FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // An empty or null company list means every company.
            var todasEmpresas = !idsEmpresas.Any();
            var incluirEncerramento = filtro.IsConsiderarEncerramentoExercicio;
            var inicio = filtro.DataInicial.Date;
            // The exclusive upper bound is the midnight after the final date, so the whole final
            // day is included.
            var fimExclusivo = filtro.DataFinal.Date.AddDays(1);
            // Accounts with a null or empty DRE group are dropped. A missing credit or debit
            // counts as zero, so a posting with only a debit of 50 adds -50 to its group. Lines
            // come out ordered by group name.
            var linhas = (from partida in Db.GetTable<PartidaIRPFEntity>()
                          join lancamento in Db.GetTable<LancamentoIRPFEntity>() on partida.IdLancamento equals lancamento.Id
                          join conta in Db.GetTable<ContaIRPFEntity>() on partida.IdContaIRPF equals conta.Id
                          where conta.GrupoDoDRE != null && conta.GrupoDoDRE != ""
                                && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fimExclusivo
                                && (todasEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                                && (incluirEncerramento || !lancamento.IsEncerramentoDeExercicio)
                          group partida by conta.GrupoDoDRE into g
                          orderby g.Key
                          select new DemonstrativoDeResultadoIRPFDTO.Linha
                          {
                              GrupoDoDRE = g.Key,
                              Valor = g.Sum(p => (p.ValorCredito ?? 0) - (p.ValorDebito ?? 0))
                          }).ToList();
            return new DemonstrativoDeResultadoIRPFDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                Linhas = linhas,
                Resultado = linhas.Sum(l => l.Valor)
            };
        }
    }
}
