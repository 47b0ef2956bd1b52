/*
 * Declares Consulta by id, batch Exclui by id set, and Salva for EventoDeFolhaDePagamentoBO.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IEventoDeFolhaDePagamentoRepository
    {
        EventoDeFolhaDePagamentoBO ConsultaEvento(int idEventoDeFolhaDePagamento);
        void ExcluiEventos(IEnumerable<int> ids_lista);
        void SalvaEvento(EventoDeFolhaDePagamentoBO evento);
    }
}
