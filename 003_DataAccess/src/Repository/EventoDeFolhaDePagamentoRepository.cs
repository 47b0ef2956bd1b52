using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EventoDeFolhaDePagamentoRepository : RepositoryBase, IEventoDeFolhaDePagamentoRepository
    {
        public EventoDeFolhaDePagamentoBO ConsultaEvento(int idEventoDeFolhaDePagamento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiEventos(IEnumerable<int> ids_lista)
        {
            throw new NotImplementedException();
        }

        public void SalvaEvento(EventoDeFolhaDePagamentoBO evento)
        {
            throw new NotImplementedException();
        }
    }
}
