/*
 * Reads the log of events recorded by the Nuntec integration. QueryEventos is the shared
 * newest-first projection, with a flag telling whether an event holds exceptions. ListaArvore
 * builds the year, month and day tree used to browse the log. ListaEventos reads one day of
 * events, and ConsultaEvento reads one event by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the events logged by the Nuntec fleet integration.
    /// </summary>
    public class EventoNuntecReader : BasicReader
    {
        private IQueryable<EventoNuntecDTO> QueryEventos
        {
            get
            {
                return from evento in Db.GetTable<EventoNuntecEntity>()
                       orderby evento.DataEHora descending
                       select new EventoNuntecDTO
                       {
                           // IsPossuiExcecoes is true when Excecoes is neither null nor empty.
                           // Whitespace alone still counts as having exceptions.
                           Id = evento.Id,
                           TimeStamp = evento.TimeStamp,
                           DataEHora = evento.DataEHora,
                           Origem = evento.Origem,
                           Dados = evento.Dados,
                           Excecoes = evento.Excecoes,
                           IsPossuiExcecoes = evento.Excecoes != null && evento.Excecoes != ""
                       };
            }
        }

        /// <summary>
        /// The years, months and days that have events, newest first.
        /// </summary>
        public ArvoreDeEventosNuntecDTO ListaArvore()
        {
            // Every event's timestamp is read into memory, where the time is dropped and duplicate
            // days removed. The cost therefore grows with the size of the log.
            var datas = Db.GetTable<EventoNuntecEntity>().Select(e => e.DataEHora).ToList().Select(d => d.Date).Distinct().ToList();
            // Years, months and days are each sorted descending. Events on two days of one month
            // give one year holding one month with two days.
            return new ArvoreDeEventosNuntecDTO
            {
                Anos = datas.GroupBy(d => d.Year).OrderByDescending(a => a.Key).Select(a => new ArvoreDeEventosNuntecDTO.AnoDTO
                {
                    Ano = a.Key,
                    Meses = a.GroupBy(d => d.Month).OrderByDescending(m => m.Key).Select(m => new ArvoreDeEventosNuntecDTO.MesDTO
                    {
                        Mes = m.Key,
                        Dias = m.Select(d => d.Day).Distinct().OrderByDescending(d => d).ToList()
                    }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// The events of the given day, whatever its time part.
        /// </summary>
        public List<EventoNuntecDTO> ListaEventos(DateTime dataDoEvento)
        {
            // Half-open day range [inicio, fim), so the time of dataDoEvento is ignored. Results
            // keep QueryEventos' newest-first order.
            var inicio = dataDoEvento.Date;
            var fim = inicio.AddDays(1);
            return QueryEventos.Where(e => e.DataEHora >= inicio && e.DataEHora < fim).ToList();
        }

        public EventoNuntecDTO ConsultaEvento(int idEvento)
        {
            // Null when no event has the id.
            return QueryEventos.FirstOrDefault(e => e.Id == idEvento);
        }
    }
}
