/*
 * Exposes payroll data over an API: payroll sheets, payroll events, taxes on payroll and eSocial
 * revenue codes, plus one exact-date currency lookup. Every method follows the same frame:
 * validate the session, call WorkingUnit.Init with the session id, do the work, and return an
 * ApiResponseDTO whose Dados holds the result serialized to JSON. Any exception inside the try
 * becomes IsSucesso = false, with the exception message in Mensagem. Read methods use a Reader
 * class. Write methods use a Repositorio and call SubmitChanges, then record the action through
 * TransacaoRealizadaService, then call WorkingUnit.CommitTransaction. WorkingUnit.FinalizeWork
 * runs in every finally block.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.Financeiro;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Web;

namespace VeldeVik.services
{
    public partial class FinanceiroAPIService : IFinanceiroAPIService
    {
        /// <summary>
        /// Looks up a currency value at an exact date, with both the id and the date taken as
        /// strings from the request. If ToInt, ToDateTime, the .Value read or the reader throws,
        /// the catch returns that exception's message rather than propagating it.
        /// </summary>
        public ApiResponseDTO ConsultaValorDeMoedaDataExata(string sessionId, string idMoeda, string data)
        {
            try
            {
                // Session validation is inside the try here and in the next method, so a rejected
                // session comes back as a failed ApiResponseDTO. In the later methods it sits
                // before the try, so the exception reaches the caller and no finally runs.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var valorDeMoedaDTO = new ValorDeMoedaReader().ConsultaValorDataExata(idMoeda.ToInt(), data.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(valorDeMoedaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // Read-only paths never call CommitTransaction; FinalizeWork still runs after both
                // success and failure.
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Returns the payroll sheet tree; the session id is the only input.
        /// </summary>
        public ApiResponseDTO ConsultaArvoreDeFolhasDePagamento(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var arvoreDeFolhasDePagamentoDTO = new ArvoreDeFolhasDePagamentoReader().ConsultaArvore();

                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(arvoreDeFolhasDePagamentoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The request body carries the filter as JSON. ValidateSession is outside the try, so a
        /// session failure is thrown to the caller instead of being wrapped in a response.
        /// </summary>
        public ApiResponseDTO ListaFolhasDePagamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // The whole body is read into one string before parsing; the stream is consumed
                // and cannot be read again afterwards.
                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                // Malformed JSON makes Json.NET throw, and the catch returns that as a failed
                // response. The resulting filter object is handed as-is to
                // FolhasDePagamentoReader.Lista.
                var filtro = Newtonsoft.Json.JsonConvert.DeserializeObject<FiltroDaFolhaDePagamentoDTO>(inputText);

                var listaDeFolhas = new FolhasDePagamentoReader().Lista(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(listaDeFolhas) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks a batch of payroll sheets as checked, all or nothing. Every validation (all ids
        /// found, none already checked, none paid) runs before any flag changes, so a single bad
        /// sheet rejects the whole batch and leaves every sheet untouched.
        /// </summary>
        public ApiResponseDTO MarcaFolhasDePagamentoComoConferidas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                // Body is a JSON array of sheet ids, for example [10, 11, 12].
                var ids_lista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(inputText);

                var folhas = repositorio.FolhasDePagamento.ListaFolhas(ids_lista);

                // Existence check by count. For ids [10, 11, 12] where 12 does not exist,
                // ListaFolhas returns 2 sheets, 2 != 3, and the request fails before anything is
                // changed.
                if (folhas.Count != ids_lista.Count) throw new Exception("Uma ou mais das folhas informadas não foram encontradas!");

                // The loaded sheets are handed to the repository with Associa before their flags
                // are edited and passed to UpdateRootObjects.
                repositorio.Associa(folhas);

                if (folhas.Any(f => f.IsConferida)) throw new Exception("Uma ou mais das folhas informadas já estão marcadas como conferidas!");

                // Paid values are keyed by sheet id for the lookup below. ToDictionary throws
                // ArgumentException if two returned records share an IdFolha, and that also ends
                // as a failed response.
                var valoresPagosPorFolha = new ValorPagoPorFolhaDePagamentoReader().ListaValoresPagos(ids_lista).ToDictionary(f => f.IdFolha);

                // The check loop is kept apart from the update loop so that a paid sheet found
                // late in the list still leaves the earlier sheets unmodified.
                foreach (var folha in folhas)
                {
                    if (valoresPagosPorFolha.ContainsKey(folha.Id)) throw new Exception("Uma ou mais das folhas informadas já foram pagas!");
                }

                foreach (var folha in folhas)
                {
                    folha.IsConferida = true;
                }

                repositorio.FolhasDePagamento.UpdateRootObjects(folhas);
                // Changes are submitted, then the audit record is written, then the transaction is
                // committed. An exception in Salva therefore skips CommitTransaction.
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FOLHA DE PAGAMENTO", "MARCAÇÃO COMO CONFERIDO", ids_lista);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reverses the checked mark, with the same all-or-nothing checks. It refuses the batch if
        /// any sheet is already unchecked. A sheet that has a paid value cannot have its checked
        /// state changed in either direction.
        /// </summary>
        public ApiResponseDTO MarcaFolhasDePagamentoComoNaoConferidas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var ids_lista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(inputText);

                var folhas = repositorio.FolhasDePagamento.ListaFolhas(ids_lista);

                // Same count rule as the checked variant: each requested id must match a loaded
                // sheet.
                if (folhas.Count != ids_lista.Count) throw new Exception("Uma ou mais das folhas informadas não foram encontradas!");

                repositorio.Associa(folhas);

                if (folhas.Any(f => !f.IsConferida)) throw new Exception("Uma ou mais das folhas informadas já estão marcadas como não conferidas!");

                var valoresPagosPorFolha = new ValorPagoPorFolhaDePagamentoReader().ListaValoresPagos(ids_lista).ToDictionary(f => f.IdFolha);

                foreach (var folha in folhas)
                {
                    if (valoresPagosPorFolha.ContainsKey(folha.Id)) throw new Exception("Uma ou mais das folhas informadas já foram pagas!");
                }

                foreach (var folha in folhas)
                {
                    folha.IsConferida = false;
                }

                repositorio.FolhasDePagamento.UpdateRootObjects(folhas);
                repositorio.SubmitChanges();

                // Audited under the same category as the checked marking, with a different
                // operation text and the same id list.
                new TransacaoRealizadaService().Salva(sessionId, "FOLHA DE PAGAMENTO", "MARCAÇÃO COMO NÃO CONFERIDO", ids_lista);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Eventos de folha de pagamento

        /// <summary>
        /// Lists all payroll events through EventosDeFolhaDePagamentoReader; the only input is the
        /// session id.
        /// </summary>
        public ApiResponseDTO ListaEventosDeFolhaDePagamento(string sessionId)
        {           
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var eventosDeFolhaDePagamentoDTO = new EventosDeFolhaDePagamentoReader().ListaEventos();

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(eventosDeFolhaDePagamentoDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one event by numeric id, parsed from the string with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaEventoDeFolhaDePagamento(string sessionId, string idEvento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var eventoDeFolhaDePagamentoDTO = new EventoDeFolhaDePagamentoReader().ConsultaEvento(idEvento.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(eventoDeFolhaDePagamentoDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one event by its code through the string overload of ConsultaEvento, with no
        /// numeric conversion.
        /// </summary>
        public ApiResponseDTO ConsultaEventoDeFolhaDePagamentoPeloCodigo(string sessionId, string codigo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var eventoDeFolhaDePagamentoDTO = new EventoDeFolhaDePagamentoReader().ConsultaEvento(codigo);

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(eventoDeFolhaDePagamentoDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a payroll event from a JSON DTO. Id 0 means a new
        /// EventoDeFolhaDePagamentoBO. Any other Id loads the existing event, and a missing one
        /// fails with "Evento não encontrado!".
        /// </summary>
        public ApiResponseDTO SalvaEventoDeFolhaDePagamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var eventoDeFolhaDePagamentoDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<EventoDeFolhaDePagamentoDTO>(inputText);

                var evento = (eventoDeFolhaDePagamentoDTO.Id == 0) ? new EventoDeFolhaDePagamentoBO() : repositorio.EventosDeFolhaDePagamento.ConsultaEvento(eventoDeFolhaDePagamentoDTO.Id);

                if (evento == null) throw new Exception("Evento não encontrado!");

                // The repository is attached to the business object before Atualiza copies the DTO
                // into it.
                evento.Repositorio = repositorio;

                evento.Atualiza(eventoDeFolhaDePagamentoDTO);

                repositorio.EventosDeFolhaDePagamento.SalvaEvento(evento);
                repositorio.SubmitChanges();

                // The operation label comes from the incoming DTO Id, not the saved one. A body
                // with Id 0 logs INCLUSÃO together with the Id the event holds after
                // SubmitChanges.
                var operacao = (eventoDeFolhaDePagamentoDTO.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "EVENTO DE FOLHA DE PAGAMENTO", operacao, evento.Id);

                WorkingUnit.CommitTransaction();

                // The response carries only the event's Identificador, serialized as JSON.
                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(evento.Identificador) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes events by a JSON array of ids. The ids go straight to ExcluiEventos without
        /// being loaded or counted first, unlike the tax deletion below.
        /// </summary>
        public ApiResponseDTO ExcluiEventosDeFolhaDePagamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var ids_lista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(inputText);

                repositorio.EventosDeFolhaDePagamento.ExcluiEventos(ids_lista);
                repositorio.SubmitChanges();

                // The whole id list is recorded as a single EXCLUSÃO audit entry.
                new TransacaoRealizadaService().Salva(sessionId, "EVENTO DE FOLHA DE PAGAMENTO", "EXCLUSÃO", ids_lista);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Tributos sobre folha

        /// <summary>
        /// Returns the tree of taxes on payroll; the session id is the only input.
        /// </summary>
        public ApiResponseDTO ListaArvoreDeTributosSobreFolha(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var arvoreDeTributoSobreFolhaDTO = new TributosSobreFolhaReader().ListaArvore();

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(arvoreDeTributoSobreFolhaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists one company's taxes on payroll. This method and the next two call the
        /// ListaTributos overloads with one, two or three ToInt-parsed values: company, then year,
        /// then month of competence.
        /// </summary>
        public ApiResponseDTO ListaTributosSobreFolhaDaEmpresa(string sessionId, string idEmpresa)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var tributosSobreFolhaDTO = new TributosSobreFolhaReader().ListaTributos(idEmpresa.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(tributosSobreFolhaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Narrows the company's taxes to one year of competence.
        /// </summary>
        public ApiResponseDTO ListaTributosSobreFolhaDoAno(string sessionId, string idEmpresa, string anoDeCompetencia)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var tributosSobreFolhaDTO = new TributosSobreFolhaReader().ListaTributos(idEmpresa.ToInt(), anoDeCompetencia.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(tributosSobreFolhaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Narrows the company's taxes to one month within a year of competence.
        /// </summary>
        public ApiResponseDTO ListaTributosSobreFolhaDoMes(string sessionId, string idEmpresa, string anoDeCompetencia, string mesDeCompetencia)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var tributosSobreFolhaDTO = new TributosSobreFolhaReader().ListaTributos(idEmpresa.ToInt(), anoDeCompetencia.ToInt(), mesDeCompetencia.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(tributosSobreFolhaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one tax on payroll by numeric id.
        /// </summary>
        public ApiResponseDTO ConsultaTributoSobreFolha(string sessionId, string idTributo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var tributoSobreFolhaDTO = new TributoSobreFolhaReader().ConsultaTributo(idTributo.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(tributoSobreFolhaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a tax on payroll together with its account payable and its accounting entry, in
        /// one working unit. Each object gets its own SubmitChanges so the next step can use the Id
        /// already saved. The three audit records and the single commit come only after all three
        /// saves succeed.
        /// </summary>
        public ApiResponseDTO SalvaTributoSobreFolha(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var tributoSobreFolhaDTO = Newtonsoft.Json.JsonConvert.DeserializeObject<TributoSobreFolhaDTO>(inputText);

                // Same create-or-load rule as events: DTO Id 0 creates, otherwise the tax is
                // loaded, and a missing tax fails before anything is written.
                var tributo = (tributoSobreFolhaDTO.Id == 0) ? new TributoSobreFolhaBO() : repositorio.TributosSobreFolha.ConsultaTributo(tributoSobreFolhaDTO.Id);

                if (tributo == null) throw new Exception("Tributo não encontrado!");

                tributo.Repositorio = repositorio;

                tributo.Atualiza(tributoSobreFolhaDTO);

                repositorio.TributosSobreFolha.SalvaTributo(tributo);
                repositorio.SubmitChanges();

                // For an existing tax, the account payable is found by the "Tributo Sobre Folha"
                // label and tributo.Id. If the lookup returns null, the next block creates one, so
                // an edited tax with no account payable gets one here.
                var contaAPagar = (tributoSobreFolhaDTO.Id == 0) ? new ContaAPagarBO() : repositorio.ContasAPagar.Consulta("Tributo Sobre Folha", tributo.Id);

                if (contaAPagar == null)
                {
                    contaAPagar = new ContaAPagarBO();
                }

                contaAPagar.Repositorio = repositorio;

                // The account payable takes its data from the saved tax object, not from the DTO.
                contaAPagar.Atualiza(tributo);

                repositorio.ContasAPagar.Salva(contaAPagar);
                // This second submit happens after the tax has been submitted, so the account is
                // written with the tax's Id already set.
                repositorio.SubmitChanges();

                // Same lookup-or-create rule for the accounting entry, using the same label and
                // tax Id.
                var lancamentoContabil = (tributoSobreFolhaDTO.Id == 0) ? new Domain.ContabilidadeGerencial.LancamentoContabilBO() : repositorio.LancamentosContabeis.Consulta("Tributo Sobre Folha", tributo.Id);

                if (lancamentoContabil == null)
                {
                    lancamentoContabil = new Domain.ContabilidadeGerencial.LancamentoContabilBO();
                }

                lancamentoContabil.Repositorio = repositorio;

                // The direction is reversed here: the tax fills in the accounting entry through
                // Contabiliza, whereas the account payable pulled its data from the tax through
                // Atualiza.
                tributo.Contabiliza(lancamentoContabil);

                repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                repositorio.SubmitChanges();

                // All three audit records share one label taken from the DTO Id. An edit that had
                // to create a fresh account payable or entry is still logged as ALTERAÇÃO for
                // those records.
                var operacao = (tributoSobreFolhaDTO.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "TRIBUTOS SOBRE FOLHA", operacao, tributo.Id);
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", operacao, contaAPagar.Id);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", operacao, lancamentoContabil.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(tributo.Identificador) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes taxes together with their accounting entries and accounts payable, all matched
        /// by the "Tributo Sobre Folha" label and the same id list. The three deletions share one
        /// SubmitChanges.
        /// </summary>
        public ApiResponseDTO ExcluiTributosSobreFolha(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var ids_lista = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(inputText);

                var tributos = repositorio.TributosSobreFolha.ListaTributos(ids_lista);

                // Every id must exist. For example, ids [5, 6] with only 5 present load 1 tax, 1
                // != 2, and nothing is deleted.
                if (tributos.Count != ids_lista.Count) throw new Exception("Tributos não encontrados!");

                repositorio.Associa(tributos);

                repositorio.TributosSobreFolha.ExcluiTributos(ids_lista);
                repositorio.LancamentosContabeis.Exclui("Tributo Sobre Folha", ids_lista);
                repositorio.ContasAPagar.ExcluiContasAPagar("Tributo Sobre Folha", ids_lista);
                repositorio.SubmitChanges();

                // Only the tax deletion is audited; no separate entries are written for the
                // removed accounts payable or accounting entries.
                new TransacaoRealizadaService().Salva(sessionId, "TRIBUTOS SOBRE FOLHA", "EXCLUSÃO", ids_lista);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Computes how a tax on payroll is split, using a JSON request passed to
        /// RateioDeTributoSobreFolhaService together with this call's repository. The service's
        /// result is returned serialized.
        /// </summary>
        public ApiResponseDTO CalculaRateioDeTributoSobreFolha(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var inputStreamReader = new StreamReader(inputStream);
                var inputText = inputStreamReader.ReadToEnd();

                var request = Newtonsoft.Json.JsonConvert.DeserializeObject<RateioDeTributoSobreFolhaRequest>(inputText);

                var rateioDeTributoSobreFolhaService = new RateioDeTributoSobreFolhaService(repositorio);

                var resultado = rateioDeTributoSobreFolhaService.CalculaRateio(request);

                // The commit runs only after CalculaRateio returns; if it throws, the catch
                // returns the message and no commit occurs.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = Newtonsoft.Json.JsonConvert.SerializeObject(resultado) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion
        #region Receitas eSocial

        /// <summary>
        /// Lists all eSocial revenue codes.
        /// </summary>
        public ApiResponseDTO ListaReceitasESocial(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var receitasDTO = new ReceitasESocialReader().ListaReceitas();

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(receitasDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists only the eSocial revenues that ListaReceitasParametrizadas returns, a separate
        /// reader call from the full list.
        /// </summary>
        public ApiResponseDTO ListaReceitasESocialParametrizadas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var receitasDTO = new ReceitasESocialReader().ListaReceitasParametrizadas();

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(receitasDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one eSocial revenue by numeric id, parsed with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaReceitaESocial(string sessionId, string idReceita)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var receitaDTO = new ReceitaESocialReader().ConsultaReceita(idReceita.ToInt());

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(receitaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one eSocial revenue by its code string, passed through unchanged.
        /// </summary>
        public ApiResponseDTO ConsultaReceitaESocialPeloCodigo(string sessionId, string codigo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var receitaDTO = new ReceitaESocialReader().ConsultaReceitaPeloCodigo(codigo);

                return new ApiResponseDTO { Dados = Newtonsoft.Json.JsonConvert.SerializeObject(receitaDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
    }
}
