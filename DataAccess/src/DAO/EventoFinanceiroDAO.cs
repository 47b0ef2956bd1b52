/*
 * Reads financial events and saves one through the current unit of work's data context. That unit
 * must have been begun, or GetDb's null makes each call throw.
 */
using DataAccess.Context;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.DAO
{
    public class EventoFinanceiroDAO : GenericDAO<EventoFinanceiro>
    {
        /// <summary>
        /// Null when there is no such event.
        /// </summary>
        public EventoFinanceiro Consulta(int id)
        {
            return WorkingUnit.GetDb().GetTable<EventoFinanceiro>().FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Every financial event, by name.
        /// </summary>
        public List<EventoFinanceiro> Lista()
        {
            return WorkingUnit.GetDb().GetTable<EventoFinanceiro>().OrderBy(e => e.Nome).ToList();
        }

        public EventoFinanceiro Salva(EventoFinanceiro evento)
        {
            var db = WorkingUnit.GetDb();
            Grava(db, evento);
            // SubmitChanges sends whatever Grava staged; Salva then returns the instance it was
            // given.
            db.SubmitChanges();
            return evento;
        }
    }
}
