/*
 * Keeps one event queue per database and runs the queued domain events on background threads, each
 * event inside its own transaction. At startup, Inicializa loads the unprocessed events of every
 * configured database and queues them; IncluiEvento and IncluiEventos let other code queue new
 * events later. Queuing starts a worker thread only while the database's context is not flagged as
 * processing; the worker empties the queue and then clears the flag. Each event is routed by its
 * Classe string to a handler that deserializes its JSON Dados, then the event is stamped and saved
 * in the same transaction, so a failing handler also leaves the stamp uncommitted.
 */
using DataAccess.Context;
using Domain;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.interfaces;
using Domain.IRPF;
using Infra.Email;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;

namespace BusinessObjects.service
{
   public class EventosService
   {

      /// <summary>
      /// Shared by every thread and keyed by the upper-cased database name, so "erp" and "ERP"
      /// resolve to the same context, queue and IsProcessando flag.
      /// </summary>
      private static readonly ConcurrentDictionary<string, EventoContext> contextos = new ConcurrentDictionary<string, EventoContext>();

      /// <summary>
      /// Runs once per name in AppDataContext.Parameters.DatabaseNames, registering a context and
      /// feeding it that database's pending events; a failure in one database is logged and the
      /// loop moves on to the next.
      /// </summary>
      public static void Inicializa()
      {
         foreach (string databaseName in AppDataContext.Parameters.DatabaseNames)
         {
            try
            {
               var databaseNameUpper = databaseName.ToUpper();
               var contexto = new EventoContext(databaseNameUpper);
               contextos.TryAdd(databaseNameUpper, contexto);

               // Inicializa o WorkingUnit para este databaseName
               WorkingUnit.InitWithoutSession(databaseName);

               // Cria um repositorio
               Repositorio repositorio = new Repositorio();

               // Lista os eventos nao processados
               List<EventoBO> eventos = repositorio.Eventos.ListaEventosNaoProcessados();
               // With no pending events nothing is queued and no worker thread is started for this
               // database.
               if (eventos.Any())
                  incluiEventos(contexto, eventos);
            }
            catch (Exception e)
            {
               // Only the exception message and a dd/MM/yyyy HH:mm:ss timestamp are logged, not
               // the database name.
               LoggerWriter.Write(string.Format("[EventosService, {0:dd/MM/yyyy HH:mm:ss}] {1}", DateTime.Now, e.Message));
            }
            finally
            {
               // Runs even after a failure, so each database's unit of work is closed before the
               // next database's InitWithoutSession.
               WorkingUnit.FinalizeWork();
            }
         }
      }

      /// <summary>
      /// Creates the context on first use for a database not seen by Inicializa. For three events
      /// on an idle context, the first sets the flag and starts one thread, and the other two are
      /// only queued for that same worker to pick up.
      /// </summary>
      public static void IncluiEventos(string databaseName, IEnumerable<EventoBO> eventos)
      {
         var databaseNameUpper = databaseName.ToUpper();
         var contexto = contextos.ContainsKey(databaseNameUpper) ? contextos[databaseNameUpper] : null;
         if(contexto == null)
         {
            contexto = new Domain.Evento.EventoContext(databaseNameUpper);
            contextos.TryAdd(databaseNameUpper, contexto);
         }

         foreach (EventoBO evento in eventos)
         {
            // Queued before the check so that a thread started for this event finds at least this
            // one item.
            contexto.FilaDeEventos.Enqueue(evento);

            if (!IsCriarThread(contexto, evento))
               continue;

            // Inicia a thread de processamento
            Thread threadEventos = new Thread(() => processaEventos(contexto));
            threadEventos.Start();
         }
      }

      /// <summary>
      /// Single-event form of IncluiEventos, with the same lazy context creation and thread-start
      /// rule.
      /// </summary>
      public static void IncluiEvento(string databaseName, EventoBO evento)
      {
         var databaseNameUpper = databaseName.ToUpper();
         var contexto = contextos.ContainsKey(databaseNameUpper) ? contextos[databaseNameUpper] : null;
         if (contexto == null)
         {
            contexto = new Domain.Evento.EventoContext(databaseNameUpper);
            contextos.TryAdd(databaseNameUpper, contexto);
         }

         contexto.FilaDeEventos.Enqueue(evento);

         if (!IsCriarThread(contexto, evento))
            return;

         // Inicia a thread de processamento
         Thread threadEventos = new Thread(() => processaEventos(contexto));
         threadEventos.Start();
      }

