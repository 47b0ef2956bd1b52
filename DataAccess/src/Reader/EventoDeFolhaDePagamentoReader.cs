/*
 * Reads payroll events (eventos de folha). QueryEventos projects every column of an event,
 * including a debit and a credit account id for each kind named in the properties, plus a
 * credit-only net-payable account. The list and both lookups build on that one query.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EventoDeFolhaDePagamentoReader : BasicReader
    {
        /// <summary>
        /// Deferred, so each public method below filters or sorts it and runs its own query.
        /// </summary>
        private IQueryable<EventoDeFolhaDePagamentoDTO> QueryEventos
        {
            get
            {
                return from evento in Db.GetTable<EventoDeFolhaDePagamentoEntity>()
                       select new EventoDeFolhaDePagamentoDTO
                       {
                           Id = evento.Id,
                           TimeStamp = evento.TimeStamp,
                           Categoria = evento.Categoria,
                           Codigo = evento.Codigo,
                           IdContaCreditoAdtoDecimoTerceiro = evento.IdContaCreditoAdtoDecimoTerceiro,
                           IdContaCreditoAdtoSalario = evento.IdContaCreditoAdtoSalario,
                           IdContaCreditoAutonomos = evento.IdContaCreditoAutonomos,
                           IdContaCreditoDecimoTerceiro = evento.IdContaCreditoDecimoTerceiro,
                           IdContaCreditoFerias = evento.IdContaCreditoFerias,
                           IdContaCreditoLiquidoAPagar = evento.IdContaCreditoLiquidoAPagar,
                           IdContaCreditoProLabore = evento.IdContaCreditoProLabore,
                           IdContaCreditoRescisao = evento.IdContaCreditoRescisao,
                           IdContaCreditoSalarioMensal = evento.IdContaCreditoSalarioMensal,
                           IdContaCreditoTributo = evento.IdContaCreditoTributo,
                           IdContaDebitoAdtoDecimoTerceiro = evento.IdContaDebitoAdtoDecimoTerceiro,
                           IdContaDebitoAdtoSalario = evento.IdContaDebitoAdtoSalario,
                           IdContaDebitoAutonomos = evento.IdContaDebitoAutonomos,
                           IdContaDebitoDecimoTerceiro = evento.IdContaDebitoDecimoTerceiro,
                           IdContaDebitoFerias = evento.IdContaDebitoFerias,
                           IdContaDebitoProLabore = evento.IdContaDebitoProLabore,
                           IdContaDebitoRescisao = evento.IdContaDebitoRescisao,
                           IdContaDebitoSalarioMensal = evento.IdContaDebitoSalarioMensal,
                           IdContaDebitoTributo = evento.IdContaDebitoTributo,
                           IsAtivo = evento.IsAtivo,
                           Nome = evento.Nome,
                           Tipo = evento.Tipo
                       };
            }
        }

        /// <summary>
        /// Every event, inactive ones included, in code order.
        /// </summary>
        public List<EventoDeFolhaDePagamentoDTO> ListaEventos()
        {
            return QueryEventos.OrderBy(e => e.Codigo).ToList();
        }

        /// <summary>
        /// Null when there is no such event.
        /// </summary>
        public EventoDeFolhaDePagamentoDTO ConsultaEvento(int idEvento)
        {
            // Filters on the id inside the same query, so only one row is read.
            return QueryEventos.FirstOrDefault(e => e.Id == idEvento);
        }

        /// <summary>
        /// The event of the payroll code; null when none has it.
        /// </summary>
        public EventoDeFolhaDePagamentoDTO ConsultaEvento(string codigo)
        {
            // Exact comparison on the code. If two events share a code, the first row the database
            // returns wins, since no order is set.
            return QueryEventos.FirstOrDefault(e => e.Codigo == codigo);
        }
    }
}
