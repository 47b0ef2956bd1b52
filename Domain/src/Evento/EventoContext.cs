/*
 * Pairs a thread-safe queue of EventoBO items with a database name fixed at construction and a
 * plain, unsynchronized IsProcessando flag.
 */
using System.Collections.Concurrent;

namespace Domain.Evento
{
   public class EventoContext
   {
      public ConcurrentQueue<EventoBO> FilaDeEventos { get; } = new ConcurrentQueue<EventoBO>();

      public string DatabaseName { get; }

      public bool IsProcessando { get; set; }

      public EventoContext(string databaseName)
      {
         DatabaseName = databaseName;
      }
   }
}
