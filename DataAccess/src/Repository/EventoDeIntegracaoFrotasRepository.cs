/*
 * Keeps the queue of fleet integration events. Each event records its creation time and user, its
 * origin and class, and a data payload, and it counts as pending while DataEHoraDoProcessamento is
 * null. Listing reads pending events through the Query projection. Saving copies the fields
 * through adapta and only queues the write for a later submit.
 */
using DataAccess.Entity;
using Domain.Frotas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// Events of the fleet integration, kept until processed.
    /// </summary>
    public class EventoDeIntegracaoFrotasRepository : RepositoryBase, IEventoDeIntegracaoFrotasRepository
    {
        /// <summary>
        /// Each access builds a new query that has not run yet. Filters and orderings are composed
        /// onto it, and ToList runs them together.
        /// </summary>
        private IQueryable<EventoDeIntegracaoFrotasBO> Query
        {
            get
            {
                return from e in Db.GetTable<EventoDeIntegracaoFrotasEntity>()
                       select new EventoDeIntegracaoFrotasBO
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
                       };
            }
        }

        /// <summary>
        /// The events not processed yet, oldest first.
        /// </summary>
        public List<EventoDeIntegracaoFrotasBO> ListaEventosNaoProcessados()
        {
            // Id breaks ties between events created at the same moment, so their order stays
            // stable. Once an event is saved with DataEHoraDoProcessamento set, it no longer
            // appears in this list.
            return Query.Where(e => e.DataEHoraDoProcessamento == null).OrderBy(e => e.DataEHoraDaCriacao).ThenBy(e => e.Id).ToList();
        }

        public void SalvaEvento(EventoDeIntegracaoFrotasBO bo)
        {
            var table = Db.GetTable<EventoDeIntegracaoFrotasEntity>();

            if (bo.Id == 0)
            {
                // A new event's fields are filled before the entity is queued for insert. The
                // handler is attached last, so the initial values are not reported to the business
                // object.
                var entity = new EventoDeIntegracaoFrotasEntity(); adapta(bo, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += bo.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(e => e.Id == bo.Id);
                // A non-zero Id with no row throws instead of inserting.
                if (entity == null) throw new Exception("Registro de evento de integração de frotas não encontrado!");
                adapta(bo, entity);
                entity.PropertyChanged += bo.EntityChanged;
            }
        }

        private void adapta(EventoDeIntegracaoFrotasBO bo, EventoDeIntegracaoFrotasEntity entity)
        {
            entity.DataEHoraDaCriacao = bo.DataEHoraDaCriacao;
            entity.IdUsuario = bo.IdUsuario;
            entity.Origem = bo.Origem;
            entity.IdOrigem = bo.IdOrigem;
            entity.Classe = bo.Classe;
            entity.Dados = bo.Dados;
            entity.DataEHoraDoProcessamento = bo.DataEHoraDoProcessamento;
            // Because both branches of SalvaEvento go through adapta, Copia runs for new and
            // existing events alike.
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