      /// <summary>
      /// Returns true exactly once per idle period: it flips IsProcessando to true, and only
      /// processaEventos sets it back to false. A caller that gets true must start a worker, or the
      /// flag stays set and later events are only queued.
      /// </summary>
      public static bool IsCriarThread(EventoContext contexto, EventoBO evento)
      {
         // Verifica se estah processando
         if (contexto.IsProcessando)
            return false;

         // Não está processando, entao altera a variavel para true e segue o processamento
         contexto.IsProcessando = true;

         return true;
      }

      /// <summary>
      /// Used by Inicializa, which has already created and registered the context.
      /// </summary>
      private static void incluiEventos(EventoContext contexto, IEnumerable<EventoBO> eventos)
      {
         foreach (EventoBO evento in eventos)
         {
            contexto.FilaDeEventos.Enqueue(evento);

            if (!IsCriarThread(contexto, evento))
               continue;

            // Inicia a thread de processamento
            Thread threadEventos = new Thread(() => processaEventos(contexto));
            threadEventos.Start();
         }
      }

      /// <summary>
      /// Worker body: keeps dequeuing while the queue reports items, so events queued while it runs
      /// are handled by this same thread.
      /// </summary>
      private static void processaEventos(EventoContext contexto)
      {
         try
         {
            while (contexto.FilaDeEventos.Count > 0)
            {
               EventoBO evento;
               bool conseguiu = contexto.FilaDeEventos.TryDequeue(out evento);

               // A failed TryDequeue just re-checks Count rather than ending the loop.
               if (!conseguiu)
                  continue;

               // processaEvento catches its own exceptions, so one failing event does not stop the
               // rest of the queue.
               processaEvento(contexto.DatabaseName, evento);
            }
         }
         catch (Exception ex)
         {
            LoggerWriter.Write(" - EventosService.processaEventos - " + ex.Message);
         }
         finally
         {
            // Cleared whether the loop ends normally or an exception escapes, so a later event
            // can start a new thread for this database.
            contexto.IsProcessando = false;
         }
      }

      /// <summary>
      /// Gives each event its own unit of work and transaction on the context's database. A Classe
      /// that matches no case still reaches the stamping code, so the event is saved as processed
      /// with no handler work done.
      /// </summary>
      private static void processaEvento(string databaseName, EventoBO evento)
      {
         try
         {
            // Inicializa o WorkingUnit para este databaseName
            WorkingUnit.InitWithoutSession(databaseName);

            WorkingUnit.StartTransaction();

            Repositorio repositorio = new Repositorio();

            // Matching is an exact, case-sensitive comparison against these literal class names.
            switch(evento.Classe)
            {
               case "ValorDeSaidaDeEstoqueAlterado":
                  var valorDeSaidaDeEstoqueAlterado = JsonConvert.DeserializeObject<ValorDeSaidaDeEstoqueAlterado>(evento.Dados);
                  processaValorDeSaidaDeEstoqueAlterado(repositorio, valorDeSaidaDeEstoqueAlterado);
                  break;
               case "LancamentoContabilBO":
                  var lancamento = JsonConvert.DeserializeObject<LancamentoContabilBO>(evento.Dados);
                  processaLancamentoContabil(repositorio, lancamento);
                  break;
               case "OrdemDeCompraAprovada":
                  var ordemDeCompraAprovada = JsonConvert.DeserializeObject<Domain.Compras.OrdemDeCompraAprovada>(evento.Dados);
                  processaOrdemDeCompraAprovada(repositorio, ordemDeCompraAprovada);
                  break;
               case "RequisicaoDeCompraAprovada":
                  {
                     var requisicaoDeCompraAprovada = JsonConvert.DeserializeObject<Domain.Compras.RequisicaoDeCompraAprovada>(evento.Dados);
                     processaRequisicaoDeCompraAprovada(repositorio, requisicaoDeCompraAprovada);
                     break;
                  }
               case "RequisicaoDeCompraReprovada":
                  {
                     var requisicaoDeCompraReprovada = JsonConvert.DeserializeObject<Domain.Compras.RequisicaoDeCompraReprovada>(evento.Dados);
                     processaRequisicaoDeCompraReprovada(repositorio, requisicaoDeCompraReprovada);
                     break;
                  }
               case "RequisicaoDeCompraRetornadaParaProvidencias":
                  {
                     var requisicaoDeCompraRetornada = JsonConvert.DeserializeObject<Domain.Compras.RequisicaoDeCompraRetornadaParaProvidencias>(evento.Dados);
                     processaRequisicaoDeCompraRetornadaParaProvidencias(repositorio, requisicaoDeCompraRetornada);
                     break;
                  }
            }

            // Stamped only after the handler returns; the save and SubmitChanges share the
            // handler's transaction, so one commit records both the business changes and the
            // processed state.
            evento.DataEHoraDoProcessamento = DateTime.Now;
            repositorio.Eventos.SalvaEvento(evento);
            repositorio.SubmitChanges();

            WorkingUnit.CommitTransaction();
         }
         catch (Exception ex)
         {
            // Undoes the handler's changes and the event stamp together; the log line carries the
            // event's Classe and Id so the failed event can be found.
            WorkingUnit.RollbackTransaction();
            LoggerWriter.Write(string.Format(" {0}, id={1} - {2}", evento.Classe, evento.Id, ex.Message));
         }
         finally
         {
            WorkingUnit.FinalizeWork();
         }
      }

