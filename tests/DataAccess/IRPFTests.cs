/*
 * Checks the year-end closing entry that LancamentoIRPFReader builds for one company from IRPF
 * entries written directly through the data context. Revenue and expense accounts name the result
 * account 9.3.01 as their destination, while the cash account names none. The helper lanca writes
 * one entry with a debit leg and a credit leg of equal value. Entries inside and outside the year
 * show which balances the closing entry carries and to which account it moves them.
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
    /// The IRPF books over entries the tests wrote in the test database.
    /// </summary>
    [Collection("MariaDB")]
    public class IRPFTests
    {
        [Fact]
        public void TheYearEndClosingEntryCarriesTheYearsBalancesOfTheAccountsThatNameADestination()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var empresa = new EmpresaEntity { Nome = "EMPRESA IRPF", RazaoSocial = "EMPRESA IRPF LTDA", CnpjCpf = "11.111.111/0001-11", Ativa = true };
                // Both receita and despesa point at 9.3.01, which is the Classificacao of
                // resultado. Neither resultado nor caixa names a destination, so caixa must not
                // appear in the closing entry.
                var receita = new ContaIRPFEntity { CodigoReduzido = 9101, Classificacao = "9.1.01", Nome = "RECEITA IRPF", Natureza = "CREDORA", Grau = 3, Ativa = true, ClassificacaoDestino = "9.3.01" };
                var despesa = new ContaIRPFEntity { CodigoReduzido = 9201, Classificacao = "9.2.01", Nome = "DESPESA IRPF", Natureza = "DEVEDORA", Grau = 3, Ativa = true, ClassificacaoDestino = "9.3.01" };
                var resultado = new ContaIRPFEntity { CodigoReduzido = 9301, Classificacao = "9.3.01", Nome = "RESULTADO IRPF", Natureza = "CREDORA", Grau = 3, Ativa = true };
                var caixa = new ContaIRPFEntity { CodigoReduzido = 9401, Classificacao = "9.4.01", Nome = "CAIXA IRPF", Natureza = "DEVEDORA", Grau = 3, Ativa = true };
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ContaIRPFEntity>().InsertAllOnSubmit(new[] { receita, despesa, resultado, caixa });
                // The company and accounts are submitted first so that their Ids exist before the
                // entries reference them.
                db.SubmitChanges();
                // In 2051, receita is credited 100 and despesa is debited 30. The 500 entry of
                // 2052 falls outside the year and must be left out.
                lanca(db, empresa.Id, new DateTime(2051, 3, 10), caixa.Id, receita.Id, 100m);
                lanca(db, empresa.Id, new DateTime(2051, 5, 20), despesa.Id, caixa.Id, 30m);
                lanca(db, empresa.Id, new DateTime(2052, 1, 5), caixa.Id, receita.Id, 500m);

                var encerramento = new LancamentoIRPFReader().ConsultaLancamentoParaEncerramentoDeExercicio(2051, empresa.Id);

                Assert.Equal(new DateTime(2051, 12, 31), encerramento.DataReferencia);
                Assert.True(encerramento.IsEncerramentoDeExercicio);
                // Three legs: receita, despesa and resultado. Caixa has no destination, so it gets
                // no leg.
                Assert.Equal(3, encerramento.Partidas.Count);
                // Receita ended 2051 with a credit balance of 100, so the closing entry debits it
                // 100 to bring it to zero. Despesa's debit of 30 is closed by a credit of 30.
                Assert.Equal(100m, encerramento.Partidas.Single(p => p.IdContaIRPF == receita.Id).ValorDebito);
                Assert.Equal(30m, encerramento.Partidas.Single(p => p.IdContaIRPF == despesa.Id).ValorCredito);
                // Resultado takes the difference, 100 − 30 = 70, as a credit.
                Assert.Equal(70m, encerramento.Partidas.Single(p => p.IdContaIRPF == resultado.Id).ValorCredito);
                // The debits total 100 (receita) and the credits total 30 + 70 = 100, which is the
                // entry's Valor.
                Assert.Equal(100m, encerramento.Valor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The entry is submitted before its legs so that lancamento.Id is set when the legs
        /// reference it. That makes two submits per entry.
        /// </summary>
        private static void lanca(AppDataContext db, int idEmpresa, DateTime data, int idDebito, int idCredito, decimal valor)
        {
            var lancamento = new LancamentoIRPFEntity { IdEmpresa = idEmpresa, DataReferencia = data, Historico = "TESTE", Valor = valor };
            db.GetTable<LancamentoIRPFEntity>().InsertOnSubmit(lancamento);
            db.SubmitChanges();
            db.GetTable<PartidaIRPFEntity>().InsertAllOnSubmit(new[]
            {
                new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = idDebito, ValorDebito = valor },
                new PartidaIRPFEntity { IdLancamento = lancamento.Id, IdContaIRPF = idCredito, ValorCredito = valor }
            });
            db.SubmitChanges();
        }
    }
}
