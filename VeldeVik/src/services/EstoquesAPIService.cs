/*
 * Exposes the stock operations as API methods: reports, transfers, processing runs, manufacturing
 * runs, material requests, stock items, units, adjustments, scales and lots. Each method takes a
 * session id plus either a JSON body stream or URL text. It answers with an ApiResponseDTO whose
 * Dados holds the result already serialized to JSON, or whose Mensagem holds the message of any
 * caught exception. Every method validates the session, calls WorkingUnit.Init and ends with
 * WorkingUnit.FinalizeWork in a finally. Writes open a transaction, build a fresh Repositorio,
 * submit each step, log a TransacaoRealizadaService entry and commit last. Stock writes also
 * delete and rebuild movements, check balances, lock stock cards and post accounting entries.
 */
using BusinessObjects;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.Financeiro;
using Domain.Imobilizado;
using Infra.TypeExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields, so calls share no instance state. Each method builds its own
    /// Repositorio, readers and lock control. All per-request context goes through the static
    /// SessionController, WorkingUnit and CacheProvider.
    /// </summary>
    public class EstoquesAPIService : IEstoquesAPIService
    {
        /// <summary>
        /// Read-only general stock report. ValidateSession is called before the try, so anything it
        /// throws leaves the method as an exception rather than an IsSucesso = false response, and
        /// the finally does not run. The result is serialized into Dados, so the client decodes the
        /// outer response and then the inner JSON string.
        /// </summary>
        public ApiResponseDTO ConsultaRelatorioDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                // A body holding the JSON literal null deserializes to a null filter, which is
                // handed to the reader unchanged.
                var filtro = JsonConvert.DeserializeObject<FiltroDoRelatorioDeEstoqueDTO>(json);
                var relatorio = new RelatorioDeEstoqueReader().Consulta(filtro);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(relatorio)
                };
            }
            catch (Exception e)
            {
                // Any failure, including malformed JSON or a reader error, becomes a response that
                // carries only the exception message.
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                // Runs on success and on failure, closing the unit of work that Init opened at the
                // start of the try.
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Same flow as the general report, with a filter type that narrows the report by item and
        /// storage location.
        /// </summary>
        public ApiResponseDTO ConsultaRelatorioDeEstoquePorItemELocal(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDoRelatorioDeEstoquePorItemELocalDTO>(json);
                var relatorio = new RelatorioDeEstoquePorItemELocalReader().Consulta(filtro);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(relatorio)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Creates or edits a transfer of one item, with an optional lot, from an origin to a
        /// destination location, then moves the quantities on both locations' stock cards in one
        /// transaction. desbloqueiaFichas holds the release of the card lock only while that lock
        /// is held, so the catch can free it if a step in between fails.
        /// </summary>
        public ApiResponseDTO SalvaTransferenciaDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            Action desbloqueiaFichas = null;

            try
            {
                WorkingUnit.Init(sessionId);
                // Everything up to CommitTransaction runs inside this transaction. An exception
                // skips the commit and goes straight to the catch.
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var lockControl = new FichaDeEstoqueLockControl();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<TransferenciaDeEstoqueDTO>(json);

                // Id 0 means a new transfer. Any other Id must already exist; otherwise the null
                // lookup triggers the not-found error below.
                var bo = dto.Id == 0 ? new TransferenciaDeEstoqueBO() : repo.TransferenciasDeEstoque.Consulta(dto.Id);

                if (bo == null)
                    throw new Exception("Transferência não encontrada!");

                // The BO gets this request's repository before Atualiza and Valida run on it.
                // Valida runs before any movement is deleted, so an invalid transfer stops the
                // request before stock data is touched.
                bo.Repositorio = repo;
                bo.Atualiza(dto);
                bo.Valida();

                // The transfer itself is saved and submitted before its old movements are handled.
                repo.TransferenciasDeEstoque.Salva(bo);
                repo.SubmitChanges();

                var movimentos = new List<MovimentoDeEstoqueBO>();

                // On an edit, the earlier movements of this transfer are kept in memory and then
                // deleted, so the cards can be rebuilt from the new values. On an inclusion the
                // list stays empty.
                if(dto.Id > 0)
                {
                    movimentos.AddRange(repo.MovimentosDeEstoque.ListaMovimentos("Transferência", bo.Id));
                    repo.MovimentosDeEstoque.ExcluiMovimentos("Transferência", bo.Id);
                    repo.SubmitChanges();
                }

                // Balance check over the movements just removed, made through a fresh
                // SaldoDeEstoqueRepository before any card is locked. On an inclusion it receives
                // the empty list.
                new SaldoDeEstoqueRepository().Valida(movimentos);

                // The two ends of the transfer. The cards of both locations for this item and lot
                // are locked, listed and released as one set.
                var idsLocaisEstoque = new List<int>
                {
                    bo.IdLocalDeOrigem,
                    bo.IdLocalDeDestino
                };

                // If the lock cannot be taken, the request fails at once with a retry message.
                // desbloqueiaFichas is still null at that point, so the catch does not release a
                // lock this request never obtained.
                if (!lockControl.BloqueiaFichas(idsLocaisEstoque, bo.IdItemDeEstoque, bo.Lote?.Id))
                    throw new Exception("Fichas de estoque em uso. Aguarde alguns segundos e tente novamente!");
                // Set only after the lock succeeds. The lambda reuses the same ids, item and lot,
                // so the release matches the acquisition exactly.
                desbloqueiaFichas = () => lockControl.DesbloqueiaFichas(idsLocaisEstoque, bo.IdItemDeEstoque, bo.Lote?.Id);

                // The day after the reference date is passed as the date bound. For example, a
                // transfer dated the 10th lists cards with the 11th.
                var fichas = repo.FichasDeEstoque.ListaFichas(idsLocaisEstoque, bo.IdItemDeEstoque, bo.Lote?.Id, bo.DataReferencia.AddDays(1));
                // The listed cards are handed to repo before TransfereEstoque changes them and
                // SalvaFichas stores them.
                repo.Associa(fichas);

                // TransfereEstoque updates the cards in place and returns the events the move
                // produced. Those events are stored and dispatched after the lock is gone.
                var eventos = bo.TransfereEstoque(fichas);
                repo.FichasDeEstoque.SalvaFichas(fichas);
                repo.SubmitChanges();

                // The lock is released as soon as the cards are submitted, still inside the
                // transaction. desbloqueiaFichas is then cleared, so a failure in a later step
                // does not release the lock a second time.
                lockControl.DesbloqueiaFichas(idsLocaisEstoque, bo.IdItemDeEstoque, bo.Lote?.Id);
                desbloqueiaFichas = null;

                // Events are saved, with their own submit, only when there are any.
                if (eventos.Any())
                {
                    repo.Eventos.SalvaEventos(eventos);
                    repo.SubmitChanges();
                }

                // Audit entry for the transfer id: INCLUSÃO when the request had Id 0, ALTERAÇÃO
                // otherwise.
                new TransacaoRealizadaService().Salva(sessionId, "TRANSFERÊNCIA DE ESTOQUE", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);
                WorkingUnit.CommitTransaction();

                // Dispatch runs after the commit and uses the current database name. An exception
                // here still reaches the catch and returns IsSucesso = false, even though the
                // changes are already committed.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch(Exception e)
            {
                // Frees the card lock only when the failure happened between acquiring and
                // releasing it.
                desbloqueiaFichas?.Invoke();
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists processing records for the period sent in the body. Read-only, with no
        /// transaction.
        /// </summary>
        public ApiResponseDTO ListaBeneficiamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                // The body is deserialized into BasicPeriodoDTO; the reader decides how the period
                // bounds are applied.
                var periodo = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);
                var beneficiamentos = new BeneficiamentosReader().ListaBeneficiamentos(periodo);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(beneficiamentos)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Returns one processing record, looked up by its id.
        /// </summary>
        public ApiResponseDTO ConsultaBeneficiamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                // The body is a bare JSON number, for example 42, not an object.
                var idBeneficiamento = JsonConvert.DeserializeObject<int>(json);
                var dto = new BeneficiamentoReader().ConsultaBeneficiamento(idBeneficiamento);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Creates or edits a processing record. It removes the record's old movements and
        /// accounting entry, updates the stock cards under a lock, posts a new entry and dispatches
        /// events, all in one transaction. desbloqueiaFichas plays the same role as in the transfer
        /// save.
        /// </summary>
        public ApiResponseDTO SalvaBeneficiamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            Action desbloqueiaFichas = null;

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var lockControl = new FichaDeEstoqueLockControl();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<BeneficiamentoDTO>(json);

                // On an edit, the record's earlier stock movements are deleted and submitted
                // first, so the card update below works without them.
                if (dto.Id > 0)
                {
                    repo.MovimentosDeEstoque.ExcluiMovimentos("Beneficiamento", dto.Id);
                    repo.SubmitChanges();
                }

                // The earlier accounting entry must pass Valida before it is removed. If Valida
                // throws, the edit stops and the commit is never reached.
                if(dto.Id > 0)
                {
                    var lancamento = repo.LancamentosContabeis.Consulta("Beneficiamento", dto.Id);

                    if(lancamento != null)
                    {
                        lancamento.Repositorio = repo;
                        lancamento.Valida();
                        repo.LancamentosContabeis.Exclui("Beneficiamento", dto.Id);
                        repo.SubmitChanges();
                    }
                }

                // The record is loaded only after its old movements and entry are gone. Id 0
                // creates a new record, and an unknown Id ends with the not-found error.
                var bo = dto.Id == 0 ? new BeneficiamentoBO() : repo.Beneficiamentos.ConsultaBeneficiamento(dto.Id);

                if (bo == null)
                    throw new Exception("Beneficiamento não encontrado!");

                bo.Repositorio = repo;
                bo.Atualiza(dto);
                repo.Beneficiamentos.SalvaBeneficiamento(bo);
                repo.SubmitChanges();

                // The stock keys come from the updated record. The same list is used to lock, list
                // and release, so all three calls cover the same cards.
                var chaves = bo.ChavesDeEstoque;

                // A failed lock aborts with a retry message while desbloqueiaFichas is still null,
                // so the catch releases nothing.
                if (!lockControl.BloqueiaFichas(chaves))
                    throw new Exception("Ficha(s) de estoque em uso. Aguarde alguns segundos e tente novamente!");
                desbloqueiaFichas = () => lockControl.DesbloqueiaFichas(chaves);

                // bo.Data is passed as the date bound as it stands, unlike the transfer, which
                // passes the following day.
                var fichas = repo.FichasDeEstoque.ListaFichas(chaves, bo.Data);
                repo.Associa(fichas);

                // AtualizaEstoques changes the listed cards in place and returns the events that
                // are saved after the accounting entry.
                var eventos = bo.AtualizaEstoques(fichas);
                repo.FichasDeEstoque.SalvaFichas(fichas);
                repo.SubmitChanges();

                // Released right after the cards are submitted, and the release is cleared so the
                // catch cannot run it again.
                lockControl.DesbloqueiaFichas(chaves);
                desbloqueiaFichas = null;

                // Contabiliza builds the new accounting entry from the updated record, and it is
                // saved in the same transaction.
                var lancamentoContabil = bo.Contabiliza();
                repo.LancamentosContabeis.Salva(lancamentoContabil);
                repo.SubmitChanges();

                if (eventos.Any())
                {
                    repo.Eventos.SalvaEventos(eventos);
                    repo.SubmitChanges();
                }

                string tipo = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "BENEFICIAMENTO", tipo, bo.Id);
                WorkingUnit.CommitTransaction();
                // Events are handed on only after the commit. A failure here still produces
                // IsSucesso = false, even though the save is already committed.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                // Returns the record's Identificador so the client can refer to the saved record.
                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                // Releases the cards only if the failure came while they were locked.
                desbloqueiaFichas?.Invoke();
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a processing record together with its stock movements and its accounting entry,
        /// in one transaction.
        /// </summary>
        public ApiResponseDTO ExcluiBeneficiamento(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                // The body is the bare numeric id of the record to delete.
                var id = JsonConvert.DeserializeObject<int>(json);

                // The movements are read through a reader before they are deleted, so the balance
                // check afterwards still has the quantities that were removed.
                var movimentos = new MovimentoDeEstoqueReader().Lista("Beneficiamento", id);
                repo.MovimentosDeEstoque.ExcluiMovimentos("Beneficiamento", id);
                repo.SubmitChanges();

                // The record is removed after its movements have been deleted and submitted.
                repo.Beneficiamentos.ExcluiBeneficiamento(id);

                // Balances are checked against the removed movements. A failure aborts the
                // deletion before the commit.
                repo.SaldosDeEstoque.Valida(movimentos);

                var lancamento = repo.LancamentosContabeis.Consulta("Beneficiamento", id);

                if (lancamento != null)
                {
                    lancamento.Repositorio = repo;
                    // The deletion path checks the entry with ValidaAnoAgricola, whereas the save
                    // path calls Valida.
                    lancamento.ValidaAnoAgricola();
                    repo.LancamentosContabeis.Exclui("Beneficiamento", id);
                    repo.SubmitChanges();
                }

                new TransacaoRealizadaService().Salva(sessionId, "BENEFICIAMENTO", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Lists manufacturing records for the period in the body. Read-only, with no transaction.
        /// </summary>
        public ApiResponseDTO ListaFabricacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                var periodo = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);
                var fabricacoes = new FabricacoesReader().ListaFabricacoes(periodo);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(fabricacoes)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Returns one manufacturing record. The body is a bare JSON number with its id.
        /// </summary>
        public ApiResponseDTO ConsultaFabricacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                var idFabricacao = JsonConvert.DeserializeObject<int>(json);
                var dto = new FabricacaoReader().ConsultaFabricacao(idFabricacao);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a manufacturing record. Unlike the transfer and processing saves, no
        /// stock cards are locked here: movements are written and then checked through
        /// SaldosDeEstoque, and an accounting entry is posted, all in one transaction.
        /// </summary>
        public ApiResponseDTO SalvaFabricacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                
                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<FabricacaoDTO>(json);
                // Gathers both the movements being removed and the ones being created, so one
                // balance check covers the whole change.
                var movimentos = new List<MovimentoDeEstoqueBO>();

                // On an edit, the old movements are kept in the list and then deleted and
                // submitted.
                if (dto.Id > 0)
                {
                    var movimentosDb = repo.MovimentosDeEstoque.ListaMovimentos("Fabricação", dto.Id);
                    movimentos.AddRange(movimentosDb);
                    repo.MovimentosDeEstoque.ExcluiMovimentos("Fabricação", dto.Id);
                    repo.SubmitChanges();
                }

                // The earlier accounting entry, when there is one, must pass Valida before it is
                // deleted. Otherwise the edit is refused before the record is reloaded.
                if (dto.Id > 0)
                {
                    var lancamento = repo.LancamentosContabeis.Consulta("Fabricação", dto.Id);

                    if (lancamento != null)
                    {
                        lancamento.Repositorio = repo;
                        lancamento.Valida();
                        repo.LancamentosContabeis.Exclui("Fabricação", dto.Id);
                        repo.SubmitChanges();
                    }
                }

                // Id 0 creates a new record. Any other Id must exist, or the request fails with
                // the not-found message.
                var bo = dto.Id == 0 ? new FabricacaoBO() : repo.Fabricacoes.ConsultaFabricacao(dto.Id);

                if (bo == null)
                    throw new Exception("Fabricação não encontrada!");

                bo.Repositorio = repo;
                bo.Atualiza(dto);
                repo.Fabricacoes.SalvaFabricacao(bo);
                repo.SubmitChanges();

                // New movements are built from the updated record and submitted before the balance
                // check, which has to see them.
                var movimentosNaoConfirmados = bo.CriaMovimentosDeEstoque();
                repo.MovimentosDeEstoque.SalvaMovimentos(movimentosNaoConfirmados);
                repo.SubmitChanges();

                // For example, an edit that removed 3 movements and created 2 validates one list
                // of 5.
                movimentos.AddRange(movimentosNaoConfirmados);

                repo.SaldosDeEstoque.Valida(movimentos);

                // Only the newly created movements feed the accounting entry.
                var lancamentoContabil = bo.Contabiliza(movimentosNaoConfirmados);
                repo.LancamentosContabeis.Salva(lancamentoContabil);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FABRICAÇÃO", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Batch inclusion. Every DTO becomes a new FabricacaoBO whatever its Id, and the audit
        /// entry is always INCLUSÃO. Records, movements and entries are all written in one
        /// transaction, so nothing is committed if any step throws.
        /// </summary>
        public ApiResponseDTO SalvaFabricacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dtos = JsonConvert.DeserializeObject<List<FabricacaoDTO>>(json);
                var bos = new List<FabricacaoBO>();

                foreach(var dto in dtos)
                {
                    // Each BO gets the shared repository before Atualiza runs on its DTO.
                    var bo = new FabricacaoBO { Repositorio = repo };
                    bo.Atualiza(dto);
                    bos.Add(bo);
                }

                // All records are saved and submitted before any movements are created from them.
                repo.Fabricacoes.SalvaFabricacoes(bos);
                repo.SubmitChanges();

                var movimentos = new List<MovimentoDeEstoqueBO>();
                // The movements of every record are pooled, saved with one submit and checked with
                // one balance validation.
                foreach (var fabricacao in bos)
                    movimentos.AddRange(fabricacao.CriaMovimentosDeEstoque());

                repo.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                repo.SubmitChanges();

                repo.SaldosDeEstoque.Valida(movimentos);

                var lancamentos = new List<LancamentoContabilBO>();
                // Groups movements by IdOrigem so each record's entry is built only from its own
                // movements. For example, records 7 and 8 with movements of origin 7, 7 and 8 get
                // two movements and one. A record with no movements gets an empty sequence, as a
                // lookup returns for a missing key.
                var lookupMovimentos = movimentos.ToLookup(m => m.IdOrigem);

                foreach (var fabricacao in bos)
                {
                    var movimentosFabricacao = lookupMovimentos[fabricacao.Id];
                    var lancamentoContabil = fabricacao.Contabiliza(movimentosFabricacao);
                    lancamentos.Add(lancamentoContabil);
                }

                // All entries are saved in one call with a single submit.
                repo.LancamentosContabeis.Salva(lancamentos);
                repo.SubmitChanges();

                // The audit entry lists every new record id. The response lists their identifiers
                // in the same order as the input DTOs.
                new TransacaoRealizadaService().Salva(sessionId, "FABRICAÇÃO", "INCLUSÃO", bos.Select(f => f.Id));
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bos.Select(f => f.Identificador))
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a manufacturing record with its movements and accounting entry, following the
        /// same steps as the processing deletion.
        /// </summary>
        public ApiResponseDTO ExcluiFabricacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                // The movements are read before deletion so the later balance check knows which
                // quantities left the stock.
                var movimentos = new MovimentoDeEstoqueReader().Lista("Fabricação", id);

                repo.MovimentosDeEstoque.ExcluiMovimentos("Fabricação", id);
                repo.SubmitChanges();

                repo.Fabricacoes.ExcluiFabricacao(id);

                // Checks balances after removal; a failure stops the deletion before the commit.
                repo.SaldosDeEstoque.Valida(movimentos);

                var lancamento = repo.LancamentosContabeis.Consulta("Fabricação", id);

                if (lancamento != null)
                {
                    lancamento.Repositorio = repo;
                    // The entry is checked with ValidaAnoAgricola before it is deleted.
                    lancamento.ValidaAnoAgricola();
                    repo.LancamentosContabeis.Exclui("Fabricação", id);
                    repo.SubmitChanges();
                }

                new TransacaoRealizadaService().Salva(sessionId, "FABRICAÇÃO", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Read-only, yet wrapped in StartTransaction and CommitTransaction. On failure the commit
        /// is skipped, and FinalizeWork still runs in the finally.
        /// </summary>
        public ApiResponseDTO ListaRequisicoesDeMateriais(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                // The body holds the filter object that the reader uses to select requests.
                var filtro = JsonConvert.DeserializeObject<FiltroDeRequisicoesDeMateriaisDTO>(json);
                var requisicoes = new RequisicaoDeMaterialReader().ListaRequisicoes(filtro);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(requisicoes)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a material request. When required, it first checks hour-meter readings.
        /// It then saves the request and can write GTIN codes back onto the stock items, all in one
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaRequisicaoDeMaterial(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<RequisicaoDeMaterialDTO>(json);

                //Horímetro obrigatório
                if (repo.ParametrosDeSistema.ValorDeParametroAsBool("HORIMETRO_OBRIGATORIO_MANUTENCOES") && dto.ManutencoesDeAtivoFixo.Any())
                {
                    // Only when the system parameter demands readings and the request carries
                    // asset maintenances.
                    var itens = dto.ManutencoesDeAtivoFixo;
                    // .Value throws when a maintenance has no asset id, which ends the request
                    // through the catch with that message.
                    var idsItensDeImobilizado = itens.Select(m => m.IdItemDeImobilizado.Value).Distinct().ToList();
                    // Histories are keyed by asset id. ToDictionary throws if two histories share
                    // the same asset.
                    var historicos = new HistoricoDeHorimetroOdometroRepository().ListaHistoricos(idsItensDeImobilizado).ToDictionary(h => h.Item.Id);

                    foreach (var item in itens)
                    {
                        // Assets with no stored history are skipped, so their readings are not
                        // checked.
                        if (!historicos.ContainsKey(item.IdItemDeImobilizado.Value))
                            continue;

                        var historico = historicos[item.IdItemDeImobilizado.Value];
                        // Valida checks each reading against the asset's history at the request's
                        // issue date. A throw aborts before the request is stored.
                        historico.Valida(dto.DataDeEmissao, item.LeituraHorimetro);
                    }
                }

                // Id 0 creates a new request. Any other Id must exist, otherwise the not-found
                // error is raised.
                var bo = dto.Id == 0 ? new RequisicaoDeMaterialBO() : repo.RequisicoesDeMateriais.ConsultaRequisicao(dto.Id);

                if (bo == null)
                    throw new Exception("Requisição não encontrada!");

                bo.Repositorio = repo;
                bo.Atualiza(dto);
                repo.RequisicoesDeMateriais.SalvaRequisicao(bo);
                repo.SubmitChanges();

                // Picks the items whose GTIN should be copied onto the stock item: a non-empty
                // Gtin with IsAssociarGtin set.
                var itensComGtin = dto.Itens.Where(i => !string.IsNullOrEmpty(i.Gtin) && i.IsAssociarGtin).ToList();

                if(itensComGtin.Any())
                {
                    foreach(var item in itensComGtin)
                    {
                        var itemDeEstoque = repo.ItensDeEstoque.Consulta(item.IdItemDeEstoque);

                        // An unknown item id is skipped without failing the request.
                        if (itemDeEstoque == null)
                            continue;

                        itemDeEstoque.GTIN = item.Gtin;
                        repo.ItensDeEstoque.Salva(itemDeEstoque);
                    }

                    // One submit covers all GTIN changes. The whole cache of this database is then
                    // removed, before the commit, so later reads load the updated items.
                    repo.SubmitChanges();
                    CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
                }

                // The audit type depends on the id the client sent: 0 is an inclusion, anything
                // else an edit.
                var tipo = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", tipo, bo.Id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Posts a withdrawal against an existing material request: stock exit movements, a balance
        /// check and accounting entries. It is refused when any linked service order is cancelled
        /// or closed.
        /// </summary>
        public ApiResponseDTO SalvaRetiradaDeMaterial(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<RetiradaDeMaterialDTO>(json);

                // The request must exist; its id is quoted in the error message when it does not.
                var bo = repo.RequisicoesDeMateriais.ConsultaRequisicao(dto.IdRequisicaoDeMaterial);

                if (bo == null)
                    throw new Exception($"Requisição {dto.IdRequisicaoDeMaterial} não encontrada!");

                bo.Repositorio = repo;

                // Situacao is compared with exact strings. A single linked order in either status
                // blocks the whole withdrawal.
                var ordensCanceladas = bo.Ordens.Where(o => o.OrdemDeServico.Situacao == "Cancelada");
                if (ordensCanceladas.Any())
                    throw new Exception("Operação não permitida para requisições relacionadas a ordens canceladas!");

                var ordensEncerradas = bo.Ordens.Where(o => o.OrdemDeServico.Situacao == "Encerrada");
                if (ordensEncerradas.Any())
                    throw new Exception("Operação não permitida para requisições relacionadas a ordens encerradas!");

                // GeraBaixasDeEstoque builds the exit movements from the DTO. They are submitted
                // before the balance check, which has to see them.
                var movimentos = bo.GeraBaixasDeEstoque(dto);
                repo.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                repo.SubmitChanges();

                repo.SaldosDeEstoque.Valida(movimentos);

                // The accounting entries are built from the movements just saved.
                var lancamentos = bo.ContabilizaBaixasDeEstoque(dto, movimentos);
                repo.LancamentosContabeis.Salva(lancamentos);
                repo.SubmitChanges();

                // Two audit entries: one with the origin ids of the movements, one with the ids of
                // the new entries.
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "RETIRADA", movimentos.Select(m => m.IdOrigem).ToArray());
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentos.Select(l => l.Id).ToArray());

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Counterpart of the withdrawal: stock entry movements and matching accounting entries,
        /// with the same checks on linked orders.
        /// </summary>
        public ApiResponseDTO SalvaDevolucaoDeMaterial(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<DevolucaoDeMaterialDTO>(json);

                var bo = repo.RequisicoesDeMateriais.ConsultaRequisicao(dto.IdRequisicaoDeMaterial);

                if (bo == null)
                    throw new Exception($"Requisição {dto.IdRequisicaoDeMaterial} não encontrada!");

                bo.Repositorio = repo;

                var ordensCanceladas = bo.Ordens.Where(o => o.OrdemDeServico.Situacao == "Cancelada");
                if (ordensCanceladas.Any())
                    throw new Exception("Operação não permitida para requisições relacionadas a ordens canceladas!");

                var ordensEncerradas = bo.Ordens.Where(o => o.OrdemDeServico.Situacao == "Encerrada");
                if (ordensEncerradas.Any())
                    throw new Exception("Operação não permitida para requisições relacionadas a ordens encerradas!");

                // Returns create entries into stock. Unlike the withdrawal, no SaldosDeEstoque
                // check runs on them here.
                var movimentos = bo.GeraEntradasEmEstoque(dto);
                repo.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                repo.SubmitChanges();

                var lancamentos = bo.ContabilizaEntradasEmEstoque(dto, movimentos);
                repo.LancamentosContabeis.Salva(lancamentos);
                repo.SubmitChanges();

                // Logged the same way as a withdrawal, with DEVOLUÇÃO as the type.
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "DEVOLUÇÃO", movimentos.Select(m => m.IdOrigem).ToArray());
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentos.Select(l => l.Id).ToArray());

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The session check is inside the try here. An invalid session therefore becomes an
        /// IsSucesso = false response, and FinalizeWork runs even though Init was never reached.
        /// </summary>
        public ApiResponseDTO ListaItensDeEstoqueDoTipo(string sessionId, string idTipo)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                // idTipo arrives from the URL as text and is converted with ToInt.
                var itens = new ItemDeEstoqueReader().ListaItensDoTipo(idTipo.ToInt());

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(itens)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists non-agricultural products. There is no body, and the session check is inside the
        /// try.
        /// </summary>
        public ApiResponseDTO ListaProdutosNaoAgricolas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var itens = new ItemDeEstoqueReader().ListaProdutosNaoAgricolas();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(itens)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a stock item, records changes relevant to SPED when it is an edit, and
        /// returns the item as read back after the commit.
        /// </summary>
        public ApiResponseDTO SalvaItemDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<ItemDeEstoqueDTO>(json);

                // An edit reads the item bypassing the cache, so the values compared and updated
                // are the stored ones.
                var bo = dto.Id == 0 ? new ItemDeEstoqueBO() : repo.ItensDeEstoque.ConsultaSemUsarCache(dto.Id);

                if (bo == null)
                    throw new Exception("Item não encontrado!");

                bo.Repositorio = repo;

                if(dto.Id > 0)
                {
                    // DetectaAlteracaoSped runs before Atualiza, so it compares against the item's
                    // current values. A non-null result is stored as a change record in the same
                    // transaction.
                    var alteracaoSped = bo.DetectaAlteracaoSped(dto);
                    if (alteracaoSped != null)
                        repo.AlteracoesItensSped.Salva(alteracaoSped);
                }

                bo.Atualiza(dto);
                repo.ItensDeEstoque.Salva(bo);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ITENS DE ESTOQUE", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);

                WorkingUnit.CommitTransaction();

                // After the commit, the item is read again through the reader, and that DTO
                // replaces the request's in the response.
                dto = new ItemDeEstoqueReader().ConsultaItem(bo.Id);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                // The item cache of this database is cleared in the finally, on success and on
                // failure alike.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a stock item by the bare numeric id in the body and logs an EXCLUSÃO audit
        /// entry.
        /// </summary>
        public ApiResponseDTO ExcluiItemDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                repo.ItensDeEstoque.Exclui(id);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ITENS DE ESTOQUE", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the equivalences of one supplier, whose id is the bare JSON number in the body.
        /// </summary>
        public ApiResponseDTO ListaEquivalenciasDoFornecedor(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();

                var idFornecedor = JsonConvert.DeserializeObject<int>(json);
                var dto = new EquivalenciasFornecedorReader().ListaEquivalencias(idFornecedor);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Upsert keyed by supplier, class and value. An existing match is updated, otherwise a new
        /// one is created. No audit entry is written.
        /// </summary>
        public ApiResponseDTO SalvaEquivalenciaDeFornecedor(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<EquivalenciasFornecedorDTO.Item>(json);

                var bo = repo.EquivalenciasFornecedores.ConsultaEquivalencia(dto.IdFornecedor, dto.Classe, dto.Valor) ?? new EquivalenciaFornecedorBO();

                bo.Repositorio = repo;
                bo.Atualiza(dto);
                repo.EquivalenciasFornecedores.SalvaEquivalencia(bo);
                repo.SubmitChanges();

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the latest non-zero average cost of one item at one storage location, searching
        /// a window of days that comes from a system parameter.
        /// </summary>
        public ApiResponseDTO ConsultaCustoMedio(string sessionId, string idLocalDeArmazenagem, string idItemDeEstoque)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var repo = new Repositorio();

                // Number of days to look back, read from the system parameters.
                var diasPesquisa = repo.ParametrosDeSistema.ValorDeParametroAsInt("DIAS_PESQUISA_CUSTO_MEDIO");

                // A value of 0 or above 730 falls back to 90. For example, 1000 gives 90 and 30
                // stays 30.
                if (diasPesquisa == 0 || diasPesquisa > 730)
                    diasPesquisa = 90;

                // The date bound is today minus the days. A negative parameter passes the check
                // above and moves the bound into the future; for example, -5 gives today plus 5.
                var dataFiltro = DateTime.Today.AddDays(-diasPesquisa);
                var idsItensDeEstoque = new List<int> { idItemDeEstoque.ToInt() };

                // First throws when no card exists for the location and item, which becomes a
                // failure response with that message.
                var fichaBO = repo.FichasDeEstoque.ListaFichas(idLocalDeArmazenagem.ToInt(), idsItensDeEstoque, dataFiltro).First();

                // Only the first card's values are returned. NumeroDoLote is null when that card
                // has no lot.
                var dto = new CustoMedioDeEstoqueDTO
                {
                    CustoMedio = fichaBO.UltimoCustoMedioDiferenteDeZero,
                    IdItemDeEstoque = fichaBO.IdItemDeEstoque,
                    IdLocalDeArmazenagem = fichaBO.IdLocalDeArmazenagem,
                    NumeroDoLote = fichaBO.Lote?.Numero
                };

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists every unit of measure. There is no body, and the session check is inside the try.
        /// </summary>
        public ApiResponseDTO ListaUnidadesDeMedida(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var itens = new UnidadeDeMedidaReader().ListaUnidades();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(itens)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a unit of measure, then clears the unit cache and the item cache.
        /// </summary>
        public ApiResponseDTO SalvaUnidadeDeMedida(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<UnidadeDeMedidaDTO>(json);

                // An edit reads the unit bypassing the cache.
                var bo = dto.Id == 0 ? new UnidadeDeMedidaBO() : repo.UnidadesDeMedida.ConsultaUnidadeSemUsarCache(dto.Id);

                if (bo == null)
                    throw new Exception("Unidade não encontrada!");

                // Keeps a repository the loaded unit may already carry, and assigns this one only
                // when it has none.
                bo.Repositorio = bo.Repositorio ?? repo;
                bo.Atualiza(dto);
                repo.UnidadesDeMedida.SalvaUnidade(bo);
                repo.SubmitChanges();

                var tipo = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DE MEDIDA", tipo, bo.Id);

                WorkingUnit.CommitTransaction();
                // The unit cache is cleared only after a successful commit, while the item cache
                // is cleared in the finally in every case.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).UnidadesDeMedida = null;

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a unit by the bare numeric id in the body. The unit cache is cleared only on
        /// success, the item cache always.
        /// </summary>
        public ApiResponseDTO ExcluiUnidadeDeMedida(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                repo.UnidadesDeMedida.ExcluiUnidade(id);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "UNIDADES DE MEDIDA", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).UnidadesDeMedida = null;

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one adjustment, whose id arrives as URL text and is converted with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaAjusteDeEstoque(string sessionId, string idAjuste)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var ajuste = new AjusteDeEstoqueReader().Consulta(idAjuste.ToInt());

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(ajuste)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// An adjustment is a stock movement saved together with its own accounting entry. Both are
        /// written in the same transaction, and the item cache is cleared afterwards.
        /// </summary>
        public ApiResponseDTO SalvaAjusteDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<AjusteDeEstoqueDTO>(json);

                // Id 0 creates a new movement. Any other Id must exist, otherwise the not-found
                // error is raised.
                var bo = dto.Id == 0 ? new MovimentoDeEstoqueBO() : repo.MovimentosDeEstoque.Consulta(dto.Id);
                if (bo == null)
                    throw new Exception("Ajuste não encontrado!");

                bo.Repositorio = bo.Repositorio ?? repo;
                bo.Atualiza(dto);
                repo.MovimentosDeEstoque.SalvaMovimento(bo);
                repo.SubmitChanges();
                // The balance check runs after the movement has been submitted.
                repo.SaldosDeEstoque.Valida(bo);

                // The entry follows the same rule: Id 0 creates one, and any other Id must exist.
                var lancamento = dto.LancamentoContabil.Id == 0 ? new LancamentoContabilBO() : repo.LancamentosContabeis.Consulta(dto.LancamentoContabil.Id);
                if (lancamento == null)
                    throw new Exception("Lançamento não encontrado!");

                lancamento.Repositorio = repo;
                lancamento.Atualiza(dto.LancamentoContabil);
                // Ties the entry to the movement through IdOrigem, assigned after the movement was
                // submitted and before Valida runs.
                lancamento.IdOrigem = bo.Id;
                lancamento.Valida();
                repo.LancamentosContabeis.Salva(lancamento);
                repo.SubmitChanges();

                var tipo = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "AJUSTE DE ESTOQUE", tipo, dto.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes an adjustment movement and its accounting entry, then checks the balances.
        /// </summary>
        public ApiResponseDTO ExcluiAjusteDeEstoque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                var ajuste = repo.MovimentosDeEstoque.Consulta(id);

                if (ajuste == null)
                    throw new Exception("Movimento de estoque não encontrado!");

                ajuste.Repositorio = repo;

                // Only movements whose Origem is exactly Ajuste can be deleted here; movements of
                // any other origin are refused.
                if (ajuste.Origem != "Ajuste")
                    throw new Exception("O movimento informado não é um ajuste!");

                repo.MovimentosDeEstoque.ExcluiMovimento(id);

                // The adjustment's entry is looked up under the origin MovimentoDeEstoque, not
                // Ajuste.
                var lancamento = repo.LancamentosContabeis.Consulta("MovimentoDeEstoque", id);

                if (lancamento != null)
                {
                    lancamento.Repositorio = repo;
                    lancamento.ValidaAnoAgricola();
                    repo.LancamentosContabeis.Exclui("MovimentoDeEstoque", id);
                    repo.SubmitChanges();
                }

                // Submits the movement deletion even when there was no entry, before the balance
                // check on the removed movement.
                repo.SubmitChanges();
                repo.SaldosDeEstoque.Valida(ajuste);

                new TransacaoRealizadaService().Salva(sessionId, "AJUSTE DE ESTOQUE", "EXCLUSÃO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a scale: Id 0 is new, any other Id must exist.
        /// </summary>
        public ApiResponseDTO SalvaBalanca(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<BalancaDTO>(json);

                var bo = dto.Id == 0 ? new BalancaBO() : repo.Balancas.ConsultaBalanca(dto.Id);

                if (bo == null)
                    throw new Exception("Balança não encontrada!");

                bo.Repositorio = repo;
                bo.Atualiza(dto);

                repo.Balancas.SalvaBalanca(bo);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "BALANÇAS", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks the scale as blocked by the current session's user at the server's local time. An
        /// existing block is simply overwritten.
        /// </summary>
        public ApiResponseDTO BloqueiaBalanca(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                var bo = repo.Balancas.ConsultaBalanca(id);

                if (bo == null)
                    throw new Exception("Balança não encontrada!");

                bo.Repositorio = repo;

                var usuario = SessionController.GetSession(sessionId).Usuario;

                bo.DataEHoraDoBloqueio = DateTime.Now;
                bo.IdUsuarioBloqueador = usuario.Id;

                repo.Balancas.SalvaBalanca(bo);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "BALANÇAS", "BLOQUEIO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Clears the block without checking who set it. EncerraPesagemOffline is the variant that
        /// requires the same user.
        /// </summary>
        public ApiResponseDTO DesbloqueiaBalanca(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                var bo = repo.Balancas.ConsultaBalanca(id);

                if (bo == null)
                    throw new Exception("Balança não encontrada!");

                bo.Repositorio = repo;
                bo.DataEHoraDoBloqueio = null;
                bo.IdUsuarioBloqueador = null;

                repo.Balancas.SalvaBalanca(bo);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "BALANÇAS", "DESBLOQUEIO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Ends offline use of a scale. Only the user who blocked it can clear the block.
        /// </summary>
        public ApiResponseDTO EncerraPesagemOffline(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                
                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                var bo = repo.Balancas.ConsultaBalanca(id);

                if (bo == null)
                    throw new Exception("Balança não encontrada!");

                bo.Repositorio = repo;

                // A scale with no blocking user is not in offline use, so there is nothing to end.
                if (bo.IdUsuarioBloqueador == null)
                    throw new Exception("A balança não está sendo utilizada offline!");

                var usuario = SessionController.GetSession(sessionId).Usuario;

                // For example, a scale blocked by user 5 and closed by user 8 is refused. The
                // message names the blocking user when that user is loaded, and is left without a
                // name otherwise.
                if (usuario.Id != bo.IdUsuarioBloqueador)
                    throw new Exception("A balança deve ser desbloqueada pelo mesmo usuário que realizou o bloqueio: " + bo.UsuarioBloqueador?.Nome);

                bo.DataEHoraDoBloqueio = null;
                bo.IdUsuarioBloqueador = null;

                repo.Balancas.SalvaBalanca(bo);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS", "ENCERRAMENTO", id);
                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Hands out a scale's weighings for offline use and, in the same transaction, blocks the
        /// scale for the caller. A second caller then gets the blocked error until the block is
        /// cleared.
        /// </summary>
        public ApiResponseDTO ListaPesagensParaUsoOffline(string sessionId, string idBalanca, string dataInicial, string dataFinal)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var balanca = repo.Balancas.ConsultaBalanca(idBalanca.ToInt());

                if (balanca == null)
                    throw new Exception("Balança não encontrada!");

                balanca.Repositorio = repo;

                // Already blocked scales are refused. The message includes the blocker's name when
                // available.
                if (balanca.IdUsuarioBloqueador != null)
                    throw new Exception("Balança bloqueada por " + balanca.UsuarioBloqueador?.Nome + "!");

                var pesagensReader = new PesagemReader();

                // Both dates arrive as text. .Value throws if ToDateTime yields null, ending in a
                // failure response before any block is set.
                var pesagens = pesagensReader.ListaPesagens(idBalanca.ToInt(), dataInicial.ToDateTime().Value, dataFinal.ToDateTime().Value);

                var usuario = SessionController.GetSession(sessionId).Usuario;

                // The block is set after the weighings are read, so a failed read leaves the scale
                // unblocked.
                balanca.IdUsuarioBloqueador = usuario.Id;
                balanca.DataEHoraDoBloqueio = DateTime.Now;

                repo.Balancas.SalvaBalanca(balanca);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "BALANÇAS", "BLOQUEIO", balanca.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(pesagens)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the lots of one item, whose id arrives as URL text.
        /// </summary>
        public ApiResponseDTO ListaLotesDoItem(string sessionId, string idItemDeEstoque)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var dtos = new LoteDeEstoqueReader().ListaLotesDoItem(idItemDeEstoque.ToInt());

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dtos)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one lot by its id.
        /// </summary>
        public ApiResponseDTO ConsultaLote(string sessionId, string idLote)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var dto = new LoteDeEstoqueReader().ConsultaLote(idLote.ToInt());

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the lot with the given number for one item.
        /// </summary>
        public ApiResponseDTO ConsultaLoteNumero(string sessionId, string idItemDeEstoque, string numero)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var dto = new LoteDeEstoqueReader().ConsultaLote(idItemDeEstoque.ToInt(), numero);

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(dto)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a lot. The audit entry also records the lot's description.
        /// </summary>
        public ApiResponseDTO SalvaLote(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var dto = JsonConvert.DeserializeObject<LoteDeEstoqueDTO>(json);

                // Id 0 creates a new lot. Any other Id must exist, otherwise the not-found error
                // is raised.
                var bo = dto.Id == 0 ? new LoteDeEstoqueBO() : repo.LotesDeEstoque.ConsultaLote(dto.Id);
                if (bo == null)
                    throw new Exception("Lote não encontrado!");

                bo.Repositorio = repo;
                bo.Atualiza(dto);
                repo.LotesDeEstoque.SalvaLote(bo);
                repo.SubmitChanges();

                var tipo = dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "LOTES DE ESTOQUE", tipo, bo.Id, bo.Descricao);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }

        public ApiResponseDTO ExcluiLote(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var streamReader = new StreamReader(inputStream);
                var json = streamReader.ReadToEnd();
                var id = JsonConvert.DeserializeObject<int>(json);

                // The lot is loaded before deletion, so its description and identifier are still
                // at hand for the audit entry and the response.
                var bo = repo.LotesDeEstoque.ConsultaLote(id);
                if (bo == null)
                    throw new Exception("Lote não encontrado!");

                bo.Repositorio = repo;
                repo.LotesDeEstoque.ExcluiLote(id);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "LOTES DE ESTOQUE", "EXCLUSÃO", id, bo.Descricao);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(bo.Identificador)
                };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO
                {
                    IsSucesso = false,
                    Mensagem = e.Message
                };
            }
            finally
            {
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ItensDeEstoque = null;
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