      /// <summary>
      /// Brings accounting entries in line with a changed stock-exit value, choosing the source
      /// document by Origem. When the source record or entry is missing the method returns
      /// silently, and the caller still marks the event processed.
      /// </summary>
      private static void processaValorDeSaidaDeEstoqueAlterado(Repositorio repositorio, ValorDeSaidaDeEstoqueAlterado valorDeSaidaDeEstoqueAlterado)
      {
         switch (valorDeSaidaDeEstoqueAlterado.Origem)
         {
            case "AplicacaoDeInsumos":
               var ficha = repositorio.FichasDeAplicacaoDeInsumos.ConsultaFichaQueContemAAplicacao(valorDeSaidaDeEstoqueAlterado.IdOrigem);
               if (ficha == null)
                  return;
               ficha.Repositorio = repositorio;
               // The old entries of the sheet are deleted and submitted before Contabiliza builds
               // the replacement entries from the current data.
               repositorio.LancamentosContabeis.Exclui("FichaDeAplicacaoDeInsumos", ficha.Id);
               repositorio.SubmitChanges();
               var lancamentos = ficha.Contabiliza();
               repositorio.LancamentosContabeis.Salva(lancamentos);

               break;
            case "AbastecimentoDeCombustivel":
               var abastecimento = repositorio.AbastecimentosDeCombustiveis.ConsultaAbastecimento(valorDeSaidaDeEstoqueAlterado.IdOrigem);
               if (abastecimento == null)
                  return;
               abastecimento.Repositorio = repositorio;
               // Unlike the other cases, this one edits the existing entry of the stock movement
               // in place: its value becomes NovoValor and debits and credits are recalculated
               // from it.
               var lancamento = repositorio.LancamentosContabeis.Consulta("MovimentoDeEstoque", valorDeSaidaDeEstoqueAlterado.IdMovimento);
               if (lancamento == null)
                  return;
               lancamento.Valor = valorDeSaidaDeEstoqueAlterado.NovoValor;
               lancamento.RecalculaDebitos();
               lancamento.RecalculaCreditos();
               repositorio.LancamentosContabeis.Salva(lancamento);
               break;
            case "Consumo de rações da pecuária":
               var consumo = repositorio.ConsumosDeRacoesDaPecuaria.ConsultaConsumo(valorDeSaidaDeEstoqueAlterado.IdOrigem);
               if (consumo == null)
                  return;
               consumo.Repositorio = repositorio;
               // The existing entries of this consumption are deleted before Contabiliza produces
               // the new ones, without an intermediate SubmitChanges.
               repositorio.LancamentosContabeis.Exclui("Consumo de rações da pecuária", consumo.Id);
               var lancamentoContabilConsumoRacao = consumo.Contabiliza();
               repositorio.LancamentosContabeis.Salva(lancamentoContabilConsumoRacao);

               break;
            case "ConsumoDeRacao":
               // Inventories of rations in farms are regenerated the same way as the application
               // sheet: delete, submit, then re-post.
               var inventario= repositorio.InventariosDeRacoesEmGranjas.Consulta(valorDeSaidaDeEstoqueAlterado.IdOrigem);
               if (inventario == null)
                  return;
               inventario.Repositorio = repositorio;
               repositorio.LancamentosContabeis.Exclui("ConsumoDeRacao", inventario.Id);
               repositorio.SubmitChanges();
               var lancamentoContabilInventarioDeRacoesEmGranja = inventario.Contabiliza();
               repositorio.LancamentosContabeis.Salva(lancamentoContabilInventarioDeRacoesEmGranja);

               break;
         }
      }

