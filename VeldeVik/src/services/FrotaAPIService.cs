/*
 * Serves the Nuntec integration over a web API: it reads the event tree, lists the events of one
 * day, fetches a single event, runs a synchronization, and reads or saves the integration
 * parameters. Every method validates the session, opens a work unit with WorkingUnit.Init, and
 * closes it with FinalizeWork in its finally block. Each outcome comes back as an ApiResponseDTO.
 * Reads put JSON in Dados, and any exception inside the try becomes IsSucesso false with the
 * exception message. Only the synchronization and parameter-saving paths call RollbackTransaction
 * on failure.
 */
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.dto;
using Domain.Nuntec;
using VeldeVik.scheduled;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace VeldeVik.services
{
    public class FrotaAPIService : IFrotaAPIService
    {
        public ApiResponseDTO ListaArvoreDeEventosNuntec(string sessionId)
        {
            // Validation sits outside the try. If it throws, the exception leaves this method
            // instead of becoming a failed response, and FinalizeWork never runs.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var dataReader = new EventoNuntecReader();
                ArvoreDeEventosNuntecDTO dados = dataReader.ListaArvore();

                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(dados), IsSucesso = true };
            }
            catch (Exception exc)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exc.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ListaEventosNuntec(string sessionId, string dataDoEvento)
        {
            // The same pattern repeats here and in the methods below.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var dataReader = new EventoNuntecReader();
                // The parsed value is unwrapped with .Value, so a null parse result throws
                // InvalidOperationException, and the catch returns that as a failure. .Date drops
                // the time of day, so any time within the same day produces the same query.
                List<EventoNuntecDTO> eventosDTO = dataReader.ListaEventos(dataDoEvento.ToDateTime().Value.Date);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(eventosDTO) };
            }
            catch (Exception exec)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exec.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ConsultaEventoNuntec(string sessionId, string idEvento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var dataReader = new EventoNuntecReader();
                EventoNuntecDTO eventoDTO = dataReader.ConsultaEvento(idEvento.ToInt());
                
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(eventoDTO) };
            }
            catch (Exception exec)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exec.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO SincronizaNuntec(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // The full session is fetched only after validation and Init have succeeded.
                var session = SessionController.GetSession(sessionId);
                new SincronizacaoNuntecService().Execute(session, false);

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception exec)
            {
                // The rollback happens before the failure response is built. FinalizeWork still
                // runs afterwards in finally.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exec.Message };
            }
            finally 
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        public ApiResponseDTO ConsultaParametrosDeIntegracaoNuntec(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                ParametrosDeIntegracaoNuntecDTO parametrosDTO;
                var repositorio = new Repositorio();
                var parametros = repositorio.ParametrosDeIntegracaoNuntec.ConsultaParametros();
                // When no parameters are stored yet, an empty DTO is serialized instead of null,
                // so callers always get a JSON object.
                if (parametros == null)
                {
                    parametrosDTO = new ParametrosDeIntegracaoNuntecDTO();
                }
                else
                {
                    // The business object is given this call's repository before GeraDTO runs, the
                    // same way the save path does it.
                    parametros.Repositorio = repositorio;
                    parametrosDTO = parametros.GeraDTO();
                }

                return new ApiResponseDTO() { Dados = JsonConvert.SerializeObject(parametrosDTO), IsSucesso = true };
            }
            catch (Exception exec)
            {
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exec.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO SalvaParametrosDeIntegracaoNuntec(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // The transaction is opened before any reads, so the lookup, the save and the
                // audit record all fall under one commit or one rollback.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The whole request body is read as JSON text and turned into the DTO.
                var dados = new StreamReader(inputStream).ReadToEnd();
                ParametrosDeIntegracaoNuntecDTO parametrosDTO = JsonConvert.DeserializeObject<ParametrosDeIntegracaoNuntecDTO>(dados);
                // A new business object is used when none is stored yet, so the same code handles
                // both the first save and later updates.
                var parametros = repositorio.ParametrosDeIntegracaoNuntec.ConsultaParametros() ?? new ParametrosDeIntegracaoNuntecBO();
                parametros.Repositorio = repositorio;

                parametros.Atualiza(parametrosDTO);

                repositorio.ParametrosDeIntegracaoNuntec.SalvaParametros(parametros);
                repositorio.SubmitChanges();

                // The audit entry is written inside the transaction, so it is rolled back together
                // with the parameters if anything fails before the commit.
                new TransacaoRealizadaService().Salva(sessionId, "INTEGRAÇÃO NUNTEC", "ALTERAÇÃO", 0);

                // The cache is cleared only after a successful commit, so a failed save leaves the
                // cached system parameters untouched.
                WorkingUnit.CommitTransaction();

                //Remove o cache de parâmetros de sistema para que os serviços de sincronização sejam levados em conta
                //imediatamente após a execução da rotina
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ParametrosDeSistema = null;

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception exec)
            {
                // Any failure after StartTransaction, including a bad JSON body, undoes the
                // pending changes before the message is returned.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO() { IsSucesso = false, Mensagem = exec.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
