/*
 * Turns packing-house requests into calls on readers, business objects and a Repositorio, and
 * wraps each result in an ApiResponseDTO whose Dados holds JSON text. Route values arrive as
 * strings and go through ToInt before they reach a reader. Request bodies are read from the stream
 * and deserialized with Newtonsoft.Json into DTOs, id lists or single ids. A save loads the stored
 * object by Id, or creates one when Id is 0, applies the DTO with Atualiza, registers the object
 * and calls SubmitChanges before committing. Batch deletions load all requested ids and compare
 * counts before anything is removed. The receipt and single-pallet flows chain stock movements,
 * balance checks and accounting steps in a fixed order inside an explicit transaction that the
 * catch rolls back.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using BusinessObjects.service;
using DataTransfer.DTO;
using DataAccess.Context;
using DataAccess.Reader;
using Domain.Packing;
using Infra.TypeExtension;
using Newtonsoft.Json;
using Domain.Estoques;
using Domain;

namespace VeldeVik.services
{
    /// <summary>
    /// Service behind the packing-house endpoints. Every method validates the session first, opens
    /// a working unit for it and always closes that unit in finally. Failures are never thrown back
    /// to the caller: any exception becomes a reply with IsSucesso false and the exception text in
    /// Mensagem, so clients must check IsSucesso and not rely on a transport fault.
    /// </summary>
    public class PackingAPIService : IPackingAPIService
    {
        #region Packing houses

        /// <summary>
        /// Returns the packing houses listed by PackingHouseReader with no filter beyond the
        /// session. The reader is created only after Init has run for this session, which is the
        /// order every read method here follows.
        /// </summary>
        public ApiResponseDTO ListaPackingHouses(string sessionId)
        {
            // Validation runs outside the try, so a session rejected here escapes as a raw
            // exception instead of an ApiResponseDTO, and FinalizeWork is not reached because Init
            // has not run yet.
            SessionController.ValidateSession(sessionId);

            try
            {
                // Init has to run before any reader or Repositorio is created. If Init itself
                // throws, the catch still builds an error reply and the finally block still calls
                // FinalizeWork, because both belong to the same try.
                WorkingUnit.Init(sessionId);

                var packingHouses = new PackingHouseReader().ListaPackingHouses();

                // Dados receives the reader's result already turned into a JSON string by
                // JsonConvert. A client therefore reads the reply first and then decodes Dados a
                // second time to get the packing houses.
                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(packingHouses),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                // Only ex.Message is copied into the reply. The exception type, stack trace and
                // inner exceptions are not passed on, so the message text is all a client learns
                // about a failure.
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = ex.Message
                };
            }
            finally
            {
                // Runs whichever way the try ends, after a normal return, after the error reply,
                // or when Init itself failed.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one packing house by the id in the route text. idPacking is converted with
        /// ToInt before the reader sees it, and any exception raised by that conversion or by the
        /// reader becomes an error reply.
        /// </summary>
        public ApiResponseDTO ConsultaPackingHouse(string sessionId, string idPacking)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Whatever ConsultaPacking returns is serialized without a null check. If it
                // returns null, Dados becomes the JSON text null while IsSucesso stays true.
                var packingHouse = new PackingHouseReader().ConsultaPacking(idPacking.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(packingHouse),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Embaladeiras

        /// <summary>
        /// Follows the same read steps as the packing-house list, with EmbaladeiraReader supplying
        /// the records. Nothing is written, so no transaction is started and no SubmitChanges is
        /// called.
        /// </summary>
        public ApiResponseDTO ListaEmbaladeiras(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var embaladeiras = new EmbaladeiraReader().ListaEmbaladeiras();

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(embaladeiras),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Creates or updates one embaladeira from the JSON body. It is the only save in this
        /// service that does not assign Repositorio to the business object before Atualiza, so
        /// Atualiza works on the object alone.
        /// </summary>
        public ApiResponseDTO SalvaEmbaladeira(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // StartTransaction is called right after Init and before the first repository
                // read. The lookup, the save and the submit therefore all fall between it and
                // either CommitTransaction or RollbackTransaction.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The whole body is read into a string before deserializing. A body that is not
                // valid JSON for the target type makes DeserializeObject throw, and that exception
                // ends in the catch like any other failure.
                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                // Properties missing from the JSON keep their default values. For example, a body
                // such as {} deserializes with Id 0 and is treated below as a new embaladeira, not
                // as an update.
                var embaladeiraDTO = JsonConvert.DeserializeObject<EmbaladeiraDTO>(text);

                // Id 0 in the DTO means a new record. Any other id has to exist, otherwise the
                // null check below rejects the request. The same rule applies to every save in
                // this service.
                var embaladeiraBO = embaladeiraDTO.Id == 0 ? new EmbaladeiraBO() : repositorio.Embaladeiras.ConsultaEmbaladeira(embaladeiraDTO.Id);

                if (embaladeiraBO == null)
                    throw new Exception("Embaladeira não encontrada!");

                // Atualiza applies the DTO to either the loaded object or the new one. The object
                // is handed to SalvaEmbaladeira and written by SubmitChanges only after that.
                embaladeiraBO.Atualiza(embaladeiraDTO);

                repositorio.Embaladeiras.SalvaEmbaladeira(embaladeiraBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                // Dados is left unset in this reply, so it carries no identifier of the saved
                // record. The order, sheet, pallet, shipment, confirmation, discard and note saves
                // return Identificador instead.
                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                // A save that fails is rolled back before the error reply is built, so a partial
                // save is not committed.
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO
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
        /// Reads one embaladeira by the converted route id. There is no null check, so if the
        /// reader returns null for an unknown id, Dados holds the JSON text null and IsSucesso is
        /// still true.
        /// </summary>
        public ApiResponseDTO ConsultaEmbaladeira(string sessionId, string idEmbaladeira)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var embaladeira = new EmbaladeiraReader().ConsultaEmbaladeira(idEmbaladeira.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(embaladeira),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Deletes a batch of embaladeiras whose ids arrive as a JSON array. The steps are: load
        /// them to prove they exist, attach them, delete by id, submit, write the audit record with
        /// the whole id list, then commit.
        /// </summary>
        public ApiResponseDTO ExcluiEmbaladeiras(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var listaIds = JsonConvert.DeserializeObject<List<int>>(text);

                // Worked example: a body [4, 9] where only record 4 exists loads one embaladeira
                // against two ids. 1 differs from 2, so the exception below is thrown before any
                // deletion call.
                var embaladeiras = repositorio.Embaladeiras.ListaEmbaladeiras(listaIds);

                // Every requested id has to exist. If even one is missing, nothing is deleted.
                // When the list holds the same id twice the counts differ and the request fails,
                // assuming the lookup returns each record once.
                if (embaladeiras.Count != listaIds.Count)
                    throw new Exception(@"Embaladeiras não encontradas!");

                // The loaded records are attached to the repository before the batch deletion by
                // id is submitted.
                repositorio.Associa(embaladeiras);

                // The deletion goes by the id list, not by the loaded objects. The loaded list is
                // used only for the count check and for Associa.
                repositorio.Embaladeiras.ExcluiEmbaladeiras(listaIds);

                repositorio.SubmitChanges();

                // The audit record is written only after the deletion has been submitted, so
                // failed deletions are never logged.
                new TransacaoRealizadaService().Salva(sessionId, "CADASTRO DE EMBALADEIRAS", "EXCLUSÃO", listaIds);

                // Reached only after the deletion has been submitted and the audit record saved.
                // An exception in either step skips the commit and goes to the catch.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region ProducaoPorEmbaladeira

        /// <summary>
        /// Takes its filter from the request body rather than the route, as a
        /// FiltroDaProducaoPorEmbaladeiraDTO. The filter is passed to ProducaoPorEmbaladeiraReader
        /// unchanged, and the reader's result is returned as JSON.
        /// </summary>
        public ApiResponseDTO ListaProducaoPorEmbaladeira(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var filtroDTO = JsonConvert.DeserializeObject<FiltroDaProducaoPorEmbaladeiraDTO>(text);

                // Everything that narrows the production data lives in the filter DTO and in the
                // reader. This method makes no check of its own on the filter's fields.
                var producaoPorEmbaladeiraDTO = new ProducaoPorEmbaladeiraReader().ListaProducao(filtroDTO);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(producaoPorEmbaladeiraDTO)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Ordens de produção

        /// <summary>
        /// Creates or updates a production order from the JSON body and returns its Identificador.
        /// Atualiza runs with the repository already attached, then SalvaOrdem and a single
        /// SubmitChanges write the result.
        /// </summary>
        public ApiResponseDTO SalvaOrdemDeProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var ordemDeProducaoPackingDTO = JsonConvert.DeserializeObject<OrdemDeProducaoPackingDTO>(text);

                // Worked example: a body with Id 7 for which ConsultaOrdem returns null makes the
                // check below throw. The reply then carries Ordem não encontrada! with IsSucesso
                // false, and nothing is saved.
                var ordemBO = ordemDeProducaoPackingDTO.Id == 0 ? new OrdemDeProducaoPackingBO() : repositorio.OrdemDeProducaoPacking.ConsultaOrdem(ordemDeProducaoPackingDTO.Id);

                if (ordemBO == null)
                    throw new Exception("Ordem não encontrada!");

                // The repository is handed to the business object before Atualiza, so that
                // Atualiza can work through this same repository. The same order is used in every
                // save below.
                ordemBO.Repositorio = repositorio;
                ordemBO.Atualiza(ordemDeProducaoPackingDTO);

                // The order is registered with SalvaOrdem and written by the SubmitChanges on the
                // next line. Both have to run before the commit for the change to be stored.
                repositorio.OrdemDeProducaoPacking.SalvaOrdem(ordemBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                // Identificador is serialized only after SubmitChanges, so the reply shows the
                // object as it stands after the write, including a new order's state after its
                // first save.
                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordemBO.Identificador)
                };
            }
            catch(Exception ex)
            {
                return new ApiResponseDTO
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
        /// Returns the tree of production orders built by
        /// OrdensDeProducaoPackingReader.ListaArvore. The session is its only input, so no route
        /// value or body is involved.
        /// </summary>
        public ApiResponseDTO ListaArvoreDeOrdensDeProducaoPacking(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var arvoreDTO = new OrdensDeProducaoPackingReader().ListaArvore();

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(arvoreDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Lists the orders of one packing house. This method and the next two call ListaOrdens
        /// with one, two or three converted values, narrowing from packing house to year to month.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeProducaoPacking(string sessionId, string idPacking)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var ordensDTO = new OrdensDeProducaoPackingReader().ListaOrdens(idPacking.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(ordensDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ListaOrdensDeProducaoAno(string sessionId, string idPacking, string ano)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // idPacking and ano are both converted with ToInt and passed as two integers. The
                // year is whatever number the route text converts to, and this method checks no
                // range on it.
                var ordensDTO = new OrdensDeProducaoPackingReader().ListaOrdens(idPacking.ToInt(), ano.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(ordensDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ListaOrdensDeProducaoMes(string sessionId, string idPacking, string ano, string mes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // mes is converted the same way and passed as the third argument. No range check
                // is made here, so a value such as 13 reaches the reader as it is.
                var ordensDTO = new OrdensDeProducaoPackingReader().ListaOrdens(idPacking.ToInt(), ano.ToInt(), mes.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(ordensDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Reads a single order through OrdemDeProducaoPackingReader. This is a different reader
        /// from the OrdensDeProducaoPackingReader used by the tree and list methods above.
        /// </summary>
        public ApiResponseDTO ConsultaOrdemDeProducao(string sessionId, string idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var ordemDTO = new OrdemDeProducaoPackingReader().ConsultaOrdem(idOrdem.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(ordemDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Deletes production orders in a batch, with the same load, count, attach and delete-by-id
        /// steps as the embaladeira deletion. Unlike that deletion, it writes no audit record.
        /// </summary>
        public ApiResponseDTO ExcluiOrdensDeProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var listaIds = JsonConvert.DeserializeObject<List<int>>(text);

                // Worked example: ids [10, 11, 12] where only 10 and 12 exist load two orders. 2
                // differs from 3, so the request fails and none of the three orders is removed.
                var ordens = repositorio.OrdemDeProducaoPacking.ListaOrdens(listaIds);

                // Every id has to match an existing order, otherwise the whole request fails
                // before anything is deleted.
                if (ordens.Count != listaIds.Count)
                    throw new Exception(@"Ordens de produção não encontradas!");

                // The loaded orders are attached to this repository before ExcluiOrdens receives
                // the id list. The delete call itself works from the ids.
                repositorio.Associa(ordens);

                repositorio.OrdemDeProducaoPacking.ExcluiOrdens(listaIds);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Entradas

        /// <summary>
        /// Saves a raw material receipt and, in the same transaction, the stock movement and
        /// accounting entry derived from it. Each later step is built from the object the step
        /// before it saved.
        /// </summary>
        public ApiResponseDTO SalvaEntrada(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var entradaDTO = JsonConvert.DeserializeObject<EntradaDeMateriaPrimaPackingDTO>(text);

                // New and existing receipts follow the same path. After Atualiza, the movement and
                // accounting steps below run in both cases, taking their data from the saved
                // entradaBO.
                var entradaBO = entradaDTO.Id == 0 ? new EntradaDeMateriaPrimaPackingBO() : repositorio.EntradaDeMateriaPrimaPacking.ConsultaEntrada(entradaDTO.Id);

                if (entradaBO == null)
                    throw new Exception("Entrada de matéria prima não encontrada!");

                entradaBO.Repositorio = repositorio;
                // Atualiza runs with the repository already attached, so any lookups it makes use
                // the same repository that later submits the receipt, the movement and the
                // accounting entry.
                entradaBO.Atualiza(entradaDTO);

                repositorio.EntradaDeMateriaPrimaPacking.SalvaEntrada(entradaBO);

                repositorio.SubmitChanges();

                // The stock movement is generated only after the receipt has been submitted.
                // Taking it from the saved entry lets it refer to that entry, which for a new
                // receipt only has its identity once the first SubmitChanges has run.
                var movimentoDeEstoque = entradaBO.GeraMovimentoDeEstoque();

                // SalvaMovimento receives the single movement returned by GeraMovimentoDeEstoque.
                // The same object is later passed to ContabilizaEntradaEmEstoque.
                repositorio.MovimentosDeEstoque.SalvaMovimento(movimentoDeEstoque);

                repositorio.SubmitChanges();

                // The accounting entry is built from the movement just saved, so it must come
                // after the second SubmitChanges. The three submits share one transaction, and a
                // failure at any of them is rolled back in the catch, so a receipt is never left
                // without its movement or its accounting entry.
                var lancamentoContabil = entradaBO.ContabilizaEntradaEmEstoque(movimentoDeEstoque);

                // The accounting entry goes through LancamentosContabeis, a separate set in the
                // same repository. It is written by the third SubmitChanges, just before the
                // commit.
                repositorio.LancamentosContabeis.Salva(lancamentoContabil);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO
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
        /// Deletes one receipt together with what SalvaEntrada derived from it, in reverse order.
        /// Stock movements go first, then the accounting entry and its IRPF entries, then the
        /// receipt, and finally an audit record is written.
        /// </summary>
        public ApiResponseDTO ExcluiEntrada(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                // The body is a single JSON integer, the id of the receipt.
                var id = JsonConvert.DeserializeObject<int>(text);

                // The receipt is loaded only to confirm that it exists and to give it the
                // repository. The deletion further down goes by id.
                var entradaMateriaPrimaBO = repositorio.EntradaDeMateriaPrimaPacking.ConsultaEntrada(id);

                if (entradaMateriaPrimaBO == null)
                    throw new Exception("Entrada de matéria prima não encontrada!");
                
                entradaMateriaPrimaBO.Repositorio = repositorio;

                // The movements are read before they are deleted so the same list can be handed to
                // the balance check afterwards. The origin text has to match exactly the one used
                // when the movements were written for this receipt.
                var movimentosDeEstoque = repositorio.MovimentosDeEstoque.ListaMovimentos("Matéria prima packing", id);

                // A receipt with no stock movements skips both the movement deletion and the
                // balance check, and the method goes straight on to the accounting entry.
                if (movimentosDeEstoque.Any())
                {
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Matéria prima packing", id);

                    repositorio.SubmitChanges();

                    // The balances are checked only after the deletion has been submitted, so the
                    // check sees stock without these movements. If removing them makes a balance
                    // invalid, the exception ends in the catch and the whole deletion is rolled
                    // back.
                    repositorio.SaldosDeEstoque.Valida(movimentosDeEstoque);

                }

                // The accounting entry is looked up with an origin text different from the stock
                // origin above. A receipt with no accounting entry is still deleted and this block
                // is simply skipped.
                var lancamentoContabil = repositorio.LancamentosContabeis.Consulta("Entrada de matéria prima packing", id);

                if (lancamentoContabil != null)
                {
                    lancamentoContabil.Repositorio = repositorio;

                    // The agricultural year is checked before anything is deleted, so an entry in
                    // a year that is not allowed stops the whole operation and the transaction is
                    // rolled back.
                    lancamentoContabil.ValidaAnoAgricola();

                    // The accounting entry is deleted by its own Id, and the same Id then serves
                    // as the origin when IRPF entries linked to it are removed in the condition
                    // below.
                    repositorio.LancamentosContabeis.Exclui(lancamentoContabil.Id);

                    // Linked IRPF entries are removed only when IRPF is enabled and the entry's
                    // reference date is later than the IRPF closing date. Entries dated on or
                    // before the closing date keep their IRPF records.
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabil.Id);
                }

                // Writes the accounting and IRPF deletions. It runs even when both optional blocks
                // above were skipped, before the receipt's own deletion is requested.
                repositorio.SubmitChanges();

                // The receipt itself is deleted last, after its movements and accounting entry
                // have been removed and submitted.
                repositorio.EntradaDeMateriaPrimaPacking.ExcluiEntrada(id);

                repositorio.SubmitChanges();

                // Writes the audit record with the same id as the deleted receipt.
                new TransacaoRealizadaService().Salva(sessionId, "ORDEM DE PRODUÇÃO PACKING", "EXCLUSÃO", id);

                // Commits the movement, accounting, IRPF and receipt deletions and the audit
                // record together. An exception at any earlier step skips this line and goes to
                // RollbackTransaction.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO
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

        #endregion

        #region Fichas técnicas

        /// <summary>
        /// Creates or updates a technical sheet with the same load-or-create, attach repository,
        /// Atualiza, save and submit steps as the order save. The sheet's Identificador is returned
        /// in Dados.
        /// </summary>
        public ApiResponseDTO SalvaFichaTecnica(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var fichaTecnicaPackingDTO = JsonConvert.DeserializeObject<FichaTecnicaPackingDTO>(text);

                // Id 0 yields a new FichaTecnicaPackingBO. Any other Id goes through
                // ConsultaFicha, and a null result stops the save with Ficha técnica não
                // encontrada!
                var fichaBO = fichaTecnicaPackingDTO.Id == 0 ? new FichaTecnicaPackingBO() : repositorio.FichasTecnicasPacking.ConsultaFicha(fichaTecnicaPackingDTO.Id);

                if (fichaBO == null)
                    throw new Exception("Ficha técnica não encontrada!");

                fichaBO.Repositorio = repositorio;
                fichaBO.Atualiza(fichaTecnicaPackingDTO);

                repositorio.FichasTecnicasPacking.SalvaFicha(fichaBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(fichaBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Lists all technical sheets through FichaTecnicaPackingReader. The next four methods use
        /// the same reader with different keys.
        /// </summary>
        public ApiResponseDTO ListaFichasTecnicas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fichasDTO = new FichaTecnicaPackingReader().ListaFichasTecnicas();

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(fichasDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Filters the technical sheets by the product id. idProduto is converted with ToInt before
        /// ListaFichasTecnicasPeloProduto receives it.
        /// </summary>
        public ApiResponseDTO ListaFichasTecnicasPeloProduto(string sessionId, string idProduto)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fichasDTO = new FichaTecnicaPackingReader().ListaFichasTecnicasPeloProduto(idProduto.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(fichasDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Filters by the production order id instead of the product id. The reader is the same,
        /// and so is the ToInt conversion of the route text.
        /// </summary>
        public ApiResponseDTO ListaFichasTecnicasDaOrdem(string sessionId, string idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fichasDTO = new FichaTecnicaPackingReader().ListaFichasTecnicasDaOrdem(idOrdem.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(fichasDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Returns one technical sheet by id. Dados holds whatever ConsultaFichaTecnica returns,
        /// serialized with no null check.
        /// </summary>
        public ApiResponseDTO ConsultaFichaTecnica(string sessionId, string idFicha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fichaDTO = new FichaTecnicaPackingReader().ConsultaFichaTecnica(idFicha.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(fichaDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Unlike the other lookups, the description text is passed to the reader exactly as
        /// received, with no ToInt conversion. How it is matched is decided by
        /// ConsultaFichaTecnicaPelaDescricao.
        /// </summary>
        public ApiResponseDTO ConsultaFichaTecnicaPelaDescricao(string sessionId, string descricao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var fichaDTO = new FichaTecnicaPackingReader().ConsultaFichaTecnicaPelaDescricao(descricao);

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(fichaDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Batch deletion of technical sheets, with the same count-based existence check as the
        /// other batch deletions. An audit record listing all deleted ids is written under the
        /// technical sheet register.
        /// </summary>
        public ApiResponseDTO ExcluiFichasTecnicas(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var listaIds = JsonConvert.DeserializeObject<List<int>>(text);

                var fichas = repositorio.FichasTecnicasPacking.ListaFichas(listaIds);

                // Every id has to match an existing technical sheet, otherwise nothing is deleted.
                if (fichas.Count != listaIds.Count)
                    throw new Exception(@"Fichas técnicas não encontradas!");

                // The loaded sheets are attached to the repository before ExcluiFichas receives
                // the ids, the same order the embaladeira and order deletions use.
                repositorio.Associa(fichas);

                repositorio.FichasTecnicasPacking.ExcluiFichas(listaIds);

                repositorio.SubmitChanges();

                // The audit record is saved only after the deletion has been submitted and before
                // the commit, so it sits between the two.
                new TransacaoRealizadaService().Salva(sessionId, "CADASTRO DE FICHAS TÉCNICAS", "EXCLUSÃO", listaIds);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Pallets da produção

        /// <summary>
        /// Saves a JSON array of pallets one by one, with the same lookup, Atualiza and save steps
        /// as the single-pallet save. It generates none of the stock movements that
        /// SalvaPalletDaProducao creates.
        /// </summary>
        public ApiResponseDTO SalvaPalletsDaProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                // An empty array [] skips the loop entirely. The method then commits and replies
                // with success without having saved anything.
                var palletDaProducaoDTOs = JsonConvert.DeserializeObject<List<PalletDaProducaoPackingDTO>>(text);

                // Each pallet is submitted inside the loop, so pallets before a failing one have
                // already been submitted when the exception is turned into an error reply.
                foreach (var palletDaProducaoDTO in palletDaProducaoDTOs)
                {
                    // Each element is resolved on its own. For example, in [{Id:0}, {Id:5}] the
                    // first becomes a new pallet, and if no pallet 5 is found the loop stops at
                    // the second element.
                    var palletBO = palletDaProducaoDTO.Id == 0 ? new PalletDaProducaoPackingBO() : repositorio.PalletDaProducaoPacking.ConsultaPalletDaProducao(palletDaProducaoDTO.Id);

                    if (palletBO == null)
                        throw new Exception("Pallet da produção não encontrado!");

                    palletBO.Repositorio = repositorio;
                    palletBO.Atualiza(palletDaProducaoDTO);

                    repositorio.PalletDaProducaoPacking.SalvaPalletDaProducao(palletBO);

                    repositorio.SubmitChanges();
                }

                // The commit is reached only after the loop has finished. Each element was already
                // submitted inside the loop, and no commit happens per element.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Saves one pallet and takes the packaging it uses out of stock, all inside one explicit
        /// transaction. The pallet is saved first, then its order, packing house and technical
        /// sheet are read, the movements are computed and submitted, and the balances are checked.
        /// </summary>
        public ApiResponseDTO SalvaPalletDaProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var palletDaProducaoDTO = JsonConvert.DeserializeObject<PalletDaProducaoPackingDTO>(text);

                var palletBO = palletDaProducaoDTO.Id == 0 ? new PalletDaProducaoPackingBO() : repositorio.PalletDaProducaoPacking.ConsultaPalletDaProducao(palletDaProducaoDTO.Id);

                if (palletBO == null)
                    throw new Exception("Pallet da produção não encontrado!");

                palletBO.Repositorio = repositorio;
                // Atualiza runs before the order lookup below, which reads IdOrdemDeProducao from
                // this business object. Whatever Atualiza sets there therefore decides which order
                // is loaded.
                palletBO.Atualiza(palletDaProducaoDTO);

                repositorio.PalletDaProducaoPacking.SalvaPalletDaProducao(palletBO);

                repositorio.SubmitChanges();

                // The order is read back using the id stored on the saved pallet, not on the DTO.
                // IdPackingHouse is read with .Value, so an order without a packing house throws
                // here and the reply carries that exception's message.
                var ordemBO = repositorio.OrdemDeProducaoPacking.ConsultaOrdem(palletBO.IdOrdemDeProducao);

                // The packing house and technical sheet are loaded through separate readers on the
                // same working unit.
                var packingHouse = new PackingHouseReader().ConsultaPacking(ordemBO.IdPackingHouse.Value);

                // The technical sheet id comes from the DTO, while the order id above came from
                // the saved pallet. The two sources are used as they are, with no cross-check
                // between them.
                var ficha = new FichaTecnicaPackingReader().ConsultaFichaTecnica(palletDaProducaoDTO.IdFichaTecnica);

                // Packaging stock is taken out based on the pallet as sent, its technical sheet
                // and the packing house. Changing the DTO fields these readers use changes how
                // much stock is removed.
                var movimentosDeEstoque = ordemBO.BaixaEstoqueDeEmbalagens(palletDaProducaoDTO, ficha, packingHouse);

                // SalvaMovimentos receives the whole list returned by BaixaEstoqueDeEmbalagens,
                // and the same list is then passed to the balance check.
                repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentosDeEstoque);

                repositorio.SubmitChanges();

                // The balance check runs after the movements have been submitted. A negative or
                // invalid balance throws, and the client gets IsSucesso false.
                repositorio.SaldosDeEstoque.Valida(movimentosDeEstoque);

                WorkingUnit.CommitTransaction();

                // Success returns the saved pallet's Identificador. A failure in the movements or
                // the balance check rolls back the pallet's save along with them, through the
                // catch.
                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(palletBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO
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
        /// Lists the pallets of one production order. idOrdem is converted with ToInt and passed to
        /// PalletDaProducaoPackingReader.
        /// </summary>
        public ApiResponseDTO ListaPalletsDaProducao(string sessionId, string idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var palletsDTO = new PalletDaProducaoPackingReader().ListaPalletsDaProducao(idOrdem.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(palletsDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ConsultaPalletDaProducao(string sessionId, string idPallet)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Returns one pallet by id, serialized as the reader returns it. A null result
                // still yields IsSucesso true, with the JSON text null in Dados.
                var palletsDTO = new PalletDaProducaoPackingReader().ConsultaPalletDaProducao(idPallet.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(palletsDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Returns the list produced by the repository for the requested number of new box ids.
        /// numeroDeIds arrives as text and is converted with ToInt.
        /// </summary>
        public ApiResponseDTO GeraIdsDeNovasCaixas(string sessionId, string numeroDeIds)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                // Uses the repository rather than a reader, but no SubmitChanges or commit
                // follows. The reply simply carries the list GeraIdsDeNovasCaixas returns for the
                // converted count.
                var listaIds = repositorio.PalletDaProducaoPacking.GeraIdsDeNovasCaixas(numeroDeIds.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(listaIds),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ConsultaMaiorNumeroDoPallet(string sessionId, string idPackingHouse)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Passes the converted packing house id to ConsultaMaiorNumeroDoPallet and
                // serializes whatever value it returns into Dados.
                var maiorNumeroDoPallet = new PalletDaProducaoPackingReader().ConsultaMaiorNumeroDoPallet(idPackingHouse.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(maiorNumeroDoPallet),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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
        /// Removes the boxes of one pallet within an explicit transaction, then writes an audit
        /// record that carries the pallet id.
        /// </summary>
        public ApiResponseDTO ExcluiCaixasDoPallet(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                // The body is a single JSON integer, the id of the pallet.
                var idPallet = JsonConvert.DeserializeObject<int>(text);

                // All boxes of the pallet given by this id are deleted in one call. The pallet
                // record itself is not removed here.
                repositorio.PalletDaProducaoPacking.ExcluiCaixasDoPallet(idPallet);

                repositorio.SubmitChanges();

                // The audit record is saved after the box deletion has been submitted and before
                // the commit. A failure while saving it rolls the box deletion back through the
                // catch.
                new TransacaoRealizadaService().Salva(sessionId, "ORDEM DE PRODUÇÃO PACKING", "EXCLUSÃO", idPallet);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO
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

        #endregion

        #region Expedições

        /// <summary>
        /// Creates or updates a shipment with the load-or-create, attach repository, Atualiza, save
        /// and submit steps. The shipment's Identificador is returned in Dados.
        /// </summary>
        public ApiResponseDTO SalvaExpedicao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var expedicaoDTO = JsonConvert.DeserializeObject<ExpedicaoPackingDTO>(text);

                // Id 0 creates a new ExpedicaoPackingBO. Any other Id goes through
                // ConsultaExpedicao, and a null result ends with Expedição não encontrada!
                var expedicaoBO = expedicaoDTO.Id == 0 ? new ExpedicaoPackingBO() : repositorio.ExpedicaoPacking.ConsultaExpedicao(expedicaoDTO.Id);

                if (expedicaoBO == null)
                    throw new Exception("Expedição não encontrada!");

                expedicaoBO.Repositorio = repositorio;
                expedicaoBO.Atualiza(expedicaoDTO);

                repositorio.ExpedicaoPacking.SalvaExpedicao(expedicaoBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(expedicaoBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ConsultaExpedicao(string sessionId, string idExpedicao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // Reads one shipment by the converted route id and serializes it with no null
                // check.
                var expedicaoDTO = new ExpedicaoPackingReader().ConsultaExpedicao(idExpedicao.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(expedicaoDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Confirmações

        /// <summary>
        /// Creates or updates a delivery confirmation and then its pallets, in two separate
        /// submits. The reply carries the confirmation's Identificador.
        /// </summary>
        public ApiResponseDTO SalvaConfirmacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var confirmacaoDTO = JsonConvert.DeserializeObject<ConfirmacaoPackingDTO>(text);

                var confirmacaoBO = confirmacaoDTO.Id == 0 ? new ConfirmacaoPackingBO() : repositorio.ConfirmacaoPacking.ConsultaConfirmacao(confirmacaoDTO.Id);

                if (confirmacaoBO == null)
                    throw new Exception("Confirmação de entrega não encontrada!");

                confirmacaoBO.Repositorio = repositorio;
                // The repository is attached before Atualiza, and both SalvaConfirmacao and
                // SalvaPalletsDaConfirmacao below receive this same object.
                confirmacaoBO.Atualiza(confirmacaoDTO);

                repositorio.ConfirmacaoPacking.SalvaConfirmacao(confirmacaoBO);

                repositorio.SubmitChanges();

                // The confirmation's pallets are saved in a second step, after the confirmation
                // itself has been submitted, so for a new confirmation they are linked to a row
                // that already exists.
                repositorio.ConfirmacaoPacking.SalvaPalletsDaConfirmacao(confirmacaoBO);

                repositorio.SubmitChanges();

                // Commits only after both the confirmation and its pallets have been submitted. A
                // failure in either submit skips this line and yields an error reply.
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(confirmacaoBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Descartes

        /// <summary>
        /// Creates or updates a discard record with the same save steps as the shipment save,
        /// returning its Identificador.
        /// </summary>
        public ApiResponseDTO SalvaDescartes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var descarteDTO = JsonConvert.DeserializeObject<DescarteDeMateriaPrimaPackingDTO>(text);

                // Id 0 creates a new DescarteDeMateriaPrimaPackingBO. Any other Id is looked up
                // with ConsultaDescarte, and a null result ends with Descarte não encontrado!
                var descarteBO = descarteDTO.Id == 0 ? new DescarteDeMateriaPrimaPackingBO() : repositorio.DescarteDeMateriaPrimaPacking.ConsultaDescarte(descarteDTO.Id);

                if (descarteBO == null)
                    throw new Exception("Descarte não encontrado!");

                descarteBO.Repositorio = repositorio;
                descarteBO.Atualiza(descarteDTO);

                repositorio.DescarteDeMateriaPrimaPacking.SalvaDescarte(descarteBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(descarteBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        public ApiResponseDTO ConsultaDescartes(string sessionId, string idOrdem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // The route value named idOrdem is converted with ToInt and passed straight to
                // ConsultaDescarte, so the lookup key is the order id the client sends.
                var descarteDTO = new DescarteDeMateriaPrimaPackingReader().ConsultaDescarte(idOrdem.ToInt());

                return new ApiResponseDTO
                {
                    Dados = JsonConvert.SerializeObject(descarteDTO),
                    IsSucesso = true
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion

        #region Notas

        /// <summary>
        /// Only the order's links to outgoing invoices are saved here. Atualiza still applies the
        /// whole DTO to the business object, but SalvaOrdem is not called.
        /// </summary>
        public ApiResponseDTO SalvaNota(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var reader = new StreamReader(inputStream);

                var text = reader.ReadToEnd();

                var ordemDTO = JsonConvert.DeserializeObject<OrdemDeProducaoPackingDTO>(text);

                // The body is an OrdemDeProducaoPackingDTO, as in the order save. Id 0 yields a
                // new business object, and any other Id has to match a stored order.
                var ordemBO = ordemDTO.Id == 0 ? new OrdemDeProducaoPackingBO() : repositorio.OrdemDeProducaoPacking.ConsultaOrdem(ordemDTO.Id);

                if (ordemBO == null)
                    throw new Exception("Ordem de produção não encontrada!");

                ordemBO.Repositorio = repositorio;
                // Atualiza runs with the repository attached, so the outgoing-invoice relation
                // built from the DTO is in place when SalvaRelacaoNotasFiscaisDeSaida reads the
                // object.
                ordemBO.Atualiza(ordemDTO);

                // Uses the order method that saves the outgoing-invoice relation rather than the
                // full order save.
                repositorio.OrdemDeProducaoPacking.SalvaRelacaoNotasFiscaisDeSaida(ordemBO);

                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();

                // The reply carries the order's Identificador, the same field the order save
                // returns.
                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ordemBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO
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

        #endregion
    }
}
