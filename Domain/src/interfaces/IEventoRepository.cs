/*
 * Declares ListaEventosNaoProcessados for EventoBO, with SalvaEvento for one event and
 * SalvaEventos for a sequence.
 */
using System.Collections.Generic;
using Domain.Evento;

namespace Domain.interfaces
{
    public interface IEventoRepository
    {
        List<EventoBO> ListaEventosNaoProcessados();
        void SalvaEvento(EventoBO evento);
        void SalvaEventos(IEnumerable<EventoBO> eventos);
    }
}
