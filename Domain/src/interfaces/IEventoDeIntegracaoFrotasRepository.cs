/*
 * Declares ListaEventosNaoProcessados, which takes no filter argument, and single-event Salva for
 * EventoDeIntegracaoFrotasBO.
 */
using System.Collections.Generic;
using Domain.Frotas;

namespace Domain.interfaces
{
    public interface IEventoDeIntegracaoFrotasRepository
    {
        List<EventoDeIntegracaoFrotasBO> ListaEventosNaoProcessados();
        void SalvaEvento(EventoDeIntegracaoFrotasBO evento);
    }
}
