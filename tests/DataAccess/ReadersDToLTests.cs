/*
 * Checks EncerramentoDeAnoExercicioReader.ListaEncerramentos for one agricultural year. A company
 * reads ENCERRADO when it has an entry with origin EncerramentoDeExercicio in that year, and
 * ABERTO otherwise. The company aberta does have such an entry, but in year 7302, so it still
 * counts as open for 7301.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Rules of the readers whose names start with D through L, on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class ReadersDToLTests
    {
        [Fact]
        public void EncerramentoDeAnoExercicioReaderTellsTheCompaniesWhoseYearHasTheClosingEntry()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var encerrada = new EmpresaEntity { Nome = "ENCERRADA DL", Natureza = "JURIDICA", Ativa = true };
                var aberta = new EmpresaEntity { Nome = "ABERTA DL", Natureza = "JURIDICA", Ativa = true };
                db.GetTable<EmpresaEntity>().InsertAllOnSubmit(new[] { encerrada, aberta });
                db.SubmitChanges();
                db.GetTable<LancamentoContabilEntity>().InsertAllOnSubmit(new[]
                {
                    new LancamentoContabilEntity { IdEmpresa = encerrada.Id, IdAnoAgricola = 7301, DataReferencia = new DateTime(2024, 6, 30), Historico = "ENCERRAMENTO", Origem = "EncerramentoDeExercicio", IdOrigem = encerrada.Id, Valor = 1m },
                    new LancamentoContabilEntity { IdEmpresa = aberta.Id, IdAnoAgricola = 7302, DataReferencia = new DateTime(2025, 6, 30), Historico = "OUTRO ANO", Origem = "EncerramentoDeExercicio", IdOrigem = aberta.Id, Valor = 1m }
                });
                db.SubmitChanges();

                // Asked for year 7301 only.
                var encerramentos = new EncerramentoDeAnoExercicioReader().ListaEncerramentos(7301);

                Assert.Equal("ENCERRADO", encerramentos.Single(e => e.IdEmpresa == encerrada.Id).Situacao);
                // Aberta has no entry in 7301 yet still appears in the list, so companies without
                // a closing entry are listed too.
                Assert.Equal("ABERTO", encerramentos.Single(e => e.IdEmpresa == aberta.Id).Situacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
