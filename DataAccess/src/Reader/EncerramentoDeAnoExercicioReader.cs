using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Tells, for each active company, whether its books of an agricultural year are closed: they
    /// are once the closing entry (origin "EncerramentoDeExercicio") of the company exists for the
    /// year.
    /// </summary>
    public class EncerramentoDeAnoExercicioReader : BasicReader
    {
        public List<EncerramentoDeAnoExercicioDTO> ListaEncerramentos(int idAnoExercicio)
        {
            var encerramentos = from empresa in Db.GetTable<EmpresaEntity>()
                                where empresa.Ativa
                                orderby empresa.Nome
                                select new EncerramentoDeAnoExercicioDTO
                                {
                                    IdEmpresa = empresa.Id,
                                    IdAnoAgricola = idAnoExercicio,
                                    NomeDaEmpresa = empresa.Nome,
                                    Situacao = Db.GetTable<LancamentoContabilEntity>().Any(l => l.Origem == "EncerramentoDeExercicio" &&
                                                                                                 l.IdOrigem == empresa.Id &&
                                                                                                 l.IdAnoAgricola == idAnoExercicio)
                                        ? "ENCERRADO"
                                        : "ABERTO"
                                };
            return encerramentos.ToList();
        }
    }
}
