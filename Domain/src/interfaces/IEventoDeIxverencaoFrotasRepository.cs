using System.Collections.Generic;
using Domain.Frotas;

namespace Domain.interfaces
{
    public interface IEventoDeIxverencaoFrotasRepository
    {
        List<EventoDeIxverencaoFrotasBO> ListaEventosNaoProcessados();
        void SalvaEvento(EventoDeIxverencaoFrotasBO evento);
    }
}
