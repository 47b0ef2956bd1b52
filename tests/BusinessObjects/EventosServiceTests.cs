/*
 * Inserts an event without a processing time, starts the events service, and polls until the event
 * gets one. This shows that start-up picks up pending events.
 */
using System;
using System.Linq;
using System.Threading;
using BusinessObjects.service;
using DataAccess.Entity;
using Xunit;

namespace Tests.BusinessObjects
{
    [Collection("MariaDB")]
    public class EventosServiceTests
    {
        [Fact]
        public void StartingReloadsTheEventsNotYetProcessedAndStampsThem()
        {
            var idEvento = Ambiente.NoBanco(db =>
            {
                var evento = new EventoEntity { DataEHoraDaCriacao = new DateTime(2052, 1, 1), IdUsuario = 1, Origem = "Testes", IdOrigem = 1, Classe = "EventoSemTratamento", Dados = "{}" };
                db.GetTable<EventoEntity>().InsertOnSubmit(evento);
                db.SubmitChanges();
                return evento.Id;
            });

            EventosService.Inicializa();

            // The events are processed by a worker thread of the database.
            DateTime? processamento = null;
            // Polls up to 100 times with 100 ms pauses, which gives the worker about ten seconds.
            // Each read opens a new unit of work, so it sees what the worker has committed in the
            // meantime.
            for (var i = 0; i < 100 && processamento == null; i++)
            {
                Thread.Sleep(100);
                processamento = Ambiente.NoBanco(db => db.GetTable<EventoEntity>().Single(e => e.Id == idEvento).DataEHoraDoProcessamento);
            }
            Assert.NotNull(processamento);
        }
    }
}
