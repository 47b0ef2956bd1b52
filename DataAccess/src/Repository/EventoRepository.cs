/*
 * Queues generic events and lists the ones still pending, meaning those whose
 * DataEHoraDoProcessamento is null. SalvaEvento inserts or updates one event, and SalvaEventos
 * repeats it over a batch. Neither method submits.
 */
using DataAccess.Entity;
using Domain.Evento;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Events waiting for the events job. Saving queues the writes for the caller's
    /// SubmitChanges.
    /// </summary>
    public class EventoRepository : RepositoryBase, IEventoRepository
    {
        /// <summary>
        /// The events not processed yet, oldest first.
        /// </summary>
        public List<EventoBO> ListaEventosNaoProcessados()
        {
            // Filtering and ordering are applied before the projection, so the oldest pending
            // event comes first, and Id keeps events created at the same moment in a stable order.
            return Db.GetTable<EventoEntity>()
                .Where(e => e.DataEHoraDoProcessamento == null)
                .OrderBy(e => e.DataEHoraDaCriacao).ThenBy(e => e.Id)
                .Select(e => new EventoBO
                {
                    Id = e.Id,
                    TimeStamp = e.TimeStamp,
                    DataEHoraDaCriacao = e.DataEHoraDaCriacao,
                    IdUsuario = e.IdUsuario,
                    Origem = e.Origem,
                    IdOrigem = e.IdOrigem,
                    Classe = e.Classe,
                    Dados = e.Dados,
                    DataEHoraDoProcessamento = e.DataEHoraDoProcessamento
                })
                .ToList();
        }

        public void SalvaEvento(EventoBO evento)
        {
            var table = Db.GetTable<EventoEntity>();
            EventoEntity entity;
            if (evento.Id == 0)
            {
                entity = new EventoEntity();
                table.InsertOnSubmit(entity);
            }
            else
            {
                entity = table.FirstOrDefault(e => e.Id == evento.Id);
                if (entity == null) throw new Exception("Evento não encontrado!");
                // Copia is called only for existing events, and a new event skips it.
                Copia(evento.TimeStamp, entity.TimeStamp);
            }

            entity.DataEHoraDaCriacao = evento.DataEHoraDaCriacao;
            entity.IdUsuario = evento.IdUsuario;
            entity.Origem = evento.Origem;
            entity.IdOrigem = evento.IdOrigem;
            entity.Classe = evento.Classe;
            entity.Dados = evento.Dados;
            entity.DataEHoraDoProcessamento = evento.DataEHoraDoProcessamento;
            // The handler is attached after the assignments, so they are not reported to the
            // business object.
            entity.PropertyChanged += evento.EntityChanged;
        }

        public void SalvaEventos(IEnumerable<EventoBO> eventos)
        {
            // Events are queued one at a time in the given order. If one has an Id with no row,
            // its exception stops the loop, and the events before it stay queued on Db.
            foreach (var evento in eventos) SalvaEvento(evento);
        }
    }
}
