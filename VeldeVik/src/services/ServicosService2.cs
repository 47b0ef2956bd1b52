using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Obrigacoes;
using Domain.Servicos;
using Domain.Vendas;
using Infra;
using Infra.Type;
using Infra.TypeExtension;
using BusinessObjects.manager;
using BusinessObjects.service;

namespace VeldeVik.services
{
    /// <summary>
    /// Declares no fields. Each method creates its own readers, repositories, managers and logging
    /// service, so no object is carried from one call to the next, and the methods can be changed
    /// one at a time without shared setup.
    /// </summary>
    public class ServicosService2 : IServicosService2
    {
        #region NOTAS DE DÉBITO

        /// <summary>
        /// Read path used by every listing method in this class: validate, Init, delegate,
        /// FinalizeWork. No transaction is started, and the reader's list is returned as the reader
        /// built it.
        /// </summary>
        public List<ResumoDeNotasDeDebitosDTO> ListaResumoDeNotasDeDebitos(string sessionId)
        {
            // ValidateSession runs before the try. A rejected session therefore throws before
            // WorkingUnit.Init, and the finally with FinalizeWork is never entered for a unit that
            // was never opened.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaResumos();
            }
            finally
            {
                // FinalizeWork runs whether the reader returns or throws, so the unit opened by
                // Init is always closed on the read paths.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Narrows the notes to one company and one calendar month. ano and mes reach the reader
        /// without any range check in this method.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotasDeDebitoDaEmpresaNoMes(string sessionId, int idEmpresa, int ano, int mes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                // Returns proxies rather than full DTOs. The single-note query below is the call
                // that gives the complete NotaDeDebitoDTO.
                return reader.ListaNotas(idEmpresa, ano, mes);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Filters only by company. Which notes count as still to be invoiced is decided entirely
        /// inside NotasDeDebitoReader.ListaNotasAFaturar.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotasDeDebitoAFaturar(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaNotasAFaturar(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Accepts a list of invoice ids and returns the full DTOs of the notes linked to them. The
        /// list is passed to the reader without any check here.
        /// </summary>
        public List<NotaDeDebitoDTO> ListaNotasDeDebitoVinculadasAFaturas(string sessionId, List<int> idsFaturas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaNotasVinculadasAFaturas(idsFaturas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Filters by both company and client. It returns proxies, as the per-month listing above
        /// does.
        /// </summary>
        public List<NotaDeDebitoProxy> ListaNotasDeDebitoNaoFaturadas(string sessionId, int idEmpresa, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaNotasNaoFaturadas(idEmpresa, idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Adds no null check of its own. What comes back for an unknown idNota is whatever
        /// ConsultaNota returns.
        /// </summary>
        public NotaDeDebitoDTO ConsultaNotaDeDebito(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ConsultaNota(idNota);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks an item up by its own id alone. The parent note's id is not needed and is not
        /// checked.
        /// </summary>
        public NotaDeDebitoDTO.Item ConsultaItemDeNotaDeDebito(string sessionId, int idItem)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ConsultaItem(idItem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a note from the DTO, then reconciles the situation of the billable
        /// records tied to it. Records referenced by the note's items become "Faturado", and
        /// records linked before but no longer referenced return to "Faturamento autorizado". The
        /// log call sits inside the try, so an exception there also rolls the save back.
        /// </summary>
        public IdentificadorDTO SalvaNotaDeDebito(string sessionId, NotaDeDebitoDTO notaDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction starts only after Init. From here every exit from the try either
                // reaches CommitTransaction or falls into the catch that rolls back.
                WorkingUnit.StartTransaction();

                // One Repositorio is shared by the note and by every billable record touched
                // below, so all of their changes are sent by the same SubmitChanges call.
                var repo = new Repositorio();

                // Id 0 means a new note. Any other id must exist, otherwise the save aborts before
                // anything is written.
                var nota = notaDTO.Id == 0 ? new NotaDeDebitoBO() : repo.NotasDeDebito.ConsultaNota(notaDTO.Id);
                if (nota == null)
                    throw new Exception("Nota não encontrada!");

                // The note is bound to repo before Atualiza copies the DTO onto it. Every save in
                // this class binds objects to the repository before changing them.
                nota.Repositorio = repo;
                nota.Atualiza(notaDTO);

                // SalvaNota only queues the note on repo. Nothing reaches the database until the
                // SubmitChanges after the reconciliation loops.
                repo.NotasDeDebito.SalvaNota(nota);

                // Every record currently linked to the note starts out as a candidate for
                // unlinking. Records still referenced by the note's items are taken out of this
                // set below, and whatever is left goes back to "Faturamento autorizado".
                var faturaveisASeremDesvinculados = repo.Faturaveis.ListaFaturaveisRelacionadosANotaDeDebito(nota.Id)
                    .ToDictionary(f => f.Id);

                // se nota de debito tem itens, seta os faturaveis carregados como faturado
                if (nota.ItensRelacionadosAFaturaveis.Any())
                {
                    // Each item tied to a billable record stores that record's id in IdOrigem.
                    // Collecting them gives the set of records the note covers after this update.
                    var idsFaturaveis = nota.ItensRelacionadosAFaturaveis
                        .Select(i => i.IdOrigem)
                        .ToList();

                    // Lista loads all those records in one query. The loop below walks only what
                    // was found, so an IdOrigem with no matching record has no effect.
                    var faturaveis = repo.Faturaveis.Lista(idsFaturaveis);

                    // Example: the note was linked to records 5 and 8, and its items now point to
                    // 8 and 9. Record 8 leaves the release set and, already Faturado, is skipped.
                    // Record 9 becomes Faturado. Record 5 stays in the set and returns to
                    // Faturamento autorizado in the loop after this one.
                    foreach (var faturavel in faturaveis)
                    {
                        // Dictionary.Remove already ignores a missing key; the ContainsKey check
                        // only keeps the intent explicit.
                        if (faturaveisASeremDesvinculados.ContainsKey(faturavel.Id))
                            faturaveisASeremDesvinculados.Remove(faturavel.Id);

                        // Records already billed are neither rewritten nor logged again, which
                        // avoids needless timestamp changes.
                        if (faturavel.Situacao == "Faturado")
                            continue;

                        // Only records whose situation actually changes are bound to repo and
                        // queued with Salva.
                        faturavel.Repositorio = repo;
                        faturavel.Situacao = "Faturado";
                        repo.Faturaveis.Salva(faturavel);
                    }
                }

                // This loop also runs when the note has no items tied to billable records. In that
                // case the dictionary is still complete and every previously linked record is
                // released.
                foreach (var faturavelADesvincular in faturaveisASeremDesvinculados.Values)
                {
                    faturavelADesvincular.Repositorio = repo;
                    faturavelADesvincular.Situacao = "Faturamento autorizado";
                    repo.Faturaveis.Salva(faturavelADesvincular);
                }

                // A single submit persists the note and every situation change together, so a
                // failure rolls back both.
                repo.SubmitChanges();

                // The operation type is decided from the id that came in, because after the save
                // notaDTO.Id may no longer be 0. The log records the saved note's id.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", notaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", nota.Id);

                // The commit comes after both the submit and the log entry, so the note, the
                // situation changes and the log are confirmed together.
                WorkingUnit.CommitTransaction();

                // Identificador is read after SubmitChanges and the log, from the same note object
                // that was saved.
                return nota.Identificador;
            }
            catch (Exception)
            {
                // Catches every exception raised after Init, including "Nota não encontrada!". The
                // bare throw rethrows the original exception with its stack trace after rolling
                // back.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                // Runs after either the commit or the rollback and closes the unit opened by Init.
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Saves a single item through its parent note. The note is loaded by itemDTO.IdNota, the
        /// item is applied by the note's own Atualiza overload, and the whole note is saved. Unlike
        /// SalvaNotaDeDebito, no billable record situation is reconciled here.
        /// </summary>
        public IdentificadorDTO SalvaItemDeNotaDeDebito(string sessionId, NotaDeDebitoDTO.Item itemDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // A missing parent note aborts before anything is queued. The item never exists
                // apart from a loaded note.
                var nota = repo.NotasDeDebito.ConsultaNota(itemDTO.IdNota);
                if (nota == null)
                    throw new Exception("Nota não encontrada!");

                nota.Repositorio = repo;
                // This Atualiza overload returns the item it created or changed. The item is kept
                // so that its Identificador can be returned after the submit.
                var item = nota.Atualiza(itemDTO);

                repo.NotasDeDebito.SalvaNota(nota);
                repo.SubmitChanges();

                // Always logged as an ALTERAÇÃO of the parent note, with the note id, whether the
                // item was new or existing.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", "ALTERAÇÃO", itemDTO.IdNota);

                WorkingUnit.CommitTransaction();

                // Read after SubmitChanges, from the item object returned by Atualiza.
                return item.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a note together with its accounting entry, if one exists, and returns its
        /// billable records to "Faturamento autorizado". There are two SubmitChanges calls, and
        /// both happen before CommitTransaction, so the rollback in the catch covers the entry
        /// deletion as well.
        /// </summary>
        public void ExcluiNotaDeDebito(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // An existing accounting entry must belong to an open agricultural year.
                // ValidaAnoAgricola throws otherwise, and the whole deletion is rolled back.
                var lancamento = repo.LancamentosContabeis.Consulta("NotaDeDebito", idNota);

                // A note without an accounting entry skips the agricultural-year validation and
                // goes straight to deletion.
                if (lancamento != null)
                {
                    lancamento.Repositorio = repo;
                    lancamento.ValidaAnoAgricola();
                    repo.LancamentosContabeis.Exclui("NotaDeDebito", idNota);
                    // This first submit carries only the deletion of the accounting entry.
                    repo.SubmitChanges();
                }

                // The note is marked for deletion before its linked records are listed, but the
                // listing still sees them, because nothing has been submitted until the
                // SubmitChanges below.
                repo.NotasDeDebito.ExcluiNota(idNota);

                // Uses idNota directly, because the note itself is never loaded in this method.
                var faturaveisASeremDesvinculados = repo.Faturaveis.ListaFaturaveisRelacionadosANotaDeDebito(idNota)
                    .ToList();

                // Every linked record is released without checking its current situation.
                foreach (var faturavelADesvincular in faturaveisASeremDesvinculados)
                {
                    faturavelADesvincular.Repositorio = repo;
                    faturavelADesvincular.Situacao = "Faturamento autorizado";
                    repo.Faturaveis.Salva(faturavelADesvincular);
                }

                // The second submit sends the note deletion and all the released records together.
                repo.SubmitChanges();

                // Logs one EXCLUSÃO entry for the note. The released records are not logged
                // separately.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", "EXCLUSÃO", idNota);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Each pair holds a note id in Value1 and an item id in Value2. Example: the pairs (10,1),
        /// (10,2) and (12,7) form two groups, so note 10 loses items 1 and 2 and note 12 loses item
        /// 7. After each note, its billable records are reconciled in the same way as in
        /// SalvaNotaDeDebito.
        /// </summary>
        public void ExcluiItensDeNotasDeDebito(string sessionId, List<IntegersPair> identificadores)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // Item pairs are grouped by note (Value1), so each note is loaded and saved once
                // even when several of its items are deleted.
                var idsNotas = identificadores.ToLookup(i => i.Value1);

                foreach (var grupo in idsNotas)
                {
                    var idNota = grupo.Key;
                    // The item ids of this group only, passed together so that the note removes
                    // them in one call.
                    var idsItens = grupo.Select(i => i.Value2).ToList();

                    var nota = repo.NotasDeDebito.ConsultaNota(idNota);
                    // One missing note aborts the whole batch, including deletions already applied
                    // to earlier notes in the loop.
                    if (nota == null)
                        throw new Exception(string.Format("Nota de débito {0} não encontrada!", idNota));

                    nota.Repositorio = repo;
                    // Runs before the reconciliation below, which reads
                    // ItensRelacionadosAFaturaveis from this same note object.
                    nota.ExcluiItens(idsItens);
                    repo.NotasDeDebito.SalvaNota(nota);

                    // Same relinking rule as in SalvaNotaDeDebito, applied to each note after its
                    // items are removed. Records that lost their last item return to "Faturamento
                    // autorizado".
                    var faturaveisASeremDesvinculados = repo.Faturaveis
                        .ListaFaturaveisRelacionadosANotaDeDebito(nota.Id)
                        .ToDictionary(f => f.Id);

                    // se nota de debito tem ittens, seta os faturaveis carregados como faturado
                    if (nota.ItensRelacionadosAFaturaveis.Any())
                    {
                        // IdOrigem of the items still present, i.e. the records this note goes on
                        // covering.
                        var idsFaturaveis = nota.ItensRelacionadosAFaturaveis
                            .Select(i => i.IdOrigem)
                            .ToList();

                        var faturaveis = repo.Faturaveis.Lista(idsFaturaveis);

                        foreach (var faturavel in faturaveis)
                        {
                            if (faturaveisASeremDesvinculados.ContainsKey(faturavel.Id))
                                faturaveisASeremDesvinculados.Remove(faturavel.Id);

                            // Records already Faturado are neither rewritten nor logged again, the
                            // same rule as in SalvaNotaDeDebito.
                            if (faturavel.Situacao == "Faturado")
                                continue;

                            faturavel.Repositorio = repo;
                            faturavel.Situacao = "Faturado";
                            repo.Faturaveis.Salva(faturavel);
                        }
                    }

                    // What is left in the dictionary are records that were linked to this note but
                    // are no longer referenced by any of its remaining items.
                    foreach (var faturavelADesvincular in faturaveisASeremDesvinculados.Values)
                    {
                        faturavelADesvincular.Repositorio = repo;
                        faturavelADesvincular.Situacao = "Faturamento autorizado";
                        repo.Faturaveis.Salva(faturavelADesvincular);
                    }
                }

                // A single submit after the loop sends every note and record. A failure on any
                // note therefore leaves nothing written.
                repo.SubmitChanges();

                // The keys of the lookup are already unique; Distinct does not change the logged
                // ids.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", "ALTERAÇÃO",
                    idsNotas.Select(g => g.Key).Distinct());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Notas de débitos - auxiliares dos campos de texto

        /// <summary>
        /// Helper for text fields: returns the stored note descriptions as plain strings, read
        /// without a transaction.
        /// </summary>
        public List<string> ListaDescricoesDeNotasDeDebitos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaDescricoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Contact names used on notes for one client, offered as suggestions for the text field.
        /// </summary>
        public List<string> ListaNomesDeContatosDeNotasDeDebitos(string sessionId, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new NotasDeDebitoReader();
                return reader.ListaContatosDoCliente(idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region FOLHAS DE SERVIÇOS

        /// <summary>
        /// Folha reads go through FolhaDeServicosManager rather than a reader, and return domain
        /// objects instead of DTOs.
        /// </summary>
        public List<ResumoDeFolhaDeServicosDTO> ListaResumoDeFolhaDeServicos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new FolhaDeServicosManager();
                return manager.ListaResumo();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// One company and one calendar month. ano and mes are not validated here.
        /// </summary>
        public List<FolhaDeServicos> ListaFolhaDeServicosDaEmpresaNoMes(string sessionId, int idEmpresa, int ano,
            int mes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new FolhaDeServicosManager();
                return manager.Lista(idEmpresa, ano, mes);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the manager's FolhaDeServicos for idFolha. This method adds no null check.
        /// </summary>
        public FolhaDeServicos ConsultaFolhaDeServicos(string sessionId, int idFolha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new FolhaDeServicosManager();
                return manager.Consulta(idFolha);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a folha through the manager and then regenerates its billable records, all in one
        /// transaction. The kind of generation depends on whether the folha has a client.
        /// </summary>
        public FolhaDeServicos SalvaFolhaDeServicos(string sessionId, FolhaDeServicos folha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Decided before the save, because the folha returned by the manager replaces the
                // parameter and may carry a newly assigned id.
                var mensagemLog = folha.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                var manager = new FolhaDeServicosManager();
                // From here on folha is the object returned by the manager, so the billable
                // generation and the log use the saved version and its id.
                folha = manager.SalvaFolhaDeServicos(folha);

                // Folhas with no client come from a service contract and generate one billable
                // record per contract item. The others generate a single billable record.
                if (folha.IdCliente == null)
                    new FaturavelRepository().GeraFaturaveis(folha); // folha com item de contrato
                else
                    new FaturavelRepository().GeraFaturavel(folha); // folha convencional

                // Logged with the saved folha's id, so an INCLUSÃO records the new id and not 0.
                new TransacaoRealizadaService().Salva(sessionId, "FOLHAS DE SERVIÇOS", mensagemLog, folha.Id); 

                WorkingUnit.CommitTransaction();

                // Returns the manager's saved folha, not the object the caller sent.
                return folha;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Takes the whole folha from the caller. The billable generation runs first on that
        /// object, and only afterwards is the stored folha loaded and deleted.
        /// </summary>
        public void ExcluiFolhaDeServicos(string sessionId, FolhaDeServicos folha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // This branch tests IdCliente, as saving and authorizing do.
                // Records are regenerated from the folha received from the client before it is
                // reloaded and deleted.
                if (folha.IdCliente == null)
                    new FaturavelRepository().GeraFaturaveis(folha);
                else
                    new FaturavelRepository().GeraFaturavel(folha);

                var manager = new FolhaDeServicosManager();
                // From here on the folha is replaced by the stored version, so the deletion and
                // the log use the persisted record and not the client's copy.
                folha = manager.Consulta(folha.Id);

                // Deletion goes through the manager, within the same transaction as the billable
                // generation above.
                manager.Exclui(folha);

                new TransacaoRealizadaService().Salva(sessionId, "FOLHAS DE SERVIÇOS", "EXCLUSÃO", folha.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region FOLHAS DE SERVIÇOS - Auxiliares dos campos de texto

        /// <summary>
        /// Names of professionals for the text-field helper, read through the DAO.
        /// </summary>
        public List<string> ListaProfissionais(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var dao = new FolhaDeServicosDAO();
                return dao.ListaProfissionais();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region FOLHAS DE SERVIÇOS - Ações

        /// <summary>
        /// Moves a folha from "Aguardando autorização" to "Faturamento autorizado" by updating the
        /// situation of its billable records through FaturavelRepository. Nothing is assigned on
        /// the folha object in this method.
        /// </summary>
        public void AutorizaFaturamentoDeFolhaDeServicos(string sessionId, int idFolha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new FolhaDeServicosManager();
                // The folha is loaded from storage, so the situation check below uses the
                // persisted state and not anything sent by the caller.
                var folha = manager.Consulta(idFolha);

                // Both this check and the situation check throw inside the try, so the rollback
                // runs even though nothing has been written yet.
                if (folha == null) throw new Exception("Folha de serviços não localizada!");
                // Authorization is only allowed from "Aguardando autorização"; repeating the call
                // fails instead of changing anything twice.
                if (folha.Situacao != "Aguardando autorização") throw new Exception("A situação atual da folha de serviços não permite esta operação!");

                // se for de contrato de serviços, não vinculamos um único faturável à folha, e sim um
                // de cada item que esteja com algum quantitativo na folha de serviço
                if (folha.IdCliente == null)
                    new FaturavelRepository().AtualizaSituacaoDeFaturaveis(folha, "Faturamento autorizado");
                else
                    new FaturavelRepository().AtualizaSituacaoDeFaturavel(folha, "Faturamento autorizado");

                // Logged after the billable update, with the id the caller passed.
                new TransacaoRealizadaService().Salva(sessionId, "FOLHAS DE SERVIÇOS", "AUTORIZAÇÃO DE FATURAMENTO", idFolha);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reverse of the authorization: the same lookup and the same branch on IdCliente, but it
        /// moves the billable records back to "Aguardando autorização".
        /// </summary>
        public void DesautorizaFaturamentoDeFolhaDeServicos(string sessionId, int idFolha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new FolhaDeServicosManager();
                var folha = manager.Consulta(idFolha);

                // Same not-found message as the authorization, thrown before any change.
                if (folha == null) throw new Exception("Folha de serviços não localizada!");
                // This is the exact reverse of authorization and is only allowed from "Faturamento
                // autorizado".
                if (folha.Situacao != "Faturamento autorizado") throw new Exception("A situação atual da folha de serviços não permite esta operação!");

                // se for de contrato de serviços, não vinculamos um único faturável à folha, e sim um
                // de cada item que esteja com algum quantitativo na folha de serviço
                if (folha.IdCliente == null)
                    new FaturavelRepository().AtualizaSituacaoDeFaturaveis(folha, "Aguardando autorização");
                else
                    new FaturavelRepository().AtualizaSituacaoDeFaturavel(folha, "Aguardando autorização");

                // Logged as DESAUTORIZAÇÃO DE FATURAMENTO with the requested id, before commit.
                new TransacaoRealizadaService().Salva(sessionId, "FOLHAS DE SERVIÇOS", "DESAUTORIZAÇÃO DE FATURAMENTO", idFolha);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region OBRIGAÇÕES

        /// <summary>
        /// Returns the DAO's domain entities. The next method returns the reader's DTO form of the
        /// same obligations.
        /// </summary>
        public List<Obrigacao> ListaObrigacoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var dao = new ObrigacaoDAO();
                return dao.Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// DTO variant of the obligation list, built by ObrigacoesReader.
        /// </summary>
        public ObrigacoesDTO ListaObrigacoesDTO(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ObrigacoesReader();
                return reader.ListaObrigacoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Distinct obligation types as strings, for the text-field helper.
        /// </summary>
        public List<string> ListaTiposDeObrigacoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var dao = new ObrigacaoDAO();
                return dao.ListaTipos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Single obligation, read through ObrigacaoManager, with no null check here.
        /// </summary>
        public Obrigacao ConsultaObrigacao(string sessionId, int idObrigacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new ObrigacaoManager();
                return manager.Consulta(idObrigacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same save-and-log shape as the folhas: the label comes from the incoming Id, and the
        /// manager's returned object replaces the parameter.
        /// </summary>
        public Obrigacao SalvaObrigacao(string sessionId, Obrigacao obrigacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var mensagemLog = obrigacao.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                var manager = new ObrigacaoManager();
                obrigacao = manager.SalvaObrigacoes(obrigacao);

                // Logged with the id of the saved obligation, so a new obligation logs its
                // assigned id.
                new TransacaoRealizadaService().Salva(sessionId, "OBRIGAÇÕES", mensagemLog, obrigacao.Id);

                WorkingUnit.CommitTransaction();

                return obrigacao;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            { 
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes an obligation by id without loading it first.
        /// </summary>
        public void ExcluiObrigacao(string sessionId, int idObrigacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                // Only queues the deletion. The inner try around SubmitChanges below is where
                // rejections surface.
                repo.Obrigacoes.Exclui(idObrigacao);

                // Any failure to submit the deletion, typically because of referencing rows, is
                // replaced by a generic message. The original exception is lost, and the outer
                // catch rolls back.
                try
                {
                    repo.SubmitChanges();
                }
                catch (Exception)
                {
                    throw new Exception("Exclusão não permitida!");
                }

                // Reached only when the submit succeeded. A refused deletion leaves no log entry.
                new TransacaoRealizadaService().Salva(sessionId, "OBRIGAÇÕES", "EXCLUSÃO", idObrigacao);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region OBRIGAÇÕES - ATRIBUIÇÃO DE RESPONSÁVEIS

        /// <summary>
        /// Returns the recurring obligation assignments, built by AtribuicoesDeObrigacoesReader.
        /// </summary>
        public AtribuicoesDeObrigacoesDTO ListaAtribuicoesDeObrigacoesRecorrentes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new AtribuicoesDeObrigacoesReader();
                return reader.ListaAtribuicoesDeObrigacoesRecorrentes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Sets the same responsible user on every listed assignment. A null idUsuario clears it on
        /// every one.
        /// </summary>
        public void SalvaAtribuicoes(string sessionId, List<int> idsAtribuicoes, int? idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var atribuicoes = repo.AtribuicoesDeObrigacoes.Lista(idsAtribuicoes);

                // All-or-nothing: if a single id is missing, no assignment is changed. A duplicate
                // id in the list also fails this check.
                if (atribuicoes.Count != idsAtribuicoes.Count)
                    throw new Exception("Uma ou mais atribuições não foram encontradas!");

                // The count check above has already passed, so every requested assignment is
                // present in this loop.
                foreach (var atribuicao in atribuicoes)
                {
                    atribuicao.Repositorio = repo;
                    atribuicao.IdUsuario = idUsuario;
                    repo.AtribuicoesDeObrigacoes.Salva(atribuicao);
                }

                // One submit for all assignments.
                repo.SubmitChanges();

                // A null user clears the responsible person on every selected assignment, and it
                // is logged as a removal.
                var mensagem = idUsuario == null ? "REMOÇÃO DE ATRIBUIÇÃO" : "ATRIBUIÇÃO";

                // All assignment ids are logged in one call, as an array.
                new TransacaoRealizadaService().Salva(sessionId, "ATRIBUIÇÕES DE OBRIGAÇÕES", 
                    mensagem, idsAtribuicoes.ToArray());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region OBRIGAÇÕES - AGENDA

        #region Leituras

        /// <summary>
        /// Scheduled obligations within a date range, optionally for one user. idUsuario is passed
        /// through as given, including null.
        /// </summary>
        public List<ObrigacaoAgendadaProxy> ListaObrigacoesAgendadas(string sessionId, DateTime dataInicial, DateTime dataFinal, int? idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new ObrigacoesAgendadasReader().ListaObrigacoesAgendadas(dataInicial, dataFinal, idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Summaries of the schedule, built by ObrigacoesAgendadasReader.
        /// </summary>
        public List<ResumoDeObrigacoesAgendadasDTO> ListaResumosDeObrigacoesAgendadas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ObrigacoesAgendadasReader();
                return reader.ListaResumos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion  
  
        #region Operações com a obrigação agendada

        /// <summary>
        /// Full DTO of one schedule entry, read without a transaction.
        /// </summary>
        public ObrigacaoAgendadaDTO ConsultaObrigacaoAgendada(string sessionId, int idObrigacaoAgendada)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ObrigacoesAgendadasReader();
                return reader.ConsultaObrigacaoAgendada(idObrigacaoAgendada);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a schedule entry straight from the DTO through the repository, with no domain
        /// object in between.
        /// </summary>
        public IdentificadorDTO SalvaObrigacaoAgendada(string sessionId, ObrigacaoAgendadaDTO obrigacaoAgendada)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var mensagem = obrigacaoAgendada.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                // The duplicate check only runs for new schedule entries and can be skipped when
                // the caller explicitly tolerates duplicates.
                if (obrigacaoAgendada.Id == 0 && !obrigacaoAgendada.IsTolerarDuplicidade)
                {
                    // The service is built on the same repo as the save. If VerificaDuplicidade
                    // throws, the save never runs and the catch rolls back.
                    AgendaDeObrigacoesService agendaService = new AgendaDeObrigacoesService(repo);
                    agendaService.VerificaDuplicidade(obrigacaoAgendada);
                }

                // The DTO itself is queued. Its id and timestamp are read from the same DTO object
                // after SubmitChanges.
                repo.ObrigacoesAgendadas.Salva(obrigacaoAgendada);

                repo.SubmitChanges();

                // The description is formatted after SubmitChanges so the log also gets the id
                // assigned on insert.
                var descricao = string.Format("{0:dd/MM/yyyy} - {1} - {2} - {3}",
                    obrigacaoAgendada.DataAgendada, obrigacaoAgendada.Nome, obrigacaoAgendada.NomeDoCliente,
                    obrigacaoAgendada.NomeDoUsuario);

                new TransacaoRealizadaService().Salva(sessionId, "AGENDA DE OBRIGAÇÕES", mensagem, obrigacaoAgendada.Id, descricao);
                WorkingUnit.CommitTransaction();

                // Returns the id and timestamp read from the DTO after the submit, so the caller
                // can keep editing without reloading.
                return new IdentificadorDTO(obrigacaoAgendada.Id, obrigacaoAgendada.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes several schedule entries through ObrigacaoAgendadaRepository directly. This
        /// method creates no Repositorio and calls no SubmitChanges of its own.
        /// </summary>
        public void ExcluiObrigacoesAgendadas(string sessionId, List<int> idsObrigacoesAgendadas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The records are read before deletion so that each excluded entry can be logged
                // with its date, name and client. Ids that are not found are simply not logged.
                var obrigacoes = new ObrigacoesAgendadasReader().ListaObrigacoesAgendadas(idsObrigacoesAgendadas);

                var repo = new ObrigacaoAgendadaRepository();
                repo.ExcluiObrigacoesAgendadas(idsObrigacoesAgendadas);

                // One log entry per deleted entry, under the OBRIGAÇÕES module. The description
                // carries date, name and client, without the user name that the save log includes.
                foreach (var obrigacao in obrigacoes)
                {
                    var descricao = string.Format("{0:dd/MM/yyyy} - {1} - {2}",
                        obrigacao.DataAgendada, obrigacao.Nome, obrigacao.NomeDoCliente);

                    new TransacaoRealizadaService().Salva(sessionId, "OBRIGAÇÕES", "EXCLUSÃO", obrigacao.Id, descricao);
                }

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Operações de múltiplas obrigações agendadas

        /// <summary>
        /// Creates schedule entries in bulk for a date range and a list of clients. The service
        /// builds them, the repository saves the list, and one submit writes them all. This method
        /// writes no TransacaoRealizada entry.
        /// </summary>
        public void CriaObrigacoesAgendadas(string sessionId, DateTime dataInicial, DateTime dataFinal, List<int> idsClientes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var service = new AgendaDeObrigacoesService(repo);
                // The service uses the same repo that later saves the list it returns.
                var lista = service.CriaObrigacoesAgendadas(dataInicial, dataFinal, idsClientes);

                repo.ObrigacoesAgendadas.Salva(lista);
                repo.SubmitChanges();

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #endregion

        #region OBRIGAÇÕES - NOTIFICAÇÕES

        /// <summary>
        /// Notifications between two dates, read straight from the repository.
        /// </summary>
        public List<NotificacaoDeObrigacaoDTO> ListaNotificacoesDeObrigacoes(string sessionId, DateTime dataInicial,DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new NotificacaoDeObrigacaoRepository().ListaNotificacoes(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Notification log records, read through LogNotificacaoDAO.
        /// </summary>
        public List<LogNotificacao> ListaLogsDeNotificacao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new LogNotificacaoDAO().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads the four system parameters for one audience into a single DTO. The tipo passed in
        /// is copied into the result.
        /// </summary>
        public ParametrosDeNotificacaoDeObrigacoesDTO ConsultaParametrosDeNotificacaoDeObrigacoes(string sessionId, string tipo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                ParametrosDeNotificacaoDeObrigacoesDTO parametros = new ParametrosDeNotificacaoDeObrigacoesDTO();
                // Reads go directly through ParametroDeSistemaRepository, without a Repositorio or
                // a transaction.
                ParametroDeSistemaRepository parametroDeSistemaRepository = new ParametroDeSistemaRepository();

                // Set before the branch, so the returned DTO carries the tipo exactly as the
                // caller sent it, even when the user parameters were read.
                parametros.Tipo = tipo;

                // Any type other than "ParametrosDeClientes" reads the user notification
                // parameters.
                if (tipo == "ParametrosDeClientes")
                {
                    parametros.NotificacaoHabilitada =
                        parametroDeSistemaRepository.ValorDeParametroAsBool("NOTIFICAR_CLIENTES_SOBRE_OBRIGACOES");

                    parametros.IdContaDeEmail =
                        parametroDeSistemaRepository.ValorDeParametroAsInt("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");

                    parametros.Assunto =
                        parametroDeSistemaRepository.ValorDeParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");

                    parametros.Texto =
                        parametroDeSistemaRepository.ValorDeParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES");
                }
                else
                {
                    parametros.NotificacaoHabilitada =
                        parametroDeSistemaRepository.ValorDeParametroAsBool("NOTIFICAR_USUARIOS_SOBRE_OBRIGACOES");

                    parametros.IdContaDeEmail =
                        parametroDeSistemaRepository.ValorDeParametroAsInt("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");

                    parametros.Assunto =
                        parametroDeSistemaRepository.ValorDeParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");

                    parametros.Texto =
                        parametroDeSistemaRepository.ValorDeParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS");
                }

                return parametros;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Mirrors the query: the same four keys per audience, and any Tipo other than
        /// "ParametrosDeClientes" writes the user keys. This method writes no TransacaoRealizada
        /// entry.
        /// </summary>
        public void SalvaParametrosDeNotificacaoDeObrigacoes(string sessionId, ParametrosDeNotificacaoDeObrigacoesDTO parametros)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // Compared as an exact string. Any other value, including a different casing,
                // selects the user branch.
                if (parametros.Tipo == "ParametrosDeClientes")
                {
                    repo.ParametrosDeSistema.AtualizaParametro("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES",
                        parametros.IdContaDeEmail);

                    repo.ParametrosDeSistema.AtualizaParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES",
                        parametros.Assunto);

                    repo.ParametrosDeSistema.AtualizaParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_CLIENTES",
                        parametros.Texto);

                    // The flag is stored as the text "SIM"/"NÃO", which is the value that
                    // ValorDeParametroAsBool reads back in the query above.
                    repo.ParametrosDeSistema.AtualizaParametro("NOTIFICAR_CLIENTES_SOBRE_OBRIGACOES",
                        parametros.NotificacaoHabilitada ? "SIM" : "NÃO");
                }
                else
                {
                    repo.ParametrosDeSistema.AtualizaParametro("CONTA_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS",
                        parametros.IdContaDeEmail);

                    repo.ParametrosDeSistema.AtualizaParametro("ASSUNTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS",
                        parametros.Assunto);

                    repo.ParametrosDeSistema.AtualizaParametro("TEXTO_EMAIL_NOTIFICACOES_OBRIGACOES_USUARIOS",
                        parametros.Texto);

                    // Stored as the text "SIM" or "NÃO", like the client flag, so the query above
                    // reads it back the same way.
                    repo.ParametrosDeSistema.AtualizaParametro("NOTIFICAR_USUARIOS_SOBRE_OBRIGACOES",
                        parametros.NotificacaoHabilitada ? "SIM" : "NÃO");
                }

                // All four parameter updates go out in one submit.
                repo.SubmitChanges();
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
 
        #region OBSERVAÇÕES DE FATURÁVEIS

        /// <summary>
        /// Returns the record's id, timestamp and observations only, so the caller holds the
        /// timestamp for the later save.
        /// </summary>
        public ObservacoesDeFaturavelDTO ConsultaObservacoesDeFaturavel(string sessionId, int idFaturavel)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var repo = new Repositorio();
                var faturavel = repo.Faturaveis.Consulta(idFaturavel);
                // An unknown id returns null instead of throwing.
                return faturavel == null ? null : new ObservacoesDeFaturavelDTO(faturavel.Id, faturavel.TimeStamp, faturavel.Observacoes);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Replaces a record's observations and returns the record's new timestamp.
        /// </summary>
        public byte[] SalvaObservacoesDeFaturavel(string sessionId, ObservacoesDeFaturavelDTO observacoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                var faturavel = repo.Faturaveis.Consulta(observacoes.Id);

                // Unlike the other actions, faturavel is not checked for null here; an unknown id
                // fails inside this call and the transaction is rolled back.
                faturavel.AlteraObservacoes(observacoes);
                // Queued after AlteraObservacoes has changed the loaded record.
                repo.Faturaveis.Salva(faturavel);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", observacoes.Id, "Edição das observações");
                WorkingUnit.CommitTransaction();

                // Read after SubmitChanges, so the caller receives the timestamp the record has
                // after this edit.
                return faturavel.TimeStamp;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Fila de Faturamento - Consultas

        /// <summary>
        /// Returns DTOs for the given ids. The enumerable is passed to the reader without any
        /// check.
        /// </summary>
        public List<FaturavelDTO> ListaFaturaveisIdentificados(string sessionId, IEnumerable<int> idsFaturaveis)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new FaturavelReader();
                var faturaveis = reader.ListaFaturaveis(idsFaturaveis);
                return faturaveis;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Fila de Faturamento - Ações sobre faturáveis

        /// <summary>
        /// Deletes the listed records in one submit and logs all the ids in a single entry.
        /// </summary>
        public void ExcluiFaturaveis(string sessionId, List<int> ids)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                // Only queues the deletion. SubmitChanges on the next line executes it.
                repo.Faturaveis.Exclui(ids);
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", ids.AsEnumerable());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Offsets a billable record against the client's advance-billing balance. If the record is
        /// larger than the balance it is split, the offset part becomes Compensado, and an
        /// accounting entry for the offset amount is created. The agricultural year and the account
        /// parameters are checked only after the record changes are queued, and any failure rolls
        /// all of it back.
        /// </summary>
        public void CompensaFaturavel(string sessionId, int idFaturavel)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // The record is read through the reader as a DTO and written back with
                // SalvaFaturavel, instead of being loaded as a BO like the other billing-queue
                // actions.
                var faturavel = new FaturavelReader().ConsultaFaturavel(idFaturavel);
                // Checked before anything is built. The remainder below copies its fields from
                // this DTO.
                if (faturavel == null) throw new Exception("Faturável não encontrado!");

                // Offsetting only consumes up to the advance-billing balance. Example: ValorTotal
                // 1000 with a balance of 600 creates a new record of 400 carrying the same origin
                // and data, and the current record is cut to 600 and offset.
                if (faturavel.ValorTotal > faturavel.SaldoFaturamentoAntecipado)
                {
                    // se o valor do faturável atual é maior que o saldo a compensar do faturamento antecipado, geramos um faturável
                    // para o que vai sobrar
                    var faturavelASerGerado = new FaturavelDTO()
                    {
                        DataDeVencimento = faturavel.DataDeVencimento,
                        Descricao = faturavel.Descricao,
                        IdCliente = faturavel.IdCliente,
                        IdEmpresa = faturavel.IdEmpresa,
                        IdItemDeNotaFiscal = faturavel.IdItemDeNotaFiscal,
                        IdOrigem = faturavel.IdOrigem,
                        Origem = faturavel.Origem,
                        Quantidade = faturavel.Quantidade,
                        Situacao = faturavel.Situacao,
                        UnidadeDeMedida = faturavel.UnidadeDeMedida,
                        ValorUnitario = faturavel.ValorUnitario,
                        IdSacado = faturavel.IdSacado,
                        IdServico = faturavel.IdServico,
                        IdUnidadeDeNegocio = faturavel.IdUnidadeDeNegocio,
                        IdContaDeReceita = faturavel.IdContaDeReceita,
                        IdContrato = faturavel.IdContrato,
                        NumeroDoContrato = faturavel.NumeroDoContrato,
                        NumeroDaNotaFiscal = faturavel.NumeroDaNotaFiscal,
                        SaldoFaturamentoAntecipado = faturavel.SaldoFaturamentoAntecipado,
                        ValorTotal = faturavel.ValorTotal - faturavel.SaldoFaturamentoAntecipado
                    };

                    // The remainder also copies Situacao and SaldoFaturamentoAntecipado from the
                    // original. It keeps the situation the record had before compensation, and
                    // only the original becomes Compensado.
                    repo.Faturaveis.SalvaFaturavel(faturavelASerGerado);
                    // Must run after the remainder record is built, because that record's
                    // ValorTotal is computed from the original amount.
                    faturavel.ValorTotal = faturavel.SaldoFaturamentoAntecipado;
                }

                // seta faturável como compensado
                faturavel.Situacao = "Compensado";
                // When ValorTotal is at most the balance, for example 300 against 600, nothing is
                // split and the full 300 is marked Compensado here.
                repo.Faturaveis.SalvaFaturavel(faturavel);

                // gera o débito do faturamento antecipado
                var idAnoAgricola = repo.ParametrosDeSistema.ValorDeParametroAsInt("ID_ANO_AGRICOLA_ATUAL");
                // Zero is treated as "parameter not set". The exception rolls back the remainder
                // record and the situation change saved above.
                if (idAnoAgricola == 0) throw new Exception("Necessário definir o ano atual na tela de parâmetros de sistema!");

                // The account is looked up by parameter name. A missing parameter surfaces as null
                // and is rejected on the next line.
                var conta = repo.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FATURAMENTO_ANTECIPADO_CLIENTES");
                if (conta == null) throw new Exception("Necessário definir a conta contábil de faturamento antecipado na tela de parâmetros de sistema!");
                
                // The accounting entry is built from the record after it is reduced, so it debits
                // only the offset amount, never the full original value.
                var lancto = new LancamentoContabilFactory().Cria(faturavel, idAnoAgricola, conta.Id);
                repo.LancamentosContabeis.Salva(lancto);
                // The only SubmitChanges in this method, sent after the entry is queued.
                repo.SubmitChanges();

                // Logged with the id of the original record, the one that became Compensado.
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "COMPENSAÇÃO COM FATURAMENTO ANTECIPADO", faturavel.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region FILA DE FATURAMENTO

        /// <summary>
        /// Applies one new situation to several records, each checked against its own timestamp,
        /// and returns the caller's identifier list with the timestamps refreshed. The payer and
        /// due-date changes below follow the same pattern: load everything into a dictionary, apply
        /// per identifier, save, submit, copy timestamps back.
        /// </summary>
        public List<IdentificadorDTO> AlteraSituacaoDeFaturaveis(string sessionId, AlteracaoDeSituacaoDTO alteracao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // Ids come from the caller's identifiers in order, duplicates included. The same
                // list is also used for the log.
                List<int> ids = alteracao.Identificadores.Select(i => i.Id).ToList();

                // The records are loaded in one query and indexed by id. If an identifier repeats,
                // it points to the same record.
                Dictionary<int, Domain.Vendas.FaturavelBO> faturaveis = repo.Faturaveis.Lista(ids).ToDictionary(f => f.Id);

                foreach (var identificador in alteracao.Identificadores)
                {
                    // One missing id aborts the batch before any record is saved.
                    if (!faturaveis.ContainsKey(identificador.Id)) throw new Exception("Faturável não encontrado!");

                    var faturavel = faturaveis[identificador.Id];

                    // Each identifier's timestamp goes along with the change so that the domain
                    // object can detect a concurrent edit.
                    faturavel.AlteraSituacao(alteracao.Situacao, identificador.TimeStamp);
                }

                // Saving the dictionary values means each loaded record is saved once, even if its
                // id appeared twice in the request.
                repo.Faturaveis.Salva(faturaveis.Values);
                repo.SubmitChanges();

                // After the submit, the new timestamps are copied back so the client can chain
                // further edits without reloading.
                foreach (var identificador in alteracao.Identificadores)
                {
                    var faturavel = faturaveis[identificador.Id];
                    // Every identifier is found here, because the loop above already threw for any
                    // id missing from the dictionary.
                    identificador.TimeStamp = faturavel.TimeStamp;
                }

                // The log description includes the new situation text, for example Situação
                // 'Faturado'.
                var mensagem = $"Situação '{alteracao.Situacao}'";

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO DE SITUAÇÃO", ids.ToArray(), mensagem);
                
                WorkingUnit.CommitTransaction();

                // The caller's own list is returned after being updated in place, not a new list.
                return alteracao.Identificadores;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same load, apply, save and refresh sequence as the situation change, applied to the
        /// payer (sacado).
        /// </summary>
        public List<IdentificadorDTO> AlteraSacadoDeFaturaveis(string sessionId, AlteracaoDeSacadoDTO alteracao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                List<int> ids = alteracao.Identificadores.Select(i => i.Id).ToList();

                Dictionary<int, Domain.Vendas.FaturavelBO> faturaveis = repo.Faturaveis.Lista(ids).ToDictionary(f => f.Id);

                foreach (var identificador in alteracao.Identificadores)
                {
                    if (!faturaveis.ContainsKey(identificador.Id)) throw new Exception("Faturável não encontrado!");

                    var faturavel = faturaveis[identificador.Id];

                    // All records receive the same IdSacado, and each is checked against its own
                    // identifier's timestamp.
                    faturavel.AlteraSacado(alteracao.IdSacado, identificador.TimeStamp);
                }

                repo.Faturaveis.Salva(faturaveis.Values);
                repo.SubmitChanges();

                foreach (var identificador in alteracao.Identificadores)
                {
                    var faturavel = faturaveis[identificador.Id];
                    // Copies the timestamps written by the submit back into the caller's
                    // identifiers.
                    identificador.TimeStamp = faturavel.TimeStamp;
                }

                // An unknown payer does not fail here; the log then just shows an empty name.
                var sacado = repo.ClientesFornecedores.Consulta(alteracao.IdSacado);
                var mensagem = "Novo sacado: " + (sacado == null ? string.Empty : sacado.Nome);

                // One entry for all ids, with the payer's name in the description.
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", ids.ToArray(), $"Situação '{mensagem}'");

                WorkingUnit.CommitTransaction();

                return alteracao.Identificadores;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same sequence again, this time for the due date.
        /// </summary>
        public List<IdentificadorDTO> AlteraDataDeVencimentoDeFaturaveis(string sessionId, AlteracaoDeVencimentoDeFaturavelDTO alteracao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                List<int> ids = alteracao.Identificadores.Select(i => i.Id).ToList();

                Dictionary<int, Domain.Vendas.FaturavelBO> faturaveis = repo.Faturaveis.Lista(ids).ToDictionary(f => f.Id);

                foreach (var identificador in alteracao.Identificadores)
                {
                    if (!faturaveis.ContainsKey(identificador.Id)) throw new Exception("Faturável não encontrado!");

                    var faturavel = faturaveis[identificador.Id];
                    // One due date for all records, each checked against its own timestamp.
                    faturavel.AlteraVencimento(alteracao.DataDeVencimento, identificador.TimeStamp);
                }
                
                repo.Faturaveis.Salva(faturaveis.Values);
                repo.SubmitChanges();

                foreach (var identificador in alteracao.Identificadores)
                {
                    var faturavel = faturaveis[identificador.Id];
                    identificador.TimeStamp = faturavel.TimeStamp;
                }

                // The date is written with the dd/MM/yyyy pattern.
                var mensagem = string.Format("Novo vencimento: {0:dd/MM/yyyy}", alteracao.DataDeVencimento);

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO DE SITUAÇÃO", ids.ToArray(), mensagem);

                WorkingUnit.CommitTransaction();

                // The identifiers now carry the timestamps set by this change.
                return alteracao.Identificadores;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Overwrites the material and service values of one record straight from the DTO, then
        /// rereads the record to return its new timestamp.
        /// </summary>
        public byte[] AlteraValoresDeFaturavel(string sessionId, ValoresDeFaturavelDTO valores)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                // Values are applied by the repository from the DTO, without loading a domain
                // object first or checking a timestamp in this method.
                repo.Faturaveis.AlteraValores(valores);
                repo.SubmitChanges();
                // Reread after the submit. This is the only load of the record in this method.
                var faturavel = repo.Faturaveis.Consulta(valores.IdFaturavel);

                // In "#,##0.00" the comma and period are the grouping and decimal placeholders, so
                // the separators come from the current culture. For example, 1234.5 is written
                // with two decimals and grouping, as 1,234.50 under the invariant culture.
                var mensagem = string.Format("Valor materiais alterado para R$ {0:#,##0.00}, valor serviços alterado para R$ {1:#,##0.00}",
                    valores.ValorMateriais, valores.ValorServicos);

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", valores.IdFaturavel, mensagem);

                WorkingUnit.CommitTransaction();

                // What is returned is the timestamp reread after the submit, i.e. the value
                // written by AlteraValores.
                return faturavel.TimeStamp;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the verification DTO for one record, read without a transaction.
        /// </summary>
        public VerificacaoDeFaturavelDTO VerificaFaturavel(string sessionId, int idFaturavel)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VerificacaoDeFaturavelReader().VerificaFaturavel(idFaturavel);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Clients that have billable records, returned as GenericoVO items.
        /// </summary>
        public List<GenericoVO> ListaClientesRelacionadosAFaturaveis(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                FaturavelRepository faturavelRepository = new FaturavelRepository();
                return faturavelRepository.ListaClientesRelacionadosAFaturaveis();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Segmentação, consolidação e ajuste de Faturáveis

        /// <summary>
        /// Splits one record into the records returned by Segmenta. They are saved, submitted and
        /// read back as DTOs under their ids.
        /// </summary>
        public List<FaturavelDTO> SegmentaFaturavel(string sessionId, SegmentosDeFaturavelDTO segmentos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var faturavel = repo.Faturaveis.Consulta(segmentos.IdFaturavel);
                if (faturavel == null) throw new Exception("Faturável não encontrado!");

                // Segmenta returns the records to persist, so the original is saved along with the
                // new ones through the same call.
                var faturaveis = faturavel.Segmenta(segmentos);

                repo.Faturaveis.Salva(faturaveis);
                repo.SubmitChanges();

                // Select is deferred. The ids are read only when ListaFaturaveis enumerates them
                // after SubmitChanges, so new records are looked up by their assigned ids.
                var ids = faturaveis.Select(f => f.Id);
                var faturaveisDTO = new FaturavelReader().ListaFaturaveis(ids);

                // Exactly two records are logged, so Segmenta must return at least two; fewer
                // makes the index throw and rolls everything back.
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "SEGMENTAÇÃO", faturaveis[0].Id);
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "SEGMENTAÇÃO", faturaveis[1].Id);

                WorkingUnit.CommitTransaction();

                // The DTOs were read before the log and the commit, inside the same transaction.
                return faturaveisDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Merges several records into one: a new row holds the summed values, and every selected
        /// original is deleted.
        /// </summary>
        public FaturavelDTO ConsolidaFaturaveis(string sessionId, List<IdentificadorDTO> identificadores)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var ids = identificadores.Select(i => i.Id).ToList();

                // All records are loaded in one query before any check.
                var faturaveis = repo.Faturaveis.Lista(ids);
                // Count is compared against ids.Count, so a duplicate id in the request makes the
                // lookup return fewer rows than requested and the whole consolidation fails with
                // "not found" even though every record exists.
                if (faturaveis == null || faturaveis.Count < ids.Count) throw new Exception("Faturáveis não encontrados!");

                foreach (var identificador in identificadores)
                {
                    // The count check above compares sizes only. This lookup by id is what
                    // confirms that each requested id was actually loaded.
                    var faturavel = faturaveis.FirstOrDefault(f => f.Id == identificador.Id);
                    if (faturavel == null) throw new Exception("Faturável não encontrado!");

                    // Concurrency check on every selected record before anything is changed;
                    // timestamps are compared as integers, so a single stale row aborts the
                    // consolidation and nothing is written.
                    if (identificador.TimeStamp.ConvertToInt() != faturavel.TimeStamp.ConvertToInt())
                        throw new Exception("Registro recém alterado por outro usuário. Atualize a tela e realize a operação novamente!");
                }

                // seta o primeiro como o faturável com os valores totais, os outros serão excluídos
                var faturavelComValoresTotais = faturaveis.First();
                // Resetting Id and TimeStamp makes the first record get saved as a brand new row.
                // Its original id is still in ids, so the Exclui call that follows removes the
                // original together with the others and only the new total row survives.
                faturavelComValoresTotais.Id = 0;
                // Cleared together with Id, so that the reused object is saved as a new row
                // without the old version stamp.
                faturavelComValoresTotais.TimeStamp = null;

                // Totals are summed from all loaded records, including the one being reused,
                // before its values change. Example: 100.00 + 250.00 + 50.00 gives a ValorTotal of
                // 400.00 on the new row.
                faturavelComValoresTotais.ValorMateriais = faturaveis.Sum(f => f.ValorMateriais);
                faturavelComValoresTotais.ValorServicos = faturaveis.Sum(f => f.ValorServicos);
                faturavelComValoresTotais.ValorTotal = faturaveis.Sum(f => f.ValorTotal);

                // Queued as an insert, because Id is 0, before the deletion of all requested ids,
                // its own original id included.
                repo.Faturaveis.Salva(faturavelComValoresTotais);
                repo.Faturaveis.Exclui(ids);

                repo.SubmitChanges();

                // Reads back by the new id assigned at SubmitChanges, not by any of the ids sent
                // by the caller, because those rows no longer exist.
                var faturavelDTO = new FaturavelReader().ConsultaFaturavel(faturavelComValoresTotais.Id);
                // Logged under the new id with the description Consolidação. The deleted ids get
                // no entries of their own.
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", faturavelComValoresTotais.Id, "Consolidação");

                WorkingUnit.CommitTransaction();

                return faturavelDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Applies a value adjustment with a justification to one record and returns its new
        /// timestamp.
        /// </summary>
        public byte[] AjustaValorDeFaturavel(string sessionId, AjusteDeValorDeFaturavelDTO ajuste)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                var faturavel = repo.Faturaveis.Consulta(ajuste.IdFaturavel);
                if (faturavel == null) throw new Exception("Faturável não encontrado!");

                // The adjustment rules belong to the record's AjustaValor. This method only loads,
                // saves and logs.
                faturavel.AjustaValor(ajuste);

                repo.Faturaveis.Salva(faturavel);
                repo.SubmitChanges();

                var descricao = new System.Text.StringBuilder();
                // The amount is written with the default format of the current culture, not the
                // "#,##0.00" used in the other logs.
                descricao.AppendLine(string.Format("Aplicou ajuste de R$ {0}", ajuste.ValorAjuste));
                // The justification goes on its own line, because AppendLine ends the amount line.
                descricao.Append("Justificativa: " + ajuste.Justificativa);

                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "ALTERAÇÃO", ajuste.IdFaturavel, descricao.ToString());

                WorkingUnit.CommitTransaction();

                // Read after SubmitChanges, so it is the timestamp written by this adjustment.
                return faturavel.TimeStamp;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Balanço de faturamento antecipado

        /// <summary>
        /// Returns the advance-billing balance for the given filter, straight from the repository.
        /// </summary>
        public BalancoDeFaturamentoAntecipadoDTO ConsultaBalancoDeFaturamentoAntecipado(string sessionId, BalancoDeFaturamentoAntecipadoDTO.Filtro filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new BalancoDeFaturamentoAntecipadoRepository().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #endregion

        #region RECIBO DE SERVIÇOS

        #region Leituras
        
        /// <summary>
        /// Receipt summaries, built by a dedicated summary reader.
        /// </summary>
        public List<ResumoDeRecibosDeServicosDTO> ListaResumoDeRecibosDeServicos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ResumoDeRecibosDeServicosReader();
                return reader.ListaResumos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Per-month receipt listing as proxies, built by a separate proxy reader.
        /// </summary>
        public List<ReciboDeServicosProxy> ListaRecibosDeServicosDaEmpresaNoMes(string sessionId, int idEmpresa, int ano, int mes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ReciboDeServicosProxyReader();
                return reader.ListaRecibos(idEmpresa, ano, mes);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Full receipt DTO, built by ReciboDeServicosReader.
        /// </summary>
        public ReciboDeServicosDTO ConsultaReciboDeServicos(string sessionId, int idRecibo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ReciboDeServicosReader();
                return reader.ConsultaRecibo(idRecibo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Operações com o recibo de serviços

        /// <summary>
        /// Creates or updates a receipt from the DTO in the same way as a debit note. Unlike
        /// SalvaNotaDeDebito, no billable record situation is reconciled.
        /// </summary>
        public IdentificadorDTO SalvaReciboDeServicos(string sessionId, ReciboDeServicosDTO reciboDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // Id 0 creates a new receipt. Any other id must already exist.
                var recibo = reciboDTO.Id == 0 ? new ReciboDeServicosBO() : repo.RecibosDeServicos.ConsultaRecibo(reciboDTO.Id);
                if (recibo == null)
                    throw new Exception("Recibo não encontrado!");
                recibo.Repositorio = repo;

                recibo.Atualiza(reciboDTO);

                repo.RecibosDeServicos.SalvaRecibo(recibo);
                repo.SubmitChanges();

                // The label is taken from the Id as it arrived in the DTO.
                var mensagem = reciboDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS DE SERVIÇOS", mensagem, recibo.Id);

                WorkingUnit.CommitTransaction();

                // The Identificador of the receipt object, read after SubmitChanges.
                return recibo.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a receipt together with its accounting entry, if there is one, and releases its
        /// billable records first.
        /// </summary>
        public void ExcluiReciboDeServicos(string sessionId, int idRecibo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // The same agricultural-year rule as for debit notes. The entry is deleted and
                // submitted before the receipt so the receipt's deletion sees no entry left.
                var lancamento = repo.LancamentosContabeis.Consulta("Recibo de Serviços", idRecibo);

                if (lancamento != null)
                {
                    lancamento.Repositorio = repo;
                    lancamento.ValidaAnoAgricola();
                    repo.LancamentosContabeis.Exclui("Recibo de Serviços", idRecibo);
                    // This first submit carries only the accounting entry deletion. A missing
                    // entry skips it.
                    repo.SubmitChanges();
                }

                // Linked records are released before the receipt row is deleted.
                new FaturavelRepository().DesvinculaFaturaveisDeReciboDeServicos(idRecibo);

                repo.RecibosDeServicos.ExcluiRecibo(idRecibo);
                // The second submit sends the receipt deletion. Both submits come before
                // CommitTransaction, so one rollback covers both.
                repo.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS DE SERVIÇOS", "EXCLUSÃO", idRecibo);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Receipts linked to the given invoice ids. The list is passed to the reader without any
        /// check.
        /// </summary>
        public List<ReciboDeServicosDTO> ListaRecibosDeServicosVinculadosAFaturas(string sessionId, List<int> idsFaturas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ReciboDeServicosReader();
                return reader.ListaRecibosVinculadosAFaturas(idsFaturas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds service receipts from the selected billable records. It groups them by client and
        /// due date, creates one receipt per group, may override the issue date from the service
        /// contracts, saves the receipts, links the records and saves them. Two submits happen: the
        /// first gives the receipts their ids, and the second stores the links.
        /// </summary>
        public void GeraRecibosAPartirDeFaturaveis(string sessionId, IEnumerable<int> idsFaturaveis)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();

                // Loaded in one query. The count check below compares the result with the number
                // of requested ids.
                var faturaveis = repo.Faturaveis.Lista(idsFaturaveis);
                // Duplicate ids in the request also fail this count check, because the list
                // returns each record once.
                if (faturaveis.Count != idsFaturaveis.Count())
                    throw new Exception(string.Format(
                        "A quantidade de faturáveis recuperada ({0}) não corresponde à quantidade de faturáveis selecionados ({1})!",
                        faturaveis.Count, idsFaturaveis.Count()));

                repo.Associa(faturaveis);

                // The accounting closing date, used below as the cut-off for issue dates taken
                // from contracts.
                var dataFechamentoContabil = repo.ParametrosDeSistema.ValorDeParametroAsDateTime("DATA_FECHAMENTO_CONTABIL");

                // When false, the contract lookup and every date override are skipped, and each
                // receipt keeps the date set by the factory.
                var dataEmissaoRecibosSegundoContrato =
                    repo.ParametrosDeSistema.ValorDeParametroAsBool(
                        "RECIBOS_DE_SERVICOS_COM_DATA_DO_CONTRATO");

                // Starts empty so that it exists even when the flag is off. The loop never reads
                // it in that case, because it continues first.
                Dictionary<int, ContratosDeServicosDTO.Item> dictContratos =  new Dictionary<int, ContratosDeServicosDTO.Item>();

                if (dataEmissaoRecibosSegundoContrato)
                {
                    // Only records whose Origem is "Item de contrato de serviços" and that carry a
                    // contract id count. The ids are deduplicated before the single contract
                    // lookup.
                    var idsContratos = faturaveis.Where(f => f.Origem == "Item de contrato de serviços" && f.IdContrato.HasValue)
                        .Select(f => f.IdContrato.Value).Distinct().ToList();

                    var lstContratos =
                        new ContratosDeServicosReader().ListaContratosIdentificados(idsContratos);

                    // Keyed by contract id, so each group below can find its contracts without
                    // another query.
                    dictContratos = lstContratos.Itens.ToDictionary(c => c.Id, c => c);
                }

                // One receipt per pair of client and due date; records with the same client but
                // different dates end up in separate receipts.
                var dictFaturaveisPorClienteEVencimento = faturaveis.ToLookup(f => new { f.IdCliente, f.DataDeVencimento });

                var factory = new ReciboDeServicosFactory();

                // Each pair keeps a receipt in Objeto1 and its records in Objeto2, so the records
                // can be linked after the receipts have ids.
                var pares = new List<Par>();

                foreach (var grupo in dictFaturaveisPorClienteEVencimento)
                {
                    // Materialized once. The same list is passed to the factory and stored in the
                    // pair for the later linking.
                    List<FaturavelBO> faturaveisDessaFolha = grupo.Select(f => f).ToList();

                    // The factory builds the receipt from the group's records. The receipt is
                    // bound to repo before it is saved.
                    var recibo = factory.CriaRecibo(faturaveisDessaFolha);
                    recibo.Repositorio = repo;

                    pares.Add(new Par(recibo, faturaveisDessaFolha));

                    // Example: a group tied to contracts A and B, where B was contracted later,
                    // gets B's date. If that date is earlier than DATA_FECHAMENTO_CONTABIL, the
                    // receipt is issued with today's date instead.
                    if (!dataEmissaoRecibosSegundoContrato)
                        continue;

                    // verifica se faturaveis relacionados a item de contrato tem data limite de emissão da nota definida
                    // no contrato - se houver, coloca na data de emissão
                    var idsContratos = faturaveisDessaFolha.Where(f => f.Origem == "Item de contrato de serviços" && f.IdContrato.HasValue)
                        .Select(f => f.IdContrato.Value).Distinct().ToList();

                    // se folha não foi oriunda de contrato, define data de recibo como a data do faturável
                    if (!idsContratos.Any())
                        continue;

                    // se for de 1 contrato apenas, define como a data do contrato
                    if (idsContratos.Count == 1 && dictContratos.ContainsKey(idsContratos.First()))
                        recibo.DataDeEmissao = dictContratos[idsContratos.First()].DataContratacao;
                    // se de mais de uma contrato, define a data de emissão como a maior data de contratação de contrato
                    else
                        recibo.DataDeEmissao =
                            dictContratos.Values.Where(c => idsContratos.Contains(c.Id)).Select(c => c.DataContratacao).Max();

                    // se data for de exercício anterior (menor que data de corte do fechamento contábil), sobrepõe para a data atual
                    recibo.DataDeEmissao = recibo.DataDeEmissao < dataFechamentoContabil ? DateTime.Today : recibo.DataDeEmissao;
                }

                // Casts back from the pair's object slot, in the same order in which the groups
                // were processed.
                var recibos = pares.Select(p => (ReciboDeServicosBO)p.Objeto1).ToList();
                // Receipts are saved and submitted before they are linked, so the records receive
                // the ids generated for the receipts.
                repo.RecibosDeServicos.SalvaRecibos(recibos);
                repo.SubmitChanges();

                // Runs after the first submit, so each receipt already has its id when its records
                // are linked to it.
                foreach (var par in pares)
                {
                    var recibo = (ReciboDeServicosBO)par.Objeto1;
                    var faturaveisDessaFolha = (List<FaturavelBO>) par.Objeto2;

                    // Links only the records of this receipt's own group.
                    recibo.VinculaFaturaveis(faturaveisDessaFolha);
                }

                // salva faturáveis que foram relacionados às OS's dessa folha
                repo.Faturaveis.Salva(faturaveis);
                // The second submit stores the links on the records.
                repo.SubmitChanges();

                // All new receipt ids are logged together as one INCLUSÃO.
                var idsReciboserviços = recibos.Select(r => r.Id).ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS DE SERVIÇOS", "INCLUSÃO", idsReciboserviços);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        
        #endregion

        #endregion

        #region Despesas inseridas manualmente pelo usuário

        #region Serviços faturados

        /// <summary>
        /// Billed services, optionally bounded by billing dates and by due dates. Each bound is
        /// nullable and passed through as given.
        /// </summary>
        public List<ServicoFaturadoDTO> ListaServicosFaturados(string sessionId, DateTime? dataInicialDeFaturamento,
            DateTime? dataFinalDeFaturamento, DateTime? dataInicialDeVencimento, DateTime? dataFinalDeVencimento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ServicosFaturadosReader();
                return reader.ListaServicosFaturados(dataInicialDeFaturamento, dataFinalDeFaturamento,
                    dataInicialDeVencimento, dataFinalDeVencimento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Requisitos para faturamento

        /// <summary>
        /// Billing requirements for one client, read straight from the repository.
        /// </summary>
        public RequisitosParaFaturamentoDTO ConsultaRequisitosParaFaturamento(string sessionId, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                return new RequisitosParaFaturamentoRepository().ConsultaRequisitos(idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a client's billing requirements through the repository and logs them with the
        /// client's name. This method has no SubmitChanges of its own.
        /// </summary>
        public void SalvaRequisitosParaFaturamento(string sessionId, RequisitosParaFaturamentoDTO requisitos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new RequisitosParaFaturamentoRepository().SalvaRequisitos(requisitos);
                new TransacaoRealizadaService().Salva(sessionId, "FILA DE FATURAMENTO", "DEFINIÇÃO DE REQUISITOS", requisitos.IdCliente, requisitos.NomeDoCliente);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region Despesas a reembolsar

        /// <summary>
        /// The hierarchy of expenses to reimburse, built by DespesasAReembolsarReader.
        /// </summary>
        public HierarquiaDeDespesasAReembolsarDTO ConsultaHierarquiaDeDespesasAReembolsar(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new DespesasAReembolsarReader();
                return reader.ConsultaHierarquia();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Expenses to reimburse for one company and client.
        /// </summary>
        public DespesasAReembolsarDTO ListaDespesasAReembolsar(string sessionId, int idEmpresa, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new DespesasAReembolsarReader();
                return reader.ListaDespesas(idEmpresa, idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Moves selected items from one or more origin notes to a destination note. Each item is
        /// cloned into the destination and removed from its origin, and all notes are saved in one
        /// submit. Example: origins 4 and 6, items 11, 12 and 30, destination 9. If 11 and 12
        /// belong to note 4 and 30 to note 6, note 9 gains three new items and four log entries are
        /// written. No billable record situation is touched.
        /// </summary>
        public void MoveDespesasEntreNotasDeDebito(string sessionId, IEnumerable<int> idsNotasOrigem, IEnumerable<int> idsItensDeNotasDeDebito, int idNotaDestino)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repo = new Repositorio();
                // The origin notes are loaded in one query and checked by count.
                var notasOrigem = repo.NotasDeDebito.ListaNotas(idsNotasOrigem);
                // Duplicate origin ids make this check fail.
                if (notasOrigem.Count != idsNotasOrigem.Count())
                    throw new Exception("Uma ou mais das notas de débito de origem não foram encontradas!");

                var notaDestino = repo.NotasDeDebito.ConsultaNota(idNotaDestino);
                if (notaDestino == null) throw new Exception("Nota destino não encontrada!");

                // The destination is bound to repo before the loop adds cloned items to it.
                notaDestino.Repositorio = repo;

                foreach (var notaOrigem in notasOrigem)
                {
                    notaOrigem.Repositorio = repo;
                    // Only items of the listed origin notes are moved; item ids belonging to other
                    // notes are ignored without error.
                    var itensASeremMovidos = notaOrigem.Itens.Where(i => idsItensDeNotasDeDebito.Contains(i.Id)).ToList();

                    // Iterates a separate list built with ToList, so removing items from
                    // notaOrigem.Itens inside the loop does not disturb the iteration.
                    foreach (var itemASerMovido in itensASeremMovidos)
                    {
                        // The clone gets id 0, so it is inserted as a new item on the destination
                        // note. The original is removed from the origin, so moving is in fact
                        // deleting plus inserting.
                        var itemClonado = itemASerMovido.Clona();
                        itemClonado.Id = 0;

                        // Removes the original from its note. It is deleted when the origin notes
                        // are saved.
                        notaOrigem.Itens.Remove(itemASerMovido);
                        // AdicionaItem places the clone on the destination note.
                        notaDestino.AdicionaItem(itemClonado);
                    }
                }

                // The destination is queued before the origins. Both go out in the single
                // SubmitChanges below.
                repo.NotasDeDebito.SalvaNota(notaDestino);
                repo.NotasDeDebito.SalvaNotas(notasOrigem);

                // One submit for the destination and every origin, so a failure leaves all the
                // notes as they were.
                repo.SubmitChanges();

                // Each origin logs one entry for itself and one for the destination, so the
                // destination gets one log entry per origin note.
                foreach (var idNotaOrigem in idsNotasOrigem)
                {
                    new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", "ALTERAÇÃO", idNotaOrigem, string.Format("Transferência de itens para a nota {0}", idNotaDestino));
                    new TransacaoRealizadaService().Salva(sessionId, "NOTAS DE DÉBITOS", "ALTERAÇÃO", idNotaDestino, string.Format("Transferência de itens da nota {0}", idNotaOrigem));
                }

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion
    }
    #endregion
}
