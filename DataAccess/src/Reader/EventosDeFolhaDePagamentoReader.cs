/*
 * Hands the listing of payroll events to a new EventoDeFolhaDePagamentoReader and returns its list
 * unchanged, adding no filter or order of its own.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EventosDeFolhaDePagamentoReader : BasicReader
    {
        /// <summary>
        /// Every payroll event, by code.
        /// </summary>
        public List<EventoDeFolhaDePagamentoDTO> ListaEventos()
        {
            return new EventoDeFolhaDePagamentoReader().ListaEventos();
        }
    }
}
