using DataAccess.Entity;
using Domain.Evento;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EventoRepository : RepositoryBase, IEventoRepository
    {
        public List<EventoBO> ListaEventosNaoProcessados()
        {
            throw new NotImplementedException();
        }

        public void SalvaEvento(EventoBO evento)
        {
            throw new NotImplementedException();
        }

        public void SalvaEventos(IEnumerable<EventoBO> eventos)
        {
            throw new NotImplementedException();
        }
    }
}
