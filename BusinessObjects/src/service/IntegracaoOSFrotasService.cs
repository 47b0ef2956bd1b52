using DataAccess.Context;
using Domain.Compras;
using Domain.Frotas;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BusinessObjects.service
{
   /// <summary>
   /// Processes billed fleet service order events for the TALDAVIO database only, using one static
   /// queue and one worker thread.
   /// </summary>
   public class IntegracaoOSFrotasService
   {
      private static readonly Queue<EventoDeIntegracaoFrotasBO> filaDeEventosAProcessar = new Queue<EventoDeIntegracaoFrotasBO>();
      private static bool processandoEventos;

      public static void Inicializa()
      {
         // Returns at once when TALDAVIO is not among the configured databases, so no events are
         // loaded.
         var databaseName = AppDataContext.Parameters.DatabaseNames.Contains("TALDAVIO");
         if (!databaseName)
            return;

            try
            {
               // Inicializa o WorkingUnit para este databaseName
               WorkingUnit.InitWithoutSession("TALDAVIO");

               // Cria um repositorio
               Repositorio repositorio = new Repositorio();

               // Lista os eventos nao processados
               List<EventoDeIntegracaoFrotasBO> eventos = repositorio.EventosDeIntegracaoFrotas.ListaEventosNaoProcessados();
               if (eventos.Any())
                  IncluiEventos(eventos);
            }
            catch (Exception e)
            {
               LoggerWriter.Write(string.Format("[IntegracaoOSFrotasService, {0:dd/MM/yyyy HH:mm:ss}] {1}", DateTime.Now, e.Message));
            }
            finally
            {
               WorkingUnit.FinalizeWork();
            }
      }

      public static void IncluiEventos(IEnumerable<EventoDeIntegracaoFrotasBO> eventos)
      {
         foreach (EventoDeIntegracaoFrotasBO evento in eventos)
         {
            IncluiEvento(evento);
         }
      }

      /// <summary>
      /// Synchronized locks on the type, so enqueueing and the flag check are serialised among
      /// callers; the worker reads the queue and clears the flag under that same lock.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      public static void IncluiEvento(EventoDeIntegracaoFrotasBO evento)
      {
         filaDeEventosAProcessar.Enqueue(evento);
         // The flag is set here before the new thread starts, so later calls do not start extra
         // threads over the same queue.
         if (processandoEventos)
            return;
         processandoEventos = true;

            // Inicia a thread de processamento
            Thread thread = new Thread(processaEventos);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
      }

      private static void processaEventos()
      {
         bool filaEsvaziada = false;
         try
         {
            // Inicializa o WorkingUnit para este databaseName
            WorkingUnit.InitWithoutSession("TALDAVIO");

            // Unlike EventosService, the whole batch shares one transaction: one failing event
            // rolls back every event in the batch, and none receives a processing date.
            WorkingUnit.StartTransaction();
            Repositorio repositorio = new Repositorio();

            while (true)
            {
               EventoDeIntegracaoFrotasBO evento;
               lock (typeof(IntegracaoOSFrotasService))
               {
                  if (filaDeEventosAProcessar.Count == 0)
                  {
                     filaEsvaziada = true;
                     processandoEventos = false;
                     break;
                  }
                  evento = filaDeEventosAProcessar.Dequeue();
               }

               // Any other Classe is dequeued and dropped without a processing date.
               if (evento.Classe == "OrdemDeServicoFrotasFaturada")
                  processaOrdemFaturada(repositorio, evento);
               else if (evento.Classe == "OrdemDeServicoFrotasFaturadaSemCustos")
                  processaOrdemFaturadaSemCustos(repositorio, evento);
            }
            // The flag is cleared before SubmitChanges, so a new worker can start while this batch
            // is still committing.
            repositorio.SubmitChanges();

            WorkingUnit.CommitTransaction();
         }
         catch (Exception ex)
         {
            // Cleared on failure too, so the next enqueued event starts a new worker; events
            // dequeued in the failed batch are not re-queued until Inicializa runs again.
            if (!filaEsvaziada)
               lock (typeof(IntegracaoOSFrotasService))
                  processandoEventos = false;
            WorkingUnit.RollbackTransaction();
            LoggerWriter.Write(" - IntegracaoOSFrotasService.processaEventos - " + ex.Message);
         }
         finally
         {
            WorkingUnit.FinalizeWork();
         }
      }

      private static void processaOrdemFaturada(Repositorio repositorio, EventoDeIntegracaoFrotasBO evento)
      {
         var eventoDeserializado = JsonConvert.DeserializeObject<OrdemDeServicoFrotasFaturada>(evento.Dados);

         OrigemDeIntegracaoBO origem = repositorio.OrigensDeIntegracao.ConsultaOrigemRelacionadaAoCliente(eventoDeserializado.IdCliente);

         repositorio.OrdensDeServicosFrotas.AtualizaSituacaoDeOrdemDeServico(origem, eventoDeserializado.NumeroDaOS, eventoDeserializado.Situacao);

         evento.DataEHoraDoProcessamento = DateTime.Now;
         repositorio.EventosDeIntegracaoFrotas.SalvaEvento(evento);
      }

      private static void processaOrdemFaturadaSemCustos(Repositorio repositorio, EventoDeIntegracaoFrotasBO evento)
      {
         var eventoDeserializado = JsonConvert.DeserializeObject<OrdemDeServicoFrotasFaturadaSemCustos>(evento.Dados);

         OrigemDeIntegracaoBO origem = repositorio.OrigensDeIntegracao.ConsultaOrigemRelacionadaAoCliente(eventoDeserializado.IdCliente);

         repositorio.OrdensDeServicosFrotas.AtualizaSituacaoDeOrdemDeServico(origem, eventoDeserializado.NumeroDaOS, eventoDeserializado.Situacao);

         evento.DataEHoraDoProcessamento = DateTime.Now;
         repositorio.EventosDeIntegracaoFrotas.SalvaEvento(evento);
      }

   }
}
