/*
 * Runs two daily background jobs that email reminders about scheduled obligations, one to clients
 * and one to internal users, for each configured database. Inicializa schedules them on
 * thread-pool timers. Each run then works through the databases one at a time, each in its own
 * transaction: it reads an on/off switch, templates and a mail account from system parameters,
 * decides which notice (first, second or overdue) each scheduled obligation is due for, sends
 * mail, stores the new notices and commits. A notice recorded in the last 90 days for the same
 * obligation, due date and notice number is not chosen again. Clients get one email per
 * obligation, while users get one email each listing all their due obligations in an HTML table.
 */
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Entity;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.entity;
using Infra.Email;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Threading;

namespace BusinessObjects.service
{
   /// <summary>
   /// All state is static, so the whole process shares one pair of timers and one pair of run
   /// flags, however many instances exist.
   /// </summary>
   public class NotificacoesDeObrigacoesService
    {
      /// <summary>
      /// Set on the first call to Inicializa and never cleared, so later calls return at once and
      /// the timers are created only once per process.
      /// </summary>
      private static bool inicializado;
      /// <summary>
      /// Holding the timers in static fields keeps them referenced; a System.Threading.Timer that
      /// is no longer referenced can be collected and stop firing.
      /// </summary>
      private static Timer timerClientes;
      private static Timer timerUsuarios;
      private static TimerCallback callbackClientes;
      private static TimerCallback callbackUsuarios;
      /// <summary>
      /// True while a run of that kind is in progress. A timer tick that arrives during a long run
      /// returns without doing anything instead of starting a second run.
      /// </summary>
      private static bool notificandoClientes;
      private static bool notificandoUsuarios;


      /// <summary>
      /// Only schedules the two jobs and returns; the work itself runs later on timer threads.
      /// </summary>
      public static void Inicializa()
      {
         if ( inicializado ) return;

         inicializado = true;

         // Disposes any earlier timers before replacing them. Because of the guard above, both
         // fields are still null on the first call.
         if ( timerClientes != null )
            timerClientes.Dispose();

         if ( timerUsuarios != null )
            timerUsuarios.Dispose();

         // The client job first fires ten seconds from now. The check below moves the moment
         // forward a day only when it is already in the past.
         var agendamentoClientes = DateTime.Now.AddSeconds(10);

         if ( DateTime.Now > agendamentoClientes )
            agendamentoClientes = agendamentoClientes.AddDays(1);

         // The Timer constructor takes the delay and period as int milliseconds. The 24-hour
         // period is 86,400,000 ms, well within the int range.
         var msAteInicioClientes = (int)( agendamentoClientes - DateTime.Now ).TotalMilliseconds;
         var msPeriodoClientes = (int)( new TimeSpan(24, 0, 0) ).TotalMilliseconds;

         callbackClientes = new TimerCallback(notificaClientes);
         timerClientes = new Timer(callbackClientes, null, msAteInicioClientes, msPeriodoClientes);

         // The user job runs at 12:30 local time. At 14:00, today's 12:30 has passed, so it moves
         // to tomorrow and the first delay is 22.5 hours, 81,000,000 ms. At 09:00 the delay is 3.5
         // hours, 12,600,000 ms.
         var agendamentoUsuarios = DateTime.Today.AddHours(12).AddMinutes(30);

         if ( DateTime.Now > agendamentoUsuarios )
            agendamentoUsuarios = agendamentoUsuarios.AddDays(1);

         var msAteInicioUsuarios = (int)(agendamentoUsuarios - DateTime.Now).TotalMilliseconds;
         var msPeriodoUsuarios = (int)(new TimeSpan(24, 0, 0)).TotalMilliseconds;

         // After the first run, each timer fires every 24 hours counted from that first run.
         callbackUsuarios = new TimerCallback(notificaUsuarios);
         timerUsuarios = new Timer(callbackUsuarios, null, msAteInicioUsuarios, msPeriodoUsuarios);
      }

