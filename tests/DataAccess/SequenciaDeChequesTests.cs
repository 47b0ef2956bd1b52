/*
 * Creates a cheque sequence for numbers 101 to 103 through its factory, validates it, and queues
 * the sequence and its cheques on one repository so that a single submit saves both. It then
 * checks that the cheques were stored under the new sequence's id, and that a second sequence
 * overlapping at number 103 fails validation.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.Financeiro;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// A new cheque sequence and its cheques, queued together and submitted once as the service does.
    /// </summary>
    [Collection("MariaDB")]
    public class SequenciaDeChequesTests
    {
        [Fact]
        public void TheChequesOfANewSequenceAreSavedUnderItAndItsAccount()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var repositorio = new Repositorio();
                var sequencia = new SequenciaDeChequesFactory().CriaSequencia(new SequenciaDeChequesDTO { IdContaCorrente = 9051, DataDeRegistro = new DateTime(2051, 2, 3), NumeroInicial = 101, NumeroFinal = 103 });
                sequencia.Repositorio = repositorio;
                sequencia.Valida();
                repositorio.SequenciasDeCheques.Salva(sequencia);
                // The cheques are queued before the sequence has an Id, yet after the single
                // submit each one carries sequencia.Id, as asserted below.
                repositorio.Cheques.Salva(sequencia.Cheques);
                repositorio.SubmitChanges();

                // For account 9051, the arguments 101 and 3 return the three cheques 101, 102 and
                // 103.
                var cheques = new Repositorio().Cheques.Lista(9051, 101, 3);
                Assert.Equal(new[] { 101, 102, 103 }, cheques.Select(c => c.Numero));
                Assert.All(cheques, c => Assert.Equal(sequencia.Id, c.IdSequencia));
                Assert.True(sequencia.Id > 0);

                var sobreposta = new SequenciaDeChequesFactory().CriaSequencia(new SequenciaDeChequesDTO { IdContaCorrente = 9051, DataDeRegistro = new DateTime(2051, 2, 4), NumeroInicial = 103, NumeroFinal = 105 });
                sobreposta.Repositorio = new Repositorio();
                // The overlap at 103 makes Valida throw a plain Exception.
                Assert.Throws<Exception>(() => sobreposta.Valida());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