      /// <summary>
      /// Attaches the transaction's repository to the deserialized entry before
      /// LancamentoIRPFService posts it.
      /// </summary>
      private static void processaLancamentoContabil(Repositorio repositorio, LancamentoContabilBO lancamento)
      {
         lancamento.Repositorio = repositorio;

         LancamentoIRPFService lancamentoIRPFService = new LancamentoIRPFService(repositorio);
         lancamentoIRPFService.Contabiliza(lancamento);
      }

      /// <summary>
      /// Handles one approval of a purchase order; a missing order ends the handler and the event
      /// is still marked processed.
      /// </summary>
      private static void processaOrdemDeCompraAprovada(Repositorio repositorio, Domain.Compras.OrdemDeCompraAprovada ordemDeCompraAprovada)
      {
         var ordem = repositorio.OrdensDeCompras.Consulta(ordemDeCompraAprovada.IdOrdem);
         if (ordem == null)
            return;

         ordem.Repositorio = repositorio;
         // Final approval is reported when the order needs only one approval or already has more
         // than one; for example, a double-approval order with exactly one recorded approval
         // instead goes to the else branch to request a second.
         if (!ordem.IsRequerDuplaAlcada || ordem.Aprovacoes.Count > 1)
            ordem.ReportaAprovacao(ordemDeCompraAprovada.NomeDoAprovador);
         else
         {
            // Envia solicitação de aprovação para as pessoas associadas a empresa da ordem, que tenham alçada maior ou igual a atual e não sejam o aprovador atual.
            var destinatarios = from u in repositorio.Usuarios.ListaUsuariosAtivosComPermissao(ordem.IdEmpresa, 37)
                                where
                                    u.Id != ordemDeCompraAprovada.IdAprovador &&
                                    u.ValorAlcadaCompras >= ordem.ValorAtualEmMoedaCorrente
                                select u.Id;

            // The LINQ query is deferred; ToList runs it once so the recipient list passed on is
            // fixed. Recipients need the permission with id 37 and a purchase limit at least the
            // order's current value, and the approver who just acted is excluded.
            var destinatariosList = destinatarios.ToList();

            // One email per parameter set returned by the order; if Send throws, the exception
            // reaches processaEvento and the whole transaction is rolled back.
            var emailsParametros = ordem.GeraSolicitacoesDeAprovacao(destinatariosList);
            foreach (var emailParam in emailsParametros)
            {
               var emailSender = new EmailSender();
               emailSender.Send(emailParam, null);
            }
         }
      }

      /// <summary>
      /// The three requisition handlers share one shape: load by IdRequisicao, return silently if
      /// absent, attach the repository, then report the outcome with the reviewer's name and
      /// comments.
      /// </summary>
      private static void processaRequisicaoDeCompraAprovada(Repositorio repositorio, Domain.Compras.RequisicaoDeCompraAprovada requisicaoDeCompraAprovada)
      {
         var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(requisicaoDeCompraAprovada.IdRequisicao);
         if (requisicao == null)
            return;
         requisicao.Repositorio = repositorio;
         requisicao.ReportaAprovacao(requisicaoDeCompraAprovada.NomeDoAprovador, requisicaoDeCompraAprovada.Comentarios);
      }

      /// <summary>
      /// Reports through ReportaAprovacao, passing NomeDoAvaliador and the comments.
      /// </summary>
      private static void processaRequisicaoDeCompraReprovada(Repositorio repositorio, Domain.Compras.RequisicaoDeCompraReprovada requisicaoDeCompraReprovada)
      {
         var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(requisicaoDeCompraReprovada.IdRequisicao);
         if (requisicao == null)
            return;
         requisicao.Repositorio = repositorio;
         requisicao.ReportaAprovacao(requisicaoDeCompraReprovada.NomeDoAvaliador, requisicaoDeCompraReprovada.Comentarios);
      }

      /// <summary>
      /// Reports through ReportaSolicitacaoDeProvidencias, which receives the evaluator's name and
      /// comments.
      /// </summary>
      private static void processaRequisicaoDeCompraRetornadaParaProvidencias(Repositorio repositorio, Domain.Compras.RequisicaoDeCompraRetornadaParaProvidencias requisicaoDeCompraRetornada)
      {
         var requisicao = repositorio.RequisicoesDeCompras.ConsultaRequisicao(requisicaoDeCompraRetornada.IdRequisicao);
         if (requisicao == null)
            return;
         requisicao.Repositorio = repositorio;
         requisicao.ReportaSolicitacaoDeProvidencias(requisicaoDeCompraRetornada.NomeDoAvaliador, requisicaoDeCompraRetornada.Comentarios);
      }

   }
}