      /// <summary>
      /// Timer callback for the client job; stateInfo is not read. Missing configuration throws
      /// here, whereas the user job logs it and skips only that database.
      /// </summary>
      private static void notificaClientes( object stateInfo )
      {
         if ( notificandoClientes )
            return;
         
         try
         {
            // The try wraps the whole loop over databases. An exception in one database, such as a
            // missing subject, text or mail account, rolls that one back and skips every database
            // after it in this run.
            foreach ( var databaseName in AppDataContext.Parameters.DatabaseNames )
            {
               // The flag is raised inside the loop, so it is set only when at least one database
               // name exists; the finally block clears it either way.
               notificandoClientes = true;
               // Each database gets its own unit of work and transaction. Every iteration ends
               // with either a rollback or a commit, followed by FinalizeWork, before the next
               // database starts.
               WorkingUnit.InitWithoutSession(databaseName);
               WorkingUnit.StartTransaction();
               var db = WorkingUnit.GetDb();

               // When the switch is off, nothing is written: the transaction is rolled back and
               // the unit is closed before moving on.
               var isNotificacaoAtiva = new ParametroDeSistemaRepository().ValorDeParametroAsBool("NOTIFICAR_CLIENTES_SOBRE_OBRIGACOES");

               if (!isNotificacaoAtiva)
               {
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();

                  continue;
               }

               // An empty list of scheduled obligations ends this database the same way, without
               // writing anything.
               var obrigacoes = new ObrigacoesAgendadasReader().ListaObrigacoesParaNotificacaoDeClientes();

               if (!obrigacoes.Any())
               {
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();

                  continue;
               }                              

               var modeloAssunto = new ParametroDeSistemaRepository().ValorDeParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");
               if (string.IsNullOrEmpty(modeloAssunto))
                  throw new Exception("Assunto do e-mail não definido!");

               var modeloTexto = new ParametroDeSistemaRepository().ValorDeParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");
               if (string.IsNullOrEmpty(modeloTexto))
                  throw new Exception("Texto do e-mail não definido!");

               var idContaDeEmail = new ParametroDeSistemaRepository().ValorDeParametroAsInt("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");
               var contaDeEmail = new ContaDeEmailDAO().Consulta(idContaDeEmail);
               if (contaDeEmail == null)
                  throw new Exception("Conta de email não encontrada!");

               // Reference data is loaded once per database: obligation settings by id, client
               // notice history for the last 90 days, and client-obligation links, both grouped by
               // client. Indexing an ILookup with a missing key yields an empty sequence, so the
               // history checks below need no Contains test.
               var obrigacoesDictionary = new ObrigacaoDAO().Lista().ToDictionary(o => o.Id);
               var notificacoesLookup = new NotificacaoDeObrigacaoRepository().ListaNotificacoesDeClientes(DateTime.Today.AddDays(-90), DateTime.Today).ToLookup(n => n.IdCliente);

               var clienteObrigacaoLookup = new ClienteObrigacaoDAO().Lista().ToLookup(c => c.IdCliente);

               var novasNotificacoes = new List<NotificacaoDeObrigacaoDTO>();

               foreach (var obrigacaoAgendada in obrigacoes)
               {
                  // Skips an entry that has no obligation id or whose id is not in the obligation
                  // table.
                  if (!obrigacaoAgendada.IdObrigacao.HasValue || !obrigacoesDictionary.ContainsKey(obrigacaoAgendada.IdObrigacao.Value))
                     continue;

                  var obrigacao = obrigacoesDictionary[obrigacaoAgendada.IdObrigacao.Value];

                  // Notice numbers: 1 is the first notice, 2 the second, 3 overdue, and 0 means
                  // nothing to send.
                  var numeroDoAviso = 0;

                  // A negative DiasFaltantes means the due date has passed. This branch gives 3
                  // when the obligation allows overdue notices, and it does not consult the notice
                  // history.
                  if (obrigacaoAgendada.DiasFaltantes < 0)
                  {
                     numeroDoAviso = obrigacao.AvisarClienteAposVencimento ? 3 : 0;
                  }
                  else
                  {
                     // The second-notice window is tested first, and a day count of zero disables
                     // that stage. With DiasSegundoAviso 5 and DiasPrimeiroAviso 15: 10 days left
                     // fails the first test and passes the second, giving 1; 3 days left passes
                     // the first test, giving 2.
                     if (obrigacao.DiasSegundoAviso != 0 && obrigacaoAgendada.DiasFaltantes <= obrigacao.DiasSegundoAviso)
                     { //Segundo aviso
                        var yaFoiPelaDataAgendada = notificacoesLookup[obrigacaoAgendada.IdCliente]
                                                       .Where(n => (n.IdObrigacao == obrigacaoAgendada.IdObrigacao) &&
                                                                   (n.DataVencimento == obrigacaoAgendada.DataAgendada) &&
                                                                   (n.NumeroDoAviso == 2)).Any();

                        // If notice 2 was already recorded for this obligation and due date, the
                        // entry is skipped entirely rather than falling back to notice 1.
                        if (yaFoiPelaDataAgendada)
                           continue;

                        numeroDoAviso = 2;
                     }
                     else if (obrigacao.DiasPrimeiroAviso != 0 && obrigacaoAgendada.DiasFaltantes <= obrigacao.DiasPrimeiroAviso)
                     { //Primeiro aviso
                        // The history match includes the due date, so the same obligation with a
                        // new due date is eligible for fresh notices.
                        var yaFoiPelaDataAgendada = notificacoesLookup[obrigacaoAgendada.IdCliente]
                                                       .Where(n => (n.IdObrigacao == obrigacaoAgendada.IdObrigacao) &&
                                                                   (n.DataVencimento == obrigacaoAgendada.DataAgendada) &&
                                                                   (n.NumeroDoAviso == 1)).Any();

                        if (yaFoiPelaDataAgendada)
                           continue;

                        numeroDoAviso = 1;
                     }
                  }

                  if (numeroDoAviso == 0)
                     continue;

                  // The recipient address and client name come from the client-obligation link. A
                  // client with no link to this obligation gets nothing, and the first matching
                  // link is used.
                  if (!clienteObrigacaoLookup.Contains(obrigacaoAgendada.IdCliente))
                     continue;

                  var clienteObrigacoes = clienteObrigacaoLookup[obrigacaoAgendada.IdCliente];

                  var clienteObrigacao = clienteObrigacoes.Where(o => o.IdObrigacao == obrigacaoAgendada.IdObrigacao).FirstOrDefault();

                  if (clienteObrigacao == null)
                  {
                     continue;
                  }
                   // enviando para os clientes que tem a obrigação
                  var novaNotificacao = new NotificacaoDeObrigacaoDTO
                  {
                     DataVencimento = obrigacaoAgendada.DataAgendada,
                     DataEnvio = DateTime.Now,
                     IdObrigacao = obrigacaoAgendada.IdObrigacao.Value,
                     IdCliente = obrigacaoAgendada.IdCliente,
                     NomeDoCliente = clienteObrigacao.NomeDoCliente,
                     NomeDaObrigacao = obrigacaoAgendada.Nome,
                     NumeroDoAviso = numeroDoAviso,
                     Destinatarios = clienteObrigacao.Email,
                     Observacao = obrigacaoAgendada.Observacao
                  };

                  // The notice is added before the send is attempted, so it is stored even when
                  // sending fails. A send failure is only logged, and the loop continues with the
                  // next entry.
                  novasNotificacoes.Add(novaNotificacao);
                  try{
                     var emailDeNotificacao = criaEmailDeNotificacaoDeCliente(contaDeEmail, novaNotificacao, modeloAssunto, modeloTexto);
                     new EmailSender().Send(emailDeNotificacao, null);
                  }catch (Exception e){
                     new LogNotificacaoDAO().IncluiLog("Falha ao enviar notificação: "+e.Message);
                  }

               }
               // All notices for this database are saved in one call, then a run log is written.
               // The commit goes through db.Transaction, followed by FinalizeWork.
               new NotificacaoDeObrigacaoRepository().Inclui(novasNotificacoes);
               new LogNotificacaoDAO().IncluiLog("Notificação de clientes executada");
               db.Transaction.Commit();
               WorkingUnit.FinalizeWork();
            }
         }
         catch (Exception e)
         {
            // Rolls back only the database that was open when the exception happened. Databases
            // processed earlier in this run are already committed.
            WorkingUnit.RollbackTransaction();
            LoggerWriter.Write("Notificação de clientes falhou: " + e.Message);
         }
         finally
         {
            // Always reopens the job for the next timer tick, whether the run finished or failed.
            notificandoClientes = false;
         }
      }

