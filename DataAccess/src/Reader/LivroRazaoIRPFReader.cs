/*
 * Builds the IRPF ledger book. It chooses a list of account ids, sorts them by classification, and
 * calls RazaoIRPFReader once per account with the same period and companies.
 */
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// The IRPF ledger book: the ledger of each chosen account (of every account that has postings
    /// when none is chosen), in classification order.
    /// </summary>
    public class LivroRazaoIRPFReader : BasicReader
    {
        public LivroRazaoIRPFDTO MontaLivroRazao(FiltroDoLivroRazaoIRPFDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            // When no account is chosen, every account that appears in any IRPF posting is used,
            // whatever its date or company. So a listed account may have nothing in the chosen
            // period.
            var idsContas = filtro.IdsContas != null && filtro.IdsContas.Any()
                ? filtro.IdsContas
                : Db.GetTable<PartidaIRPFEntity>().Select(p => p.IdContaIRPF).Distinct().ToList();
            // Ids with no account row are dropped here, and the rest are put in classification
            // order.
            var contas = Db.GetTable<ContaIRPFEntity>().Where(c => idsContas.Contains(c.Id)).OrderBy(c => c.Classificacao).Select(c => c.Id).ToList();
            var reader = new RazaoIRPFReader();
            // Each account costs one separate ConsultaRazao call, and every call has
            // IsConsiderarEncerramentoExercicio set to true.
            return new LivroRazaoIRPFDTO
            {
                Periodo = DescrevePeriodo(filtro.DataInicial, filtro.DataFinal),
                NomesDasEmpresas = DescreveEmpresas(idsEmpresas),
                IncluirTermosDeAberturaEEncerramento = filtro.IncluirTermosDeAberturaEEncerramento,
                Razoes = contas.Select(idConta => reader.ConsultaRazao(new FiltroDoRazaoIRPFDTO
                {
                    DataInicial = filtro.DataInicial,
                    DataFinal = filtro.DataFinal,
                    IdContaContabil = idConta,
                    IdsEmpresas = idsEmpresas,
                    IsConsiderarEncerramentoExercicio = true
                })).ToList()
            };
        }
    }
}
