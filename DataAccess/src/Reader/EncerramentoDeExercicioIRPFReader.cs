using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Whether each company's IRPF year was closed.
    /// </summary>
    public class EncerramentoDeExercicioIRPFReader : BasicReader
    {
        /// <summary>
        /// Every company, "Encerrado" when the year holds its closing entry, else "Aberto".
        /// </summary>
        public List<EncerramentoDeExercicioIRPFDTO> ListaEncerramentos(int ano)
        {
            var inicio = new DateTime(ano, 1, 1);
            var fim = inicio.AddYears(1);
            return (from empresa in Db.GetTable<EmpresaEntity>()
                    orderby empresa.Nome
                    select new EncerramentoDeExercicioIRPFDTO
                    {
                        IdEmpresa = empresa.Id,
                        NomeDaEmpresa = empresa.Nome,
                        Situacao = Db.GetTable<LancamentoIRPFEntity>().Any(l => l.IdEmpresa == empresa.Id && l.IsEncerramentoDeExercicio
                                                                          && l.DataReferencia >= inicio && l.DataReferencia < fim) ? "Encerrado" : "Aberto"
                    }).ToList();
        }
    }
}
