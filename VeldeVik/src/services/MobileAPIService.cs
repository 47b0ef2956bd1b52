/*
 * Exposes the mobile app's JSON-over-HTTP operations: login, listing input applications and
 * service orders, and recording, changing or deleting input applications, input withdrawals and
 * returns, service-order entries and order closing. Login opens a unit of work without a session
 * and creates one; every other method first validates the session id, binds WorkingUnit to it, and
 * usually starts a transaction. Write methods deserialize the request body into an event object,
 * work through a fresh Repositorio, save via SubmitChanges, log a TransacaoRealizada entry, and
 * commit. On failure they roll back and return the exception message. Methods that touch a stock
 * ledger hold a FichaDeEstoqueLockControl lock on the (storage location, item) pair and release it
 * in finally. WorkingUnit.FinalizeWork runs in every finally block except the version query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.Estoques;
using MobileDataTransfer.DTO;
using MobileDataTransfer.Events;
using Newtonsoft.Json;

namespace VeldeVik.services
{
  /// <summary>
  /// The methods do not share instance state. Per-call context lives in the static WorkingUnit and
  /// SessionController, which are keyed by database name or session id.
  /// </summary>
  public class MobileAPIService : IMobileAPIService
  {
    /// <summary>
    /// Needs no session or database. It returns the executing assembly's version as four
    /// dot-separated numbers.
    /// </summary>
    public String ConsultaVersaoDoServico()
    {
      String version = Assembly.GetExecutingAssembly().GetName().Version.ToString().Trim();
      return version;
    }

    /// <summary>
    /// Unlike the other write methods, this one reads the database name from the request body
    /// instead of a session, because no session exists yet. On success, Dados holds the serialized
    /// LoginResponseMDTO as a JSON string inside the outer response.
    /// </summary>
    public ApiResponseMDTO Login(Stream inputStream)
    {
      // Every failure below, including a denied login, ends in the catch. The caller gets
      // IsSucesso false and the exception text, so the client only sees "Acesso negado!" for both
      // bad credentials and an inactive user.
      try
      {
        // Instancia
        StreamReader sRead = new StreamReader(inputStream);
        // The whole request body is read into memory before parsing. Malformed JSON throws here
        // and is reported through the catch.
        String inputText = sRead.ReadToEnd();
        LoginRequestMDTO request = JsonConvert.DeserializeObject<LoginRequestMDTO>(inputText);

        // Inicializa controle de transações
        WorkingUnit.InitWithoutSession(request.DatabaseName.Trim().ToUpper());
        // The transaction starts before the license check and user lookup, so the audit records
        // saved for denied logins are written inside it.
        WorkingUnit.StartTransaction();

        // Inicializa acesso a dados
        Repositorio repositorio = new Repositorio();

        // Recupera Endereço do Cliente
        OperationContext context = OperationContext.Current;
        MessageProperties properties = context.IncomingMessageProperties;
        // The caller's network address is taken from the incoming WCF message properties and
        // stored with the credentials, next to the device name the client reports.
        RemoteEndpointMessageProperty endpoint = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
        String EnderecoIpDoComputadorCliente = endpoint.Address;

        // Recupera informações do cliente
        CredenciaisDeUsuario credenciaisDeUsuario = new CredenciaisDeUsuario()
        {
          EnderecoIpDoComputadorCliente = EnderecoIpDoComputadorCliente,
          NomeDoBancoDeDados = request.DatabaseName.Trim().ToUpper(),
          NomeDoComputadorCliente = request.DeviceName,
          NomeDoUsuario = request.UserName.Trim().ToUpper(),
          SenhaDoUsuario = CryptografyProvider.asMD5(request.Password.Trim().ToLower())
        };

        // Consulta Licença
        LicencaController controleDeLicenca = new LicencaController();
        // The license is checked before the user is looked up, so an invalid license fails every
        // login whatever the credentials are.
        controleDeLicenca.Valida();

        // The lookup uses the upper-cased, trimmed name and the MD5 of the trimmed, lower-cased
        // password built above. A password typed in any letter case therefore hashes to the same
        // value.
        var usuario = repositorio.Usuarios.ConsultaUsuario(credenciaisDeUsuario.NomeDoUsuario, credenciaisDeUsuario.SenhaDoUsuario);
        // An Id of 0 counts as not found, the same as null.
        if (usuario == null || usuario.Id == 0)
        {
          // The denied attempt is recorded before throwing. The catch commits rather than rolls
          // back, which keeps this record.
          new TransacaoRealizadaService().Salva(credenciaisDeUsuario, "LOGIN", "LOGIN", "Acesso negado. Nome e/ou senha incorretos!");
          throw new Exception("Acesso negado!");
        }
        if (!usuario.Ativo)
        {
          new TransacaoRealizadaService().Salva(credenciaisDeUsuario, "LOGIN", "LOGIN,", "Acesso negado. Usuário inativo!");
          throw new Exception("Acesso negado!");
        }

        // Mantém referência ao Repositório dentro do objetos do tipo CredenciaisDeUsuario e LicencaDeUso
        usuario.Repositorio = repositorio;

        // Verifica sessão
        var sessions = SessionController.GetMobileSessions(credenciaisDeUsuario.NomeDoBancoDeDados, usuario.Id);
        // Another device blocks the login only while it holds a mobile session for this user.
        // Sessions from the same device name are allowed, so the same phone can log in again. With
        // sessions from devices "A" and "B" and a request from "A", the check finds "B" and
        // rejects.
        if (sessions.Any(s => s.NomeDoComputadorCliente != request.DeviceName))
          throw new Exception("Há uma sessão ativa de " + request.UserName + " em outro dispositivo!");

        // Cria sessão
        var session = SessionController.CreateSession(credenciaisDeUsuario.NomeDoBancoDeDados, usuario, credenciaisDeUsuario);

        // Carrega funcionalidades autorizadas
        var idsFuncionalidadesPermitidas = new PermissaoPorFuncionalidadeReader().ListaPermissoesMobile(usuario.IdPerfil);

        // Grava transação
        new TransacaoRealizadaService().Salva(session.SessionId, "LOGIN", "LOGIN");

        // Finaliza Trabalho
        WorkingUnit.CommitTransaction();

        // Prepara resposta
        LoginResponseMDTO response = new LoginResponseMDTO()
        {
          SessionId = session.SessionId,
          IdsFuncionalidadesPermitidas = idsFuncionalidadesPermitidas
        };
        // Only the session id and the allowed feature ids go back to the client. Later calls must
        // send this session id.
        return new ApiResponseMDTO()
        {
          IsSucesso = true,
          Dados = JsonConvert.SerializeObject(response)
        };
      }
      catch (Exception ex)
      {
        // The commit is itself wrapped, because the failure may have come from InitWithoutSession
        // or StartTransaction, leaving nothing to commit. Committing instead of rolling back keeps
        // the denied-login audit rows written above.
        try
        {
          WorkingUnit.CommitTransaction();
        }
        catch { }
        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        // Finaliza
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Read-only: no transaction is started. Errors are signalled through the HTTP status instead
    /// of an ApiResponseMDTO.
    /// </summary>
    public AplicacoesDeInsumosMDTO ListaAplicacoesDeInsumos(String sessionId)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        // ValidateSession runs before Init, so an unknown or expired session fails before any
        // database context is bound to it.
        WorkingUnit.Init(sessionId);

        // Consulta aplicações
        AplicacoesDeInsumosMDTO result = new AplicacoesDeInsumosMDTOReader().ListaAplicacoes();
        return result;
      }
      catch (Exception ex)
      {
        // A failure becomes HTTP 500 with the exception message as the status description. The
        // body is null, so clients must check the status code.
        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
        WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
        return null;
      }
      finally
      {
        // Finaliza
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Same read-only pattern as ListaAplicacoesDeInsumos: validate the session, bind the unit of
    /// work, read, and report errors as HTTP 500 with a null body.
    /// </summary>
    public OrdensDeServicosMDTO ListaOrdensDeServicos(String sessionId)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Consulta ordens
        OrdensDeServicosMDTO result = new OrdensDeServicosMDTOReader().ListaOrdens();
        return result;
      }
      catch (Exception ex)
      {
        WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
        WebOperationContext.Current.OutgoingResponse.StatusDescription = ex.Message;
        return null;
      }
      finally
      {
        // Finaliza
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Adds one input application to the day's application sheet for the field's crop year, farm
    /// and storage location. It then deducts the stock, posts the ledger entries and queues the
    /// resulting events. The sheet is created if it does not exist.
    /// </summary>
    public ApiResponseMDTO IncluiAplicacaoDeInsumo(String sessionId, Stream inputStream)
    {
      // Created outside the try so finally can release the lock. ficLocalIdItem stays null until
      // the lock is actually taken, so finally only unlocks what this call locked.
      FichaDeEstoqueLockControl ficLock = new FichaDeEstoqueLockControl();
      Tuple<Int32, Int32> ficLocalIdItem = null;

      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        // The session binds the unit of work, so ConsultaUsuarioDaSessao below returns the user
        // who owns this session id.
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        // The event carries the field, storage location, date, item, area, dose, total quantity
        // and a client-generated Uid for the application.
        AplicacaoDeInsumoIncluida eventoIncluido = JsonConvert.DeserializeObject<AplicacaoDeInsumoIncluida>(inputText);

        // Recupera usuário
        var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
        if (usuario == null) throw new Exception("Usuário não encontrado");
        // The repository is attached only when the loaded object has none, so an existing
        // reference is kept.
        usuario.Repositorio = usuario.Repositorio ?? repositorio;

        // Recupera lavoura
        var lavoura = repositorio.Lavouras.Consulta(eventoIncluido.IdLavoura);
        if (lavoura == null) throw new Exception("Lavoura não encontrada");
        lavoura.Repositorio = lavoura.Repositorio ?? repositorio;

        // Recupera ou cria a ficha
        var ficha = repositorio.FichasDeAplicacaoDeInsumos.ConsultaFicha(lavoura.IdAnoAgricola, lavoura.IdFazenda, eventoIncluido.IdLocalDeArmazenagem, eventoIncluido.Data);
        // A sheet is identified by crop year, farm, storage location and date. A second
        // application on the same field, location and day joins the existing sheet instead of
        // creating another.
        if (ficha == null)
        {
          // The factory builds an unsaved sheet from the user's name, the field and the event.
          ficha = new FichaDeAplicacaoDeInsumosFactory().CriaFicha(usuario.Nome, lavoura, eventoIncluido);
        }
        ficha.Repositorio = repositorio;
        // This is decided before the first save, while Id is still 0 for a newly built sheet. The
        // audit log then records INCLUSÃO for a new sheet and ALTERAÇÃO for an existing one.
        String transactionType = ficha.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

        // Cria aplicação
        var aplicacao = new FichaDeAplicacaoDeInsumosBO.Aplicacao()
        {
          Area = eventoIncluido.Area,
          Dose = eventoIncluido.Dose,
          IdItemDeEstoque = eventoIncluido.IdItemDeEstoque,
          IdLavoura = eventoIncluido.IdLavoura,
          QuantidadeTotal = eventoIncluido.QuantidadeTotal,
          Uid = eventoIncluido.UidAplicacao
        };

        // Adiciona aplicação na ficha
        ficha.AdicionaAplicacao(aplicacao);
        repositorio.FichasDeAplicacaoDeInsumos.SalvaFicha(ficha);
        // The sheet and its new application are submitted before the stock lock is taken. If the
        // lock then fails, the rollback in the catch discards them.
        repositorio.SubmitChanges();

        // Bloqueia ficha de estoque
        if (!ficLock.BloqueiaFicha(eventoIncluido.IdLocalDeArmazenagem, eventoIncluido.IdItemDeEstoque))
          throw new Exception("Ficha de estoque em uso. Tente novamente mais tarde.");
        // The tuple is recorded only after BloqueiaFicha succeeds. A refused lock leaves it null,
        // and finally does not unlock a ledger that another request holds.
        ficLocalIdItem = new Tuple<Int32, Int32>(ficha.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque);

        // Contabiliza
        var ficEst = repositorio.FichasDeEstoque.ConsultaFicha(ficha.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque, null, ficha.DataDaAplicacao);
        ficEst.Repositorio = repositorio;
        // Deducting the stock on the ledger returns the events that the deduction produces. They
        // are persisted inside the transaction and dispatched only after the commit.
        var eventosTrans = ficha.BaixaEstoque(ficEst, aplicacao);
        repositorio.FichasDeEstoque.SalvaFicha(ficEst);
        // Contabiliza produces the ledger postings for the whole sheet, which are then saved.
        var lancamentos = ficha.Contabiliza();
        repositorio.LancamentosContabeis.Salva(lancamentos);
        repositorio.SubmitChanges();

        // Salva Eventos em HashTable de transação 
        if (eventosTrans.Any())
        {
          // Events are saved only when there are any, which avoids an extra SubmitChanges.
          repositorio.Eventos.SalvaEventos(eventosTrans);
          repositorio.SubmitChanges();
        }

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", transactionType, ficha.Id);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Dispara Eventos
        EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventosTrans);

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        // The catch has already rolled back everything written in this call, including the sheet,
        // ledger and postings.
        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        // The lock is released after the commit or rollback, so no other request can change this
        // ledger between this call's changes and its commit.
        if (ficLocalIdItem != null)
          ficLock.DesbloqueiaFicha(ficLocalIdItem.Item1, ficLocalIdItem.Item2);
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Changes an existing application, found by Uid. If the field's crop year, farm, storage
    /// location or date now points to a different sheet, the application moves from its original
    /// sheet to that one, which may be newly created. The stock change is then redone on one or two
    /// stock ledgers.
    /// </summary>
    public ApiResponseMDTO AlteraAplicacaoDeInsumo(String sessionId, Stream inputStream)
    {
      // Inicializa controle de fichas de estoque
      FichaDeEstoqueLockControl ficLock = new FichaDeEstoqueLockControl();
      // This list may hold up to two (location, item) locks, for the original ledger and for the
      // new one. Each entry is added only after its lock succeeds.
      List<Tuple<Int32, Int32>> ficLocalIdItem = new List<Tuple<Int32, Int32>>();

      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Listas para o controle de cada ficha
        List<FichaDeAplicacaoDeInsumosBO> fichasDeAplicacao = new List<FichaDeAplicacaoDeInsumosBO>();
        List<FichaDeEstoqueBO> fichasDeEstoque = new List<FichaDeEstoqueBO>();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        AplicacaoDeInsumoAlterada eventoAlterado = JsonConvert.DeserializeObject<AplicacaoDeInsumoAlterada>(inputText);

        // Recupera dados da aplicação
        var aplicacao = repositorio.FichasDeAplicacaoDeInsumos.ConsultaAplicacao(eventoAlterado.UidAplicacao);
        // The application is loaded alone first, to find which sheet it belongs to.
        if (aplicacao == null) throw new Exception("Aplicação não encontrada.");
        aplicacao.Repositorio = repositorio;

        // Consulta Ficha da Aplicação
        var ficha = repositorio.FichasDeAplicacaoDeInsumos.ConsultaFicha(aplicacao.IdFicha);
        if (ficha == null) throw new Exception("Ficha de aplicação original não encontrada.");
        ficha.Repositorio = repositorio;
        fichasDeAplicacao.Add(ficha);

        // Obtém valores originais da aplicação
        DateTime dataOriginal = ficha.DataDaAplicacao;
        Int32 localOriginal = ficha.IdLocalDeArmazenagem;
        Int32 itemOriginal = aplicacao.IdItemDeEstoque;

        // Obtém valores necessários para alteração de aplicação
        var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
        if (usuario == null) throw new Exception("Usuário não encontrado");
        usuario.Repositorio = usuario.Repositorio ?? repositorio;
        var lavoura = repositorio.Lavouras.Consulta(eventoAlterado.IdLavoura);
        if (lavoura == null) throw new Exception("Lavoura não encontrada");
        lavoura.Repositorio = lavoura.Repositorio ?? repositorio;

        // Recupera ou cria ficha
        FichaDeAplicacaoDeInsumosBO fichaAlterada = null;
        String transactionType = null;
        // The application stays on its sheet only when all four sheet keys match. For example, the
        // same field and location on a new date gives false, and the application moves to the
        // sheet for the new date.
        Boolean isFichaOriginal = lavoura.IdAnoAgricola == ficha.IdAnoAgricola
                                && lavoura.IdFazenda == ficha.IdFazenda
                                && eventoAlterado.IdLocalDeArmazenagem == ficha.IdLocalDeArmazenagem
                                && eventoAlterado.Data == ficha.DataDaAplicacao;
        if (isFichaOriginal)
        {
          fichaAlterada = ficha;
          // The application is swapped for the instance held in the loaded sheet's Aplicacoes, so
          // the changes below apply to the object that the sheet saves.
          aplicacao = ficha.Aplicacoes.FirstOrDefault(a => a.Uid == aplicacao.Uid);
          if (aplicacao == null) throw new Exception("Aplicação não consta na ficha de aplicações.");
          transactionType = "ALTERAÇÃO";
        }
        else
        {
          // Remove aplicação original da ficha original
          ficha.RemoveAplicacao(aplicacao.Uid);
          // Recupera ou cria uma ficha para a aplicação modificada
          fichaAlterada = repositorio.FichasDeAplicacaoDeInsumos.ConsultaFicha(lavoura.IdAnoAgricola, lavoura.IdFazenda, eventoAlterado.IdLocalDeArmazenagem, eventoAlterado.Data);
          if (fichaAlterada == null)
            fichaAlterada = new FichaDeAplicacaoDeInsumosFactory().CriaFicha(usuario.Nome, lavoura, eventoAlterado);
          fichaAlterada.Repositorio = repositorio;
          // Adiciona aplicação na ficha desejada
          fichaAlterada.AdicionaAplicacao(aplicacao);
          fichasDeAplicacao.Add(fichaAlterada);
          // Define tipo de transação para história a ser gravada no controle de transações
          transactionType = fichaAlterada.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
        }

        // Realiza alterações na aplicação
        aplicacao.Area = eventoAlterado.Area;
        aplicacao.Dose = eventoAlterado.Dose;
        // IdFicha is set from fichaAlterada.Id before the save below, so a newly built target
        // sheet still has Id 0 at this point.
        aplicacao.IdFicha = fichaAlterada.Id;
        aplicacao.IdItemDeEstoque = eventoAlterado.IdItemDeEstoque;
        aplicacao.IdLavoura = eventoAlterado.IdLavoura;
        aplicacao.QuantidadeTotal = eventoAlterado.QuantidadeTotal;

        // Salva fichas
        repositorio.FichasDeAplicacaoDeInsumos.SalvaFichas(fichasDeAplicacao);
        // The sheets are submitted before the stock locks are taken, as in
        // IncluiAplicacaoDeInsumo. A refused lock rolls them back.
        repositorio.SubmitChanges();

        // Bloqueia fichas de estoque
        var localEItem = new Tuple<Int32, Int32>(localOriginal, itemOriginal);
        // The original ledger is always locked first.
        if (!ficLock.BloqueiaFicha(localOriginal, itemOriginal))
          throw new Exception("Ficha de estoque em uso. Tente novamente mais tarde.");
        ficLocalIdItem.Add(localEItem);
        // A second lock is taken only when the location or the item changed. Changing only the
        // date, area or dose reuses the original ledger. For example, moving an application from
        // location 3 to location 5 with the same item locks (3, item) and then (5, item).
        if (eventoAlterado.IdLocalDeArmazenagem != localOriginal || eventoAlterado.IdItemDeEstoque != itemOriginal)
        {
          localEItem = new Tuple<Int32, Int32>(fichaAlterada.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque);
          if (!ficLock.BloqueiaFicha(eventoAlterado.IdLocalDeArmazenagem, eventoAlterado.IdItemDeEstoque))
            throw new Exception("Ficha de estoque em uso. Tente novamente mais tarde.");
          ficLocalIdItem.Add(localEItem);
        }

        // Contabiliza
        // Consulta ficha original das que foram alteradas
        var dataApontamento = dataOriginal < eventoAlterado.Data ? dataOriginal : eventoAlterado.Data;
        var ficEstOriginal = repositorio.FichasDeEstoque.ConsultaFicha(localOriginal, itemOriginal, null, dataApontamento);
        FichaDeEstoqueBO ficEstAlterada = null;
        ficEstOriginal.Repositorio = repositorio;
        fichasDeEstoque.Add(ficEstOriginal);
        // Verifica se ficha original é diferente da alterada 
        if (ficEstOriginal.IdLocalDeArmazenagem != eventoAlterado.IdLocalDeArmazenagem || ficEstOriginal.IdItemDeEstoque != aplicacao.IdItemDeEstoque)
        {
          // Consulta ficha alterada
          ficEstAlterada = repositorio.FichasDeEstoque.ConsultaFicha(eventoAlterado.IdLocalDeArmazenagem, eventoAlterado.IdItemDeEstoque, null, dataApontamento);
          fichasDeEstoque.Add(ficEstAlterada);
          ficEstAlterada.Repositorio = repositorio;
        }
        // Realiza baixa de estoque para alteração da aplicação
        var eventosTransac = fichaAlterada.AlteraBaixaDeEstoque(ficEstOriginal, ficEstAlterada, aplicacao);
        repositorio.FichasDeEstoque.SalvaFichas(fichasDeEstoque);
        // Obtém listas de lançamentos contábeis de ambas fichas
        var lans = ficha.Contabiliza();
        if (!isFichaOriginal)
          lans.AddRange(fichaAlterada.Contabiliza());
        repositorio.LancamentosContabeis.Salva(lans);
        repositorio.SubmitChanges();

        // Salva Eventos em HashTable de transação 
        if (eventosTransac.Any())
        {
          repositorio.Eventos.SalvaEventos(eventosTransac);
          repositorio.SubmitChanges();
        }

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", "ALTERAÇÃO", ficha.Id);
        // A second audit entry is written only when the application moved to another sheet.
        if (!isFichaOriginal)
          new TransacaoRealizadaService().Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", transactionType, fichaAlterada.Id);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Dispara Eventos
        EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventosTransac);

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        // Every lock taken before a failure is released. If the second lock was refused, only the
        // first, which was recorded, is unlocked here.
        foreach (var locAlt in ficLocalIdItem)
        {
          ficLock.DesbloqueiaFicha(locAlt.Item1, locAlt.Item2);
        }
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Removes an application, found by Uid, from its sheet. It then reverses its stock deduction
    /// on the matching ledger, reposts the sheet's entries and queues the resulting events.
    /// </summary>
    public ApiResponseMDTO ExcluiAplicacaoDeInsumo(String sessionId, Stream inputStream)
    {
      FichaDeEstoqueLockControl ficLock = new FichaDeEstoqueLockControl();
      Tuple<Int32, Int32> ficLocalIdItem = null;

      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        AplicacaoDeInsumoExcluida eventoExcluido = JsonConvert.DeserializeObject<AplicacaoDeInsumoExcluida>(inputText);

        // Recupera informações dos aplicações
        var aplicacao = repositorio.FichasDeAplicacaoDeInsumos.ConsultaAplicacao(eventoExcluido.UidAplicacao);
        if (aplicacao == null) throw new Exception("Aplicação não encontrada.");
        aplicacao.Repositorio = repositorio;

        // Recupera informações da ficha
        var ficha = repositorio.FichasDeAplicacaoDeInsumos.ConsultaFicha(aplicacao.IdFicha);
        if (ficha == null) throw new Exception("Ficha de aplicação não encontrada.");
        ficha.Repositorio = repositorio;

        // Remove aplicação da ficha
        ficha.RemoveAplicacao(aplicacao.Uid);
        repositorio.FichasDeAplicacaoDeInsumos.SalvaFicha(ficha);
        repositorio.SubmitChanges();

        // Bloqueia ficha de estoque
        if (!ficLock.BloqueiaFicha(ficha.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque))
          throw new Exception("Ficha de estoque em uso. Tente novamente mais tarde.");
        // The unlock is recorded only after the lock has succeeded.
        ficLocalIdItem = new Tuple<Int32, Int32>(ficha.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque);

        // Contabiliza
        var ficEst = repositorio.FichasDeEstoque.ConsultaFicha(ficha.IdLocalDeArmazenagem, aplicacao.IdItemDeEstoque, null, ficha.DataDaAplicacao);
        ficEst.Repositorio = repositorio;
        // The stock deduction for the removed application is reversed on the ledger, which returns
        // events to dispatch after the commit.
        var eventosTrans = ficha.ExcluiBaixaDeEstoque(ficEst, aplicacao);
        repositorio.FichasDeEstoque.SalvaFicha(ficEst);
        // The postings are regenerated from the sheet, which no longer holds the removed
        // application.
        var lancamentos = ficha.Contabiliza();
        repositorio.LancamentosContabeis.Salva(lancamentos);

        // Salva Eventos em HashTable de transação 
        if (eventosTrans.Any())
        {
          repositorio.Eventos.SalvaEventos(eventosTrans);
          repositorio.SubmitChanges();
        }

        // This submit also carries the ledger and the postings when there were no events to save.
        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", "ALTERAÇÃO", ficha.Id);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Dispara Eventos
        EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventosTrans);

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        if (ficLocalIdItem != null)
          ficLock.DesbloqueiaFicha(ficLocalIdItem.Item1, ficLocalIdItem.Item2);
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Records a withdrawal of inputs from stock against a service order. It then checks balances
    /// and posts the cost. On success, Mensagem carries the new movement's id for the client to use
    /// in a later delete.
    /// </summary>
    public ApiResponseMDTO SalvaRetiradaDeInsumo(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        // The event names the service order and what to withdraw. The order builds the stock
        // movement from it.
        RetiradaDeInsumoIncluida eventoIncluido = JsonConvert.DeserializeObject<RetiradaDeInsumoIncluida>(inputText);

        // Consulta ordem de serviço
        var ordemDeServico = repositorio.OrdensDeServicos.ConsultaOrdem(eventoIncluido.IdOrdem);
        if (ordemDeServico == null) throw new Exception("Ordem de serviço não encontrada!");
        ordemDeServico.Repositorio = repositorio;

        // Realiza movimento de estoque
        var movimento = ordemDeServico.BaixaEstoque(eventoIncluido);
        repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
        // The movement is submitted before balances are validated, so Valida sees balances that
        // already include this withdrawal. A failed validation rolls it back through the catch.
        repositorio.SubmitChanges();

        // Valida
        repositorio.SaldosDeEstoque.Valida(movimento);

        // Contabiliza
        var lancamento = ordemDeServico.ContabilizaRetiradaDeEstoque(movimento);
        repositorio.LancamentosContabeis.Salva(lancamento);

        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "RETIRADA", ordemDeServico.Id, movimento.ItemDeEstoque.Nome);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true,
          Mensagem = movimento.Id.ToString()
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Deletes a stock movement and its ledger postings by movement id. The audit entry is recorded
    /// against the order id that the client sends.
    /// </summary>
    public ApiResponseMDTO ExcluiRetiradaDeInsumo(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        RetiradaDeInsumoExcluida eventoExcluido = JsonConvert.DeserializeObject<RetiradaDeInsumoExcluida>(inputText);

        // Consulta e exclui movimento
        var movimento = repositorio.MovimentosDeEstoque.Consulta(eventoExcluido.IdMovimento);
        repositorio.MovimentosDeEstoque.ExcluiMovimento(eventoExcluido.IdMovimento);
        // Postings are linked to the movement by the source name "MovimentoDeEstoque" and the
        // movement id.
        repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", eventoExcluido.IdMovimento);
        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "EXCLUSÃO DE MOVIMENTOS", eventoExcluido.IdOrdem, movimento?.Historico);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true,
          Mensagem = "0"
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Records a return of inputs to stock for a service order. It follows the same flow as
    /// SalvaRetiradaDeInsumo but runs no balance validation, and Mensagem returns the new movement
    /// id.
    /// </summary>
    public ApiResponseMDTO SalvaDevolucaoDeInsumo(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        DevolucaoDeInsumoIncluida eventoIncluido = JsonConvert.DeserializeObject<DevolucaoDeInsumoIncluida>(inputText);

        // Consulta ordem de serviço
        var ordemDeServico = repositorio.OrdensDeServicos.ConsultaOrdem(eventoIncluido.IdOrdem);
        if (ordemDeServico == null) throw new Exception("Ordem de serviço não encontrada!");
        ordemDeServico.Repositorio = repositorio;

        // Registra devolução
        var movimento = ordemDeServico.DevolveEstoque(eventoIncluido);
        repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
        repositorio.SubmitChanges();

        // Contabiliza
        var lancamento = ordemDeServico.ContabilizaDevolucaoDeEstoque(movimento);
        repositorio.LancamentosContabeis.Salva(lancamento);

        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "DEVOLUÇÃO", ordemDeServico.Id, movimento.ItemDeEstoque.Nome);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true,
          Mensagem = movimento.Id.ToString()
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Deletes a return movement. Unlike deleting a withdrawal, it validates stock balances after
    /// removing the movement, because taking back a return lowers stock.
    /// </summary>
    public ApiResponseMDTO ExcluiDevolucaoDeInsumo(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        DevolucaoDeInsumoExcluida eventoExcluido = JsonConvert.DeserializeObject<DevolucaoDeInsumoExcluida>(inputText);

        // Consulta e exclui movimento
        var movimento = repositorio.MovimentosDeEstoque.Consulta(eventoExcluido.IdMovimento);
        repositorio.MovimentosDeEstoque.ExcluiMovimento(eventoExcluido.IdMovimento);
        // The deletion is submitted first, so the balance check sees stock without the returned
        // quantity. If that check fails, the rollback restores the movement.
        repositorio.SubmitChanges();
        repositorio.SaldosDeEstoque.Valida(movimento);
        repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", eventoExcluido.IdMovimento);
        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "EXCLUSÃO DE MOVIMENTOS", eventoExcluido.IdOrdem, movimento?.Historico);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true,
          Mensagem = "0"
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Creates a service-order entry when IdApontamento is 0, or updates an existing one otherwise.
    /// When fuel is reported, it deducts the fuel from the refuelling location's ledger and posts
    /// the consumption cost at that ledger's value.
    /// </summary>
    public ApiResponseMDTO SalvaApontamentoDeOrdemDeServico(String sessionId, Stream inputStream)
    {
      // As in the application methods, the tuple is set only once the lock is held. It is cleared
      // again after an early unlock, so finally does not unlock twice.
      FichaDeEstoqueLockControl ficLock = new FichaDeEstoqueLockControl();
      Tuple<Int32, Int32> ficLocalIdItem = null;

      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        ApontamentoDeOrdemDeServicoAtualizado eventoAlterado = JsonConvert.DeserializeObject<ApontamentoDeOrdemDeServicoAtualizado>(inputText);

        // Recupera informações do apontamento: novo ou alteração
        var apontamento = eventoAlterado.IdApontamento == 0 ? new OrdemDeServicoBO.ApontamentoBO() : repositorio.OrdensDeServicos.ConsultaApontamento(eventoAlterado.IdApontamento);
        if (apontamento == null) throw new Exception("Apontamento não encontrado!");
        apontamento.Repositorio = repositorio;

        // Se é alteração, verifica se realmente deve realizar exclusão de movimentos e lançamentos
        // Se não forem alterados, por exemplo, a data do apontamento e dados que não afetem o estoque
        // Nesse caso não deve realizar exclusão, apenas um "refresh" dos deados do apontamento
        if (apontamento.Id > 0)
        {
          // Stock data counts as changed only when the stored entry already had a fuel item or a
          // refuelling location, and the event gives a different value. An entry saved without
          // fuel that now reports fuel keeps no old movements to delete. Changing only times or
          // other fields also skips the deletion.
          Boolean dadosDeEstoqueAlterados = (apontamento.IdCombustivel.HasValue && apontamento.IdCombustivel != eventoAlterado.IdCombustivel)
                                         || (apontamento.IdLocalDeAbastecimento.HasValue && apontamento.IdLocalDeAbastecimento != eventoAlterado.IdLocalDeAbastecimento);
          if (dadosDeEstoqueAlterados)
          {
            // The old fuel movements and postings are found by the source "Apontamento de OS" and
            // the entry id, then deleted before the entry is overwritten.
            repositorio.MovimentosDeEstoque.ExcluiMovimentos("Apontamento de OS", apontamento.Id);
            repositorio.LancamentosContabeis.Exclui("Apontamento de OS", apontamento.Id);
            repositorio.SubmitChanges();
          }
        }

        // Atualiza dados do apontamento
        apontamento.Atualiza(eventoAlterado);
        apontamento.Valida();
        repositorio.OrdensDeServicos.SalvaApontamento(apontamento);
        repositorio.SubmitChanges();

        // Efetua baixa do combustível caso informado
        if (apontamento.QuantidadeDeCombustivel > 0)
        {
          if (!ficLock.BloqueiaFicha(apontamento.IdLocalDeAbastecimento.Value, apontamento.IdCombustivel.Value))
            throw new Exception("Ficha de estoque do combustível em uso");
          ficLocalIdItem = new Tuple<Int32, Int32>(apontamento.IdLocalDeAbastecimento.Value, apontamento.IdCombustivel.Value);
          // The ledger is read from the finish date, ignoring the time of day.
          var ficha = repositorio.FichasDeEstoque.ConsultaFicha(apontamento.IdLocalDeAbastecimento.Value, apontamento.IdCombustivel.Value, null, apontamento.DataEHoraTermino.Value.Date);
          ficha.Repositorio = repositorio;
          var eventosTransac = apontamento.BaixaEstoqueDeCombustivel(ficha);
          repositorio.FichasDeEstoque.SalvaFicha(ficha);
          repositorio.SubmitChanges();
          // The lock is released as soon as the ledger changes are submitted, before the posting,
          // and not at the end. The tuple is cleared so finally does not unlock the ledger again.
          ficLock.DesbloqueiaFicha(ficha.IdLocalDeArmazenagem, ficha.IdItemDeEstoque);
          ficLocalIdItem = null;

          // The cost comes from the ledger line recorded for this entry. If no such line exists,
          // the cost is 0 and the posting is built with 0.
          var custo = ficha.RecuperaItem("Apontamento de OS", apontamento.Id)?.ValorMovimento ?? 0;
          var lancamento = apontamento.ContabilizaConsumoDeCombustivel(custo);
          repositorio.LancamentosContabeis.Salva(lancamento);
          repositorio.SubmitChanges();

          // Salva Eventos em HashTable de transação 
          if (eventosTransac.Any())
          {
            repositorio.Eventos.SalvaEventos(eventosTransac);
            repositorio.SubmitChanges();
          }
        }

        // INCLUSÃO or ALTERAÇÃO depends on the id the client sent, not on whether a new record was
        // created.
        var transactionType = eventoAlterado.IdApontamento == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "APONTAMENTOS EM ORDENS DE SERVIÇOS", transactionType, apontamento.Id);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        if (ficLocalIdItem != null)
          ficLock.DesbloqueiaFicha(ficLocalIdItem.Item1, ficLocalIdItem.Item2);
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Deletes a service-order entry together with its stock movements and postings. For entries
    /// with fuel, it first checks that the accounting period for the finish date still accepts
    /// changes.
    /// </summary>
    public ApiResponseMDTO ExcluiApontamentoDeOrdemDeServico(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        ApontamentoDeOrdemDeServicoExcluido eventoExcluido = JsonConvert.DeserializeObject<ApontamentoDeOrdemDeServicoExcluido>(inputText);

        // Valida o período contábil, como na exclusão de ordens, quando há combustível
        var apontamento = repositorio.OrdensDeServicos.ConsultaApontamento(eventoExcluido.IdApontamento);
        if (apontamento != null && apontamento.QuantidadeDeCombustivel > 0)
          new Domain.ContabilidadeGerencial.LancamentoContabilValidator(repositorio).Valida(apontamento.DataEHoraTermino.Value.Date);

        // Exclui movimentos de estoque e lançamentos contábeis
        repositorio.MovimentosDeEstoque.ExcluiMovimentos("Apontamento de OS", eventoExcluido.IdApontamento);
        repositorio.LancamentosContabeis.Exclui("Apontamento de OS", eventoExcluido.IdApontamento);
        repositorio.OrdensDeServicos.ExcluiApontamento(eventoExcluido.IdApontamento);

        repositorio.SubmitChanges();

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "APONTAMENTOS EM ORDENS DE SERVIÇOS", "EXCLUSÃO", eventoExcluido.IdOrdem);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }

    /// <summary>
    /// Closes a service order from the mobile app. Orders linked to a purchase order are refused,
    /// with a message that sends the user to the desktop system.
    /// </summary>
    public ApiResponseMDTO EncerraOrdemDeServico(String sessionId, Stream inputStream)
    {
      try
      {
        // Opera sessão
        SessionController.ValidateSession(sessionId);
        WorkingUnit.Init(sessionId);

        // Inicia transação
        WorkingUnit.StartTransaction();

        // Inicia Acesso a Dados
        Repositorio repositorio = new Repositorio();

        // Extrai evento
        StreamReader sRead = new StreamReader(inputStream);
        String inputText = sRead.ReadToEnd();
        OrdemDeServicoEncerrada eventoEncerrado = JsonConvert.DeserializeObject<OrdemDeServicoEncerrada>(inputText);

        var ordemDeServico = repositorio.OrdensDeServicos.ConsultaOrdem(eventoEncerrado.IdOrdem);
        if (ordemDeServico == null) throw new Exception("Ordem de serviço não encontrada");
        ordemDeServico.Repositorio = repositorio;
        // A non-null IdOrdemDeCompra marks a contracted order. The check runs before Encerra, so
        // nothing is changed for such orders.
        if(ordemDeServico.IdOrdemDeCompra != null)
          throw new Exception("O encerramento de ordens de serviços terceirizadas deve ser realizado através do SelleZa desktop!");

        // Only the order id is passed in the DTO. Encerra is called with no other closing data.
        ordemDeServico.Encerra(new EncerramentoDeOrdemDeServicoDTO() { IdOrdemDeServico = ordemDeServico.Id });
        repositorio.OrdensDeServicos.SalvaOrdem(ordemDeServico);

        // Grava Transação Realizada
        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "ENCERRAMENTO", eventoEncerrado.IdOrdem);

        // Finaliza transação
        WorkingUnit.CommitTransaction();

        // Retorna
        return new ApiResponseMDTO()
        {
          IsSucesso = true
        };
      }
      catch (Exception ex)
      {
        // Rollback
        WorkingUnit.RollbackTransaction();

        return new ApiResponseMDTO()
        {
          IsSucesso = false,
          Mensagem = ex.Message
        };
      }
      finally
      {
        WorkingUnit.FinalizeWork();
      }
    }
  }
}