      /// <summary>
      /// Timer callback for the user job. It uses the same notice rules as the client job but
      /// groups results per user. Missing configuration is logged with the database name and skips
      /// only that database, so the others still run.
      /// </summary>
      private static void notificaUsuarios(object stateInfo)
      {
         if (notificandoUsuarios)
            return;

         try
         {
            foreach (var databaseName in AppDataContext.Parameters.DatabaseNames)
            {
               notificandoUsuarios = true;
               WorkingUnit.InitWithoutSession(databaseName);
               WorkingUnit.StartTransaction();
               var db = WorkingUnit.GetDb();

               var isNotificacaoAtiva = new ParametroDeSistemaRepository().ValorDeParametroAsBool("NOTIFICAR_USUARIOS_SOBRE_OBRIGACOES");
               if (!isNotificacaoAtiva)
               {
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               var modeloAssunto = new ParametroDeSistemaRepository().ValorDeParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");
               if (string.IsNullOrEmpty(modeloAssunto))
               {
                  LoggerWriter.Write(databaseName + ", Assunto do e-mail não definido!");
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               var modeloTexto = new ParametroDeSistemaRepository().ValorDeParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");
               if (string.IsNullOrEmpty(modeloTexto))
               {
                  LoggerWriter.Write(databaseName + ", Texto do e-mail não definido!");
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               var idContaDeEmail = new ParametroDeSistemaRepository().ValorDeParametroAsInt("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");
               var contaDeEmail = new ContaDeEmailDAO().Consulta(idContaDeEmail);
               if (contaDeEmail == null)
               {
                  // The log names both the database and the configured account id.
                  LoggerWriter.Write(String.Format("{0}, Conta de email {1} não encontrada!", databaseName, idContaDeEmail));
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               // Only active users with a non-empty Email are considered. If none remain, the
               // database is skipped without writes.
               var usuarios = new UsuarioReader().ListaUsuariosAtivos()
                                                 .Where(u => !string.IsNullOrEmpty(u.Email)).ToList();                                                 

               if (!usuarios.Any())
               {
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               // Scheduled obligations are grouped by responsible user id. An empty grouping skips
               // the database.
               var obrigacoesLookup = new ObrigacoesAgendadasReader().ListaObrigacoesParaNotificacaoDeUsuarios().ToLookup(o => o.IdUsuario.Value);               

               if (!obrigacoesLookup.Any())
               {
                  WorkingUnit.RollbackTransaction();

                  WorkingUnit.FinalizeWork();
                  continue;
               }

               // Clients are limited to active ones; entries whose client is not in this
               // dictionary are dropped further down. Notice history here comes from
               // ListaNotificacoesDeUsuarios, grouped by user id.
               var obrigacoesDictionary = new ObrigacaoDAO().Lista().ToDictionary(o => o.Id);               
               var clientesDictionary = new ClienteFornecedorProxyReader().ListaClientesAtivos().ToDictionary(c => c.Id);
               var notificacoesLookup = new NotificacaoDeObrigacaoRepository().ListaNotificacoesDeUsuarios(DateTime.Today.AddDays(-90), DateTime.Today).ToLookup(n => n.IdUsuario.Value);

               var novasNotificacoes = new List<NotificacaoDeObrigacaoDTO>();

               foreach (var usuario in usuarios)
               {
                  if (!obrigacoesLookup.Contains(usuario.Id))
                     continue;

                  // This sort sets the row order of the email table: by due date, then obligation
                  // id, then client name.
                  var obrigacoesAgendadasDoUsuario = obrigacoesLookup[usuario.Id]
                                                         .OrderBy(o => o.DataAgendada)
                                                         .ThenBy(o => o.IdObrigacao)
                                                         .ThenBy(o => o.NomeDoCliente)
                                                     .ToList();

                  // This list collects one user's notices for that user's email. novasNotificacoes
                  // accumulates notices from all users and is saved once at the end.
                  var notificacoes = new List<NotificacaoDeObrigacaoDTO>();                      

                  foreach (var obrigacaoAgendada in obrigacoesAgendadasDoUsuario)
                  {
                     if (!obrigacaoAgendada.IdObrigacao.HasValue || !obrigacoesDictionary.ContainsKey(obrigacaoAgendada.IdObrigacao.Value))
                        continue;

                     var obrigacao = obrigacoesDictionary[obrigacaoAgendada.IdObrigacao.Value];

                     var numeroDoAviso = 0;

                     // The decision mirrors the client job, using AvisarUsuarioAposVencimento for
                     // overdue entries and checking history keyed by user. For example, a notice 2
                     // already stored for this user, obligation and due date skips the entry.
                     if (obrigacaoAgendada.DiasFaltantes < 0)
                     {
                        numeroDoAviso = obrigacao.AvisarUsuarioAposVencimento ? 3 : 0;
                     }                     
                     else
                     {
                        if (obrigacao.DiasSegundoAviso != 0 && obrigacaoAgendada.DiasFaltantes <= obrigacao.DiasSegundoAviso)
                        { //Segundo aviso
                           var yaFoiPelaDataAgendada = notificacoesLookup[obrigacaoAgendada.IdUsuario.Value]
                                                          .Where(n => (n.IdObrigacao == obrigacaoAgendada.IdObrigacao) &&    
                                                                      (n.DataVencimento == obrigacaoAgendada.DataAgendada) &&
                                                                      (n.NumeroDoAviso == 2)).Any();

                           if (yaFoiPelaDataAgendada)
                              continue;

                           numeroDoAviso = 2;
                        }
                        else if (obrigacao.DiasPrimeiroAviso != 0 && obrigacaoAgendada.DiasFaltantes <= obrigacao.DiasPrimeiroAviso)
                        { //Primeiro aviso
                           var yaFoiPelaDataAgendada = notificacoesLookup[obrigacaoAgendada.IdUsuario.Value]
                                                          .Where(n => (n.IdObrigacao == obrigacaoAgendada.IdObrigacao) &&
                                                                      (n.DataVencimento == obrigacaoAgendada.DataAgendada) &&
                                                                      (n.NumeroDoAviso == 1)).Any();

                           if (yaFoiPelaDataAgendada)
                              continue;

                           numeroDoAviso = 1;
                        }
                     }

                     if (numeroDoAviso == 0)
                        continue;

                     // The client must be in the active-client dictionary; the client name in the
                     // notice is taken from that record.
                     if (!clientesDictionary.ContainsKey(obrigacaoAgendada.IdCliente))
                        continue;
                     
                     var cliente = clientesDictionary[obrigacaoAgendada.IdCliente];
                     var novaNotificacao = new NotificacaoDeObrigacaoDTO
                     {
                        DataVencimento = obrigacaoAgendada.DataAgendada,
                        DataEnvio = DateTime.Now,
                        IdObrigacao = obrigacaoAgendada.IdObrigacao.Value,
                        IdCliente = obrigacaoAgendada.IdCliente,
                        IdUsuario = obrigacaoAgendada.IdUsuario,
                        NomeDoCliente = cliente.Nome,
                        NomeDaObrigacao = obrigacaoAgendada.Nome,
                        NomeDoUsuario = usuario.Nome,
                        NumeroDoAviso = numeroDoAviso,
                        Destinatarios = usuario.Email,
                        Observacao = obrigacaoAgendada.Observacao
                     };

                     // A notice goes into both lists: the per-user list feeds the email, and the
                     // database-wide list feeds the final save.
                     notificacoes.Add(novaNotificacao);
                     novasNotificacoes.Add(novaNotificacao);

                  }// fim obrigaçoes do usuario

                  // A user gets at most one email per run, and only when something is due. A
                  // failed send is logged, and the user's notices are still stored.
                  if (notificacoes.Any())
                  {
                     try{
                     var emailDeNotificacao = criaEmailDeNotificacaoDeUsuario(contaDeEmail, usuario, notificacoes, modeloAssunto, modeloTexto);
                     new EmailSender().Send(emailDeNotificacao, null);
                     }catch (Exception e){
                        new LogNotificacaoDAO().IncluiLog("Falha ao enviar notificação: "+e.Message);
                     }
                  }                   

               }//Fim usuarios
               

               // Stores every user notice for this database, logs the run and commits, in the same
               // order as the client job.
               new NotificacaoDeObrigacaoRepository().Inclui(novasNotificacoes);               
               new LogNotificacaoDAO().IncluiLog("Notificação de usuários executada");
               db.Transaction.Commit();
               WorkingUnit.FinalizeWork();
            }
         }
         catch (Exception e)
         {
            // As in the client job, only the database open at the time of the exception is rolled
            // back.
            WorkingUnit.RollbackTransaction();
            LoggerWriter.Write("Notificação de obrigações falhou: " + e.Message);
         }
         finally
         {
            notificandoUsuarios = false;
         }
      }

      /// <summary>
      /// Copies the SMTP settings from the mail account, with the account's login as sender, and
      /// fills the subject and body templates for a single client notice.
      /// </summary>
      private static ParametrosParaEMail criaEmailDeNotificacaoDeCliente(ContaDeEmailEntity conta, NotificacaoDeObrigacaoDTO notificacao, string modeloAssunto, string modeloTexto)
      {
         var parametros = new ParametrosParaEMail();

         parametros.Host = conta.ServidorSMTP;
         parametros.Porta = conta.Porta;
         parametros.NomeDoUsuario = conta.Usuario;
         parametros.Senha = conta.Senha;
         parametros.Token = conta.Token;
         parametros.IsSslHabilitado=conta.IsSslHabilitado;
         parametros.Remetente = conta.Usuario;
         // Destinatarios may hold several addresses separated by ';'. For example, "a@x;b@y"
         // becomes a list of two recipients.
         parametros.Destinatarios = notificacao.Destinatarios.Split(';').ToList();
         parametros.EmailsParaResposta = conta.EmailParaResposta;

         // string.Replace substitutes every occurrence of a placeholder. A placeholder that is
         // absent from the template leaves the text unchanged, and the placeholders are matched
         // exactly as written.
         parametros.Assunto = modeloAssunto;
         parametros.Assunto = parametros.Assunto.Replace("[Nome do cliente]", notificacao.NomeDoCliente);
         parametros.Assunto = parametros.Assunto.Replace("[Nome da obrigação]", notificacao.NomeDaObrigacao);
         // The due date is formatted day/month/year with two-digit day and month, so day 5 of
         // month 3 starts "05/03/".
         parametros.Assunto = parametros.Assunto.Replace("[Data de vencimento]", notificacao.DataVencimento.ToString("dd/MM/yyyy"));
         parametros.Assunto = parametros.Assunto.Replace("[Obervações]", notificacao.Observacao);

         parametros.Texto = modeloTexto;
         parametros.Texto = parametros.Texto.Replace("[Nome do cliente]", notificacao.NomeDoCliente);
         parametros.Texto = parametros.Texto.Replace("[Nome da obrigação]", notificacao.NomeDaObrigacao);
         parametros.Texto = parametros.Texto.Replace("[Data de vencimento]", notificacao.DataVencimento.ToString("dd/MM/yyyy"));
         parametros.Texto = parametros.Texto.Replace("[Obervações]", notificacao.Observacao);
         // Line breaks are converted after the placeholders are filled, so breaks inside
         // substituted values also become <br/>. Because \n is replaced before \r, "a\r\nb"
         // becomes "a\r<br/>b" and then "a<br/><br/>b", two breaks for each CRLF pair.
         parametros.Texto = parametros.Texto.Replace(Convert.ToString('\n'), "<br/>");
         parametros.Texto = parametros.Texto.Replace(Convert.ToString('\r'), "<br/>");

         // The body is wrapped in one styled paragraph, so the result is sent as HTML markup.
         parametros.Texto = "<p style='font-family: Calibri, Tahoma, Arial; font-size: 11pt'>" + parametros.Texto + "</p>";

         return parametros;
      }

      /// <summary>
      /// Builds one email listing all of a user's notices. Only the user's name goes into the
      /// subject, and no reply-to addresses are set, unlike the client builder.
      /// </summary>
      private static ParametrosParaEMail criaEmailDeNotificacaoDeUsuario(ContaDeEmailEntity conta, UsuarioDTO usuario,
                                                                         IEnumerable<NotificacaoDeObrigacaoDTO> notificacoes, string modeloAssunto, 
                                                                         string modeloTexto)
      {
         var parametros = new ParametrosParaEMail();

         parametros.Host = conta.ServidorSMTP;
         parametros.Porta = conta.Porta;
         parametros.NomeDoUsuario = conta.Usuario;
         parametros.Senha = conta.Senha;
         parametros.Token = conta.Token;
         parametros.IsSslHabilitado = conta.IsSslHabilitado;
         parametros.Remetente = conta.Usuario;
         // The user's Email is split on ';' in the same way as client recipients.
         parametros.Destinatarios = usuario.Email.Split(';').ToList();

         parametros.Assunto = modeloAssunto;
         parametros.Assunto = parametros.Assunto.Replace("[Nome do usuário]", usuario.Nome);

         // The table is built by string concatenation: a bold header row (deadline, obligation,
         // client), then one row per notice in the order received, which the caller has sorted by
         // due date.
         var quadroDeNotificacoes = string.Empty;
         quadroDeNotificacoes += "<table style='font-family: Calibri, Tahoma, Arial; font-size: 11pt; padding: 4; padding-bottom: 0; border-collapse: collapse'>";
         quadroDeNotificacoes += "<tr style='font-weight: bold'>";
         quadroDeNotificacoes += "<td style='text-align: center; border: 1px solid black'>";
         quadroDeNotificacoes += "Prazo";
         quadroDeNotificacoes += "</td>";
         quadroDeNotificacoes += "<td style='text-align: center; border: 1px solid black'>";
         quadroDeNotificacoes += "Obrigação";
         quadroDeNotificacoes += "</td>";
         quadroDeNotificacoes += "<td style='text-align: center; border: 1px solid black'>";
         quadroDeNotificacoes += "Cliente";
         quadroDeNotificacoes += "</td>";
         quadroDeNotificacoes += "</tr>";        
         foreach (var notificacao in notificacoes)
         {
            quadroDeNotificacoes += "<tr>";
            quadroDeNotificacoes += "<td style='text-align: center; border: 1px solid black; padding-left:4px; padding-right:4px'>";
            // Each row's date uses the same day/month/year format as the client email.
            quadroDeNotificacoes += notificacao.DataVencimento.ToString("dd/MM/yyyy");
            quadroDeNotificacoes += "</td>";
            quadroDeNotificacoes += "<td style='text-align: left; border: 1px solid black; padding-left:4px; padding-right:4px'>";
            quadroDeNotificacoes += notificacao.NomeDaObrigacao;
            quadroDeNotificacoes += "</td>";
            quadroDeNotificacoes += "<td style='text-align: left; border: 1px solid black; padding-left:4px; padding-right:4px'>";
            quadroDeNotificacoes += notificacao.NomeDoCliente;
            quadroDeNotificacoes += "</td>";
            quadroDeNotificacoes += "</tr>";
         }
         quadroDeNotificacoes += "</table>";

         parametros.Texto = modeloTexto;
         parametros.Texto = parametros.Texto.Replace("[Nome do usuário]", usuario.Nome);
         // The table replaces its placeholder before line breaks are converted, so newlines in
         // names would become <br/> inside the table cells.
         parametros.Texto = parametros.Texto.Replace("[Quadro de obrigações]", quadroDeNotificacoes);
         parametros.Texto = parametros.Texto.Replace(Convert.ToString('\n'), "<br/>");
         parametros.Texto = parametros.Texto.Replace(Convert.ToString('\r'), "<br/>");

         // As in the client email, the finished body is wrapped in one styled paragraph.
         parametros.Texto = "<p style='font-family: Calibri, Tahoma, Arial; font-size: 11pt'>" + parametros.Texto + "</p>";

         return parametros;
      }
   }
}
