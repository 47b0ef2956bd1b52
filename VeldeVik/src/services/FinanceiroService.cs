/*
 * Exposes the financial module's operations to clients: banks, clients and suppliers, checking
 * accounts, financial events, transfers and movements between accounts, payables and their
 * classes, receivable classes, and the reading of CNAB 240 payment return files. Each method binds
 * the static WorkingUnit to the caller's session with Init and then hands the work to a manager,
 * reader, DAO or Repositorio created inside that scope, so none of them is given a connection or
 * transaction explicitly. Most writes follow one order: queue changes, SubmitChanges, post IRPF
 * entries where needed, record the audit through TransacaoRealizadaService, then
 * CommitTransaction. The per-database CacheProvider entries for clients and checking accounts are
 * cleared by the methods that change them, after the commit. Read methods open no transaction and
 * return what their reader or manager produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects.manager;
using BusinessObjects.service;
using Constants.VO;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.entity;
using Domain.Financeiro;
using Domain.IRPF;
using Domain.interfaces;
using Domain.Servicos;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Infra.TypeExtension;

namespace VeldeVik.services
{

    /// <summary>
    /// WCF service for the financial module. Each public method follows the same shape: validate
    /// the session before anything else, open the working unit, and release it in a finally block
    /// so an exception never leaves the unit open. Methods that write also start a transaction,
    /// roll it back in the catch and rethrow the original exception.
    /// </summary>
    public class FinanceiroService : IFinanceiroService
    {

        #region Banco

        /// <summary>
        /// Reads one bank by id through BancoManager inside the session's working unit. Nothing is
        /// written, so no transaction is started and the result is whatever BancoManager.Consulta
        /// returns for that id.
        /// </summary>
        public Banco ConsultaBanco(string sessionId, int id)
        {
            // ValidateSession sits outside the try, so an invalid session throws before Init runs
            // and FinalizeWork is never called for a unit that was not opened. The same placement
            // is used by every method of this class.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new BancoManager();
                // The return value is computed before the finally block runs, so FinalizeWork
                // always executes after the manager has produced its result.
                return manager.Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists all banks known to BancoManager. Read-only, with no transaction and no audit
        /// record.
        /// </summary>
        public IEnumerable<Banco> ListaBancos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new BancoManager();
                return manager.Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Includes a new bank when Id is 0 and updates an existing one otherwise, then writes one
        /// audit record under "BANCOS" with the saved id.
        /// </summary>
        public Banco SalvaBanco(string sessionId, Banco banco)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The operation is decided before saving, because saving gives a new bank a
                // non-zero id.
                var operacao = banco.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                var manager = new BancoManager();
                // The returned entity replaces the argument, so the audit line and the caller both
                // see the id assigned by the save.
                banco = manager.Salva(banco);
                // The audit is written before CommitTransaction, so a failure while recording it
                // reaches the catch below and rolls back the bank change as well.
                new TransacaoRealizadaService().Salva(sessionId, "BANCOS", operacao, banco.Id);
                WorkingUnit.CommitTransaction();
                return banco;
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
        /// Deletes the given bank and audits the deletion with the id carried by the argument. The
        /// method returns true only on success; every failure surfaces as an exception, never as
        /// false.
        /// </summary>
        public Boolean ExcluiBanco(string sessionId, Banco banco)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var manager = new BancoManager();
                manager.Exclui(banco);
                new TransacaoRealizadaService().Salva(sessionId, "BANCOS", "EXCLUSÃO", banco.Id);
                WorkingUnit.CommitTransaction();
                return true;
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

        #region Clientes e Fornecedores

        /// <summary>
        /// Deletes a client or supplier by id through the repository, audits it under "CLIENTES E
        /// FORNECEDORES" and then drops the cached client list for this database.
        /// </summary>
        public void ExcluiClienteFornecedor(string sessionId, int idClienteFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                repositorio.ClientesFornecedores.ExcluiClienteFornecedor(idClienteFornecedor);
                // SubmitChanges sends the deletion before the audit and commit. If the database
                // refuses it, the exception rolls back the transaction and the cache is left as it
                // was.
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CLIENTES E FORNECEDORES", "EXCLUSÃO", idClienteFornecedor);
                WorkingUnit.CommitTransaction();
                // The client cache is cleared only after commit, so other sessions reload the list
                // only once the deletion is durable.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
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
        /// Returns proxy records for clients that still have sales to invoice in the given
        /// agricultural year, as computed by ClienteFornecedorProxyReader. Read-only.
        /// </summary>
        public List<ClienteFornecedorProxy> ListaClientesComVendasAFaturar(string sessionId, int idAnoAgricola)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ClienteFornecedorProxyReader();
                return reader.ListaClientesComVendasAFaturar(idAnoAgricola);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Bulk update of client and supplier e-mails in one transaction: each requested record is
        /// loaded, its e-mail replaced, and all changed records are saved and audited together,
        /// after which the client cache is cleared.
        /// </summary>
        public void AtualizaEmailsDeClientesFornecedores(string sessionId, List<AtualizacaoDeEmailDTO> atualizacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                var clientesFornecedores = new List<ClienteFornecedorBO>();
                // A null list throws inside the try, so the transaction is rolled back before
                // anything is saved. An empty list saves nothing and still writes an audit record
                // with no ids.
                foreach (var atualizacao in atualizacoes)
                {
                    var cf = repositorio.ClientesFornecedores.Consulta(atualizacao.Id);
                    // Ids that no longer exist are skipped. The audit then lists only the records
                    // that were actually updated.
                    if (cf == null) continue;
                    // A record that already belongs to a repository keeps it; only records without
                    // one are attached to this repository, so SubmitChanges below tracks the
                    // change.
                    cf.Repositorio = cf.Repositorio ?? repositorio;
                    // The e-mail is cut to 255 characters before saving.
                    cf.Email = atualizacao.Email.Truncate(255);
                    clientesFornecedores.Add(cf);
                }

                // All changed records are handed to Salva in a single batch and sent with one
                // SubmitChanges, so either every e-mail in the list is stored or, on failure, none
                // is.
                repositorio.ClientesFornecedores.Salva(clientesFornecedores);
                repositorio.SubmitChanges();
                // The audit takes the ids of the records actually changed, so skipped ids are
                // absent from it, and it is tagged with the note "Atualizou email".
                new TransacaoRealizadaService().Salva(sessionId, "CLIENTES E FORNECEDORES", "ALTERAÇÃO", clientesFornecedores.Select(c => c.Id), "Atualizou email");
                WorkingUnit.CommitTransaction();

                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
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
        /// Lists all clients and suppliers as DTOs produced by ClienteFornecedorReader, with no
        /// transaction.
        /// </summary>
        public List<ClienteFornecedorDTO> ListaClientesFornecedores(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ClienteFornecedorReader();
                return reader.ListaClientesFornecedores();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the clients and suppliers that ClienteFornecedorReader selects as assignors of
        /// financings. Read-only.
        /// </summary>
        public List<ClienteFornecedorDTO> ListaCedentesDeFinanciamentos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ClienteFornecedorReader();
                return reader.ListaCedentesDeFinanciamentos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Replaces the set of clients linked to a service invoice model with exactly the ids
        /// given. Example: clients 1, 2 and 3 are linked and the input is 2 and 4; 2 stays
        /// untouched, 4 is linked, and 1 and 3 lose the link, so one batch saves clients 4, 1 and
        /// 3.
        /// </summary>
        public void AtualizaVinculosDeClientesComModeloDeNFDeServicos(string sessionId, int idModelo, IEnumerable<int> idsClientesVinculados)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                // Only clients whose IdModeloNFServicos equals this model are candidates for
                // unlinking; clients tied to other models are never touched here.
                var vinculados = repositorio.ClientesFornecedores.ListaClientesFornecedores()
                    .Where(c => c.IdModeloNFServicos == idModelo);
                // Starts as every client currently linked to the model. Ids that stay linked are
                // removed inside the loop, so whatever remains at the end was unlinked by the
                // caller.
                var clientesOrfaos = vinculados.ToDictionary(c => c.Id);

                var clientesFornecedores = new List<ClienteFornecedorBO>();
                // A null id list throws inside the try and rolls back. An empty list leaves every
                // current client in the orphan dictionary, so all links to the model are removed.
                foreach (var id in idsClientesVinculados)
                {
                    // A client already linked needs no change and is dropped from the orphans.
                    // Because of that, an id repeated in the input is looked up in the repository
                    // the second time and saved again.
                    if (clientesOrfaos.ContainsKey(id))
                    {
                        clientesOrfaos.Remove(id);
                        continue;
                    }
                    // Clients not yet linked are loaded one at a time from the repository, which
                    // costs one lookup per new id.
                    var cliente = repositorio.ClientesFornecedores.Consulta(id);
                    // Unknown ids are skipped silently instead of failing the whole update.
                    if (cliente == null) continue;
                    cliente.Repositorio = cliente.Repositorio ?? repositorio;
                    cliente.IdModeloNFServicos = idModelo;
                    clientesFornecedores.Add(cliente);
                }

                foreach (var cliente in clientesOrfaos.Values)
                {
                    // Clients left out of the new list lose the link, and they are saved in the
                    // same batch as the new links.
                    cliente.IdModeloNFServicos = null;
                    clientesFornecedores.Add(cliente);
                }

                // New links and removed links go through the same Salva call and the same
                // SubmitChanges, so the model never ends up half relinked.
                repositorio.ClientesFornecedores.Salva(clientesFornecedores);
                repositorio.SubmitChanges();
                // The audit is recorded against the model id under "MODELOS DE DOCUMENTOS", not
                // against each client whose link changed.
                new TransacaoRealizadaService().Salva(sessionId, "MODELOS DE DOCUMENTOS", "ALTERAÇÃO", idModelo);
                WorkingUnit.CommitTransaction();

                // The client cache is cleared only after commit. A rollback then leaves the cached
                // list in place, and it still matches the database.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ClientesFornecedores = null;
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

        #region ContasCorrentes

        /// <summary>
        /// Returns one checking account as a DTO from ContaCorrenteReader. Read-only.
        /// </summary>
        public ContaCorrenteDTO ConsultaContaCorrente(string sessionId, int idConta)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ConsultaConta(idConta);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a checking account by id. Deletion blocked by related history is reported as a
        /// user message, and after commit the cached account list of this database is reset.
        /// </summary>
        public Boolean ExcluiContaCorrente(string sessionId, int idConta)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // Exclui only queues the removal; the database is reached in the SubmitChanges
                // inside the inner try, which is why the constraint error is caught there and not
                // here.
                repositorio.ContasCorrentes.Exclui(idConta);
                try
                {
                    repositorio.SubmitChanges();
                }
                catch (Exception e)
                {
                    // A foreign-key violation is detected from the text of the exception message,
                    // which must contain "_FK". It is turned into a user message saying the
                    // account has history. Other errors are rethrown unchanged.
                    if (e.Message.ToUpper().Contains("_FK")) throw new Exception("A conta possui histórico. Exclusão não permitida!");
                    // Errors without "_FK" in the message pass through unchanged to the outer
                    // catch, which rolls back, just like the translated message.
                    throw;
                }
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS CORRENTES", "EXCLUSÃO", idConta);
                WorkingUnit.CommitTransaction();
                // The account cache is reset only after a successful commit, so later reads reload
                // the list without the deleted account.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasCorrentes = null;
                return true;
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
        /// Creates a checking account when the DTO id is 0 and updates the stored one otherwise,
        /// then audits, commits, clears the account cache and returns the identifier of the saved
        /// entity.
        /// </summary>
        public IdentificadorDTO SalvaContaCorrente(string sessionId, ContaCorrenteDTO contaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The account is loaded without the cache, so the entity attached to this
                // repository reflects the database and not a cached copy.
                var conta = contaDTO.Id == 0 ? new ContaCorrenteBO() : repositorio.ContasCorrentes.ConsultaContaSemUsarCache(contaDTO.Id);
                // Only an edit can reach this check, because a new account is always a fresh
                // object; a stale or deleted id throws and the transaction rolls back.
                if (conta == null) throw new Exception("Conta não encontrada!");
                conta.Repositorio = repositorio;
                // The DTO values are copied into the entity after it has been attached to this
                // repository, so Salva and SubmitChanges below persist them.
                conta.Atualiza(contaDTO);
                repositorio.ContasCorrentes.Salva(conta);
                repositorio.SubmitChanges();
                // The operation name is taken from the DTO id, which is still 0 for an inclusion
                // because only the entity receives the new id.
                var operacao = contaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS CORRENTES", operacao, conta.Id);
                WorkingUnit.CommitTransaction();

                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasCorrentes = null;

                // The identifier is read after commit so it carries the id and timestamp the
                // database assigned.
                return conta.Identificador;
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
        /// Lists every checking account known to ContaCorrenteReader.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasCorrentes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ListaContas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the checking accounts that ContaCorrenteReader allows for the current session.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasCorrentesPermitidas(string sessionId, Int32 idUsuario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                // The idUsuario parameter is not passed to the reader. The list depends on the
                // session opened by Init.
                return reader.ListaContasPermitidas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists active bank accounts, as filtered by
        /// ContaCorrenteReader.ListaContasBancariasAtivas.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasCorrentesBancariasAtivas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ListaContasBancariasAtivas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the accounts of one company that have a collection contract, as selected by the
        /// reader.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasCorrentesComContratoDeCobranca(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ListaContasComContratoDeCobranca(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the accounts of one company that ContaCorrenteReader offers as deposit targets.
        /// </summary>
        public List<ContaCorrenteDTO> ListaContasCorrentesParaDeposito(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ListaContasParaDeposito(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the collection licence string stored for one checking account, read through
        /// ContaCorrenteReader.
        /// </summary>
        public string ConsultaLicencaCobranca(string sessionId, int idContaCorrente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaCorrenteReader();
                return reader.ConsultaLicencaCobranca(idContaCorrente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region EventosFinanceiros

        /// <summary>
        /// Reads one financial event through EventoFinanceiroDAO. Read-only, inside the session
        /// scope opened by Init.
        /// </summary>
        public EventoFinanceiro ConsultaEventoFinanceiro(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var dao = new DataAccess.DAO.EventoFinanceiroDAO();
                return dao.Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists all financial events through EventoFinanceiroDAO, with no transaction.
        /// </summary>
        public IEnumerable<EventoFinanceiro> ListaEventosFinanceiros(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var dao = new DataAccess.DAO.EventoFinanceiroDAO();
                return dao.Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes the event object sent by the caller and audits it under "EVENTOS FINANCEIROS".
        /// Returns true on success; failures are thrown.
        /// </summary>
        public Boolean ExcluiEventoFinanceiro(string sessionId, EventoFinanceiro evento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The generic DAO deletes the entity exactly as received; it is not reloaded
                // first, so the caller's instance decides which row is removed.
                DataAccess.DAO.DAO<EventoFinanceiro>.Delete(evento);
                new TransacaoRealizadaService().Salva(sessionId, "EVENTOS FINANCEIROS", "EXCLUSÃO", evento.Id);

                WorkingUnit.CommitTransaction();
                return true;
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
        /// Includes or updates a financial event. The operation name is taken from the incoming Id
        /// before the save assigns one, and the saved entity returned by the DAO is what the caller
        /// receives.
        /// </summary>
        public EventoFinanceiro SalvaEventoFinanceiro(string sessionId, EventoFinanceiro evento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var operacao = evento.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                var dao = new DataAccess.DAO.EventoFinanceiroDAO();
                evento = dao.Salva(evento);
                new TransacaoRealizadaService().Salva(sessionId, "EVENTOS FINANCEIROS", operacao, evento.Id);

                WorkingUnit.CommitTransaction();
                return evento;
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

        #region MovimentacoesFinanceiras

        /// <summary>
        /// Returns one transfer between accounts as a DTO from TransferenciaEntreContasReader.
        /// </summary>
        public TransferenciaEntreContasDTO ConsultaTransferenciaEntreContas(string sessionId, int idTransferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new TransferenciaEntreContasReader();
                return reader.ConsultaTransferencia(idTransferencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or edits a transfer between two checking accounts. Each transfer owns two
        /// movements, origin and destination, and one accounting entry for each; all four plus the
        /// transfer are saved, IRPF is posted for both entries, and both movements are audited.
        /// </summary>
        public List<IdentificadorDTO> SalvaTransferenciaEntreContas(string sessionId, TransferenciaEntreContasDTO transferenciaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                TransferenciaEntreContasBO transferencia;
                // Id 0 selects the creation path, where the business object builds its own
                // movements and entries; any other id loads the stored transfer and applies the
                // DTO to it.
                if (transferenciaDTO.Id == 0)
                {
                    // A DataVencimento left at DateTime.MinValue, the default for an unset
                    // DateTime, falls back to Data, so a new transfer always has a due date. The
                    // account ids come from the nested origin and destination movement DTOs.
                    transferencia = new TransferenciaEntreContasBO
                    {
                        Data = transferenciaDTO.Data,
                        DataVencimento = transferenciaDTO.DataVencimento > DateTime.MinValue ? transferenciaDTO.DataVencimento : transferenciaDTO.Data,
                        Descricao = transferenciaDTO.Descricao,
                        Id = transferenciaDTO.Id,
                        IdContaDeDestino = transferenciaDTO.MovimentacaoDeDestino.IdContaCorrente,
                        IdContaDeOrigem = transferenciaDTO.MovimentacaoDeOrigem.IdContaCorrente,
                        IdTipoDeTransferencia = transferenciaDTO.IdTipoDeTransferencia,
                        NumeroDoDocumento = transferenciaDTO.NumeroDoDocumento,
                        Repositorio = repositorio,
                        TimeStamp = transferenciaDTO.TimeStamp,
                        Valor = transferenciaDTO.Valor
                    };
                    // Transfere creates the origin and destination movements and their accounting
                    // entries. The movement properties below can only be set after this call.
                    transferencia.Transfere();
                    transferencia.MovimentacaoFinanceiraDeOrigem.NumeroDoDocumentoBancario = transferenciaDTO.MovimentacaoDeOrigem.NumeroDoDocumentoBancario;
                    // A missing situation defaults to "N", the same value used when a
                    // reconciliation is undone.
                    transferencia.MovimentacaoFinanceiraDeOrigem.Situacao = transferenciaDTO.MovimentacaoDeOrigem.Situacao ?? "N";
                    transferencia.MovimentacaoFinanceiraDeDestino.NumeroDoDocumentoBancario = transferenciaDTO.MovimentacaoDeDestino.NumeroDoDocumentoBancario;
                    transferencia.MovimentacaoFinanceiraDeDestino.Situacao = transferenciaDTO.MovimentacaoDeDestino.Situacao ?? "N";

                    // The transfer is saved first and the two movements and two entries after it,
                    // all in the same unit and sent by the single SubmitChanges below.
                    repositorio.TransferenciasEntreContas.SalvaTransferencia(transferencia);
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferencia.MovimentacaoFinanceiraDeOrigem);
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferencia.MovimentacaoFinanceiraDeDestino);

                    repositorio.LancamentosContabeis.Salva(transferencia.LancamentoContabilDeOrigem);
                    repositorio.LancamentosContabeis.Salva(transferencia.LancamentoContabilDeDestino);
                    // Changes are submitted before the IRPF posting so the accounting entries
                    // already have database ids when Contabiliza reads them.
                    repositorio.SubmitChanges();
                    new LancamentoIRPFService(repositorio).Contabiliza(transferencia.LancamentoContabilDeOrigem);
                    new LancamentoIRPFService(repositorio).Contabiliza(transferencia.LancamentoContabilDeDestino);
                    // Audit records refer to the movement ids, not the transfer id, so each side
                    // of the transfer appears separately under "MOVIMENTAÇÃO FINANCEIRA".
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "INCLUSÃO", transferencia.MovimentacaoFinanceiraDeOrigem.Id);
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "INCLUSÃO", transferencia.MovimentacaoFinanceiraDeDestino.Id);
                }
                else
                {
                    // On edit the stored transfer is loaded by id; a missing one throws and the
                    // transaction rolls back before anything is written.
                    transferencia = repositorio.TransferenciasEntreContas.Consulta(transferenciaDTO.Id);
                    if (transferencia == null) throw new Exception("Transferência não encontrada!");
                    transferencia.Repositorio = repositorio;
                    // Atualiza applies the DTO to the loaded transfer; the same two movements and
                    // two entries are then saved and posted to IRPF again, exactly as in the
                    // creation path.
                    transferencia.Atualiza(transferenciaDTO);
                    repositorio.TransferenciasEntreContas.SalvaTransferencia(transferencia);
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferencia.MovimentacaoFinanceiraDeOrigem);
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(transferencia.MovimentacaoFinanceiraDeDestino);

                    repositorio.LancamentosContabeis.Salva(transferencia.LancamentoContabilDeOrigem);
                    repositorio.LancamentosContabeis.Salva(transferencia.LancamentoContabilDeDestino);
                    repositorio.SubmitChanges();
                    new LancamentoIRPFService(repositorio).Contabiliza(transferencia.LancamentoContabilDeOrigem);
                    new LancamentoIRPFService(repositorio).Contabiliza(transferencia.LancamentoContabilDeDestino);
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", transferencia.MovimentacaoFinanceiraDeOrigem.Id);
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", transferencia.MovimentacaoFinanceiraDeDestino.Id);
                }

                // The commit happens before the identifiers are read, so they hold the values
                // present after the save.
                WorkingUnit.CommitTransaction();
                // Returns the transfer and both movements in this fixed order: transfer, origin,
                // destination. Callers index the list by position.
                return new List<IdentificadorDTO>
                {
                    transferencia.Identificador,
                    transferencia.MovimentacaoFinanceiraDeOrigem.Identificador,
                    transferencia.MovimentacaoFinanceiraDeDestino.Identificador
                };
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
        /// Deletes a transfer together with the accounting entries of both of its movements and any
        /// IRPF postings of those entries after the closing date, then audits both movement ids.
        /// </summary>
        public void ExcluiTransferenciaEntreContas(string sessionId, int idTransferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The transfer is loaded before deletion because its movement ids are needed to
                // find the accounting entries and, later, to write the audit.
                var transferencia = repositorio.TransferenciasEntreContas.Consulta(idTransferencia);
                if (transferencia == null) throw new Exception("Transferência não encontrada!");
                transferencia.Repositorio = repositorio;

                // Accounting entries are found by the origin name "MovimentacaoFinanceira" and the
                // movement id. Either entry may be absent, and that case is skipped.
                var lancamentoDeOrigem = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", transferencia.MovimentacaoFinanceiraDeOrigem.Id);
                if (lancamentoDeOrigem != null)
                {
                    lancamentoDeOrigem.Repositorio = repositorio;
                    // The agricultural year is validated only for the origin entry. The
                    // destination entry is deleted without this check.
                    lancamentoDeOrigem.ValidaAnoAgricola();
                    repositorio.LancamentosContabeis.Exclui(lancamentoDeOrigem.Id);
                    // IRPF entries are removed only while IRPF is active and the entry date is
                    // after the IRPF closing date. Entries on or before that date are kept.
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoDeOrigem.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoDeOrigem.Id);
                }

                // The destination entry is found the same way as the origin entry, by origin name
                // and movement id.
                var lancamentoDeDestino = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", transferencia.MovimentacaoFinanceiraDeDestino.Id);
                if (lancamentoDeDestino != null)
                {
                    repositorio.LancamentosContabeis.Exclui(lancamentoDeDestino.Id);
                    // The IRPF rule matches the origin side: removal happens only with IRPF active
                    // and a reference date strictly after the closing date.
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoDeDestino.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoDeDestino.Id);
                }


                // The entries are queued for deletion before the transfer itself. Everything is
                // sent together in the single SubmitChanges below.
                repositorio.TransferenciasEntreContas.ExcluiTransferencia(idTransferencia);
                repositorio.SubmitChanges();
                // The audit reads movement ids from the transfer object loaded earlier; it stays
                // in memory after SubmitChanges removed the rows.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "EXCLUSÃO", transferencia.MovimentacaoFinanceiraDeOrigem.Id);
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "EXCLUSÃO", transferencia.MovimentacaoFinanceiraDeDestino.Id);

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
        /// Moves a set of financial movements to another checking account and rewrites the related
        /// accounting entries to that account's ledger account. Entries and movement changes are
        /// saved in one submit, IRPF is posted for each changed entry, and one audit covers all
        /// ids.
        /// </summary>
        public void MoveMovimentacaoFinanceiraParaOutraContaCorrrente(string sessionId, IEnumerable<int> idsMovimentacoes, int idContaCorrente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Attaching the movements to this repository lets the updates below be tracked and
                // saved by SubmitChanges.
                var movimentacoes = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesIdentificadas(idsMovimentacoes);
                repositorio.Associa(movimentacoes);
                // The target account is loaded after the movements and checked before any movement
                // is modified, so an unknown account throws with nothing changed.
                var conta = repositorio.ContasCorrentes.ConsultaConta(idContaCorrente);
                if (conta == null) throw new Exception("Conta corrente não encontrada!");
                // The accounting entries are rewritten to the new account's ledger account, so an
                // account without one is rejected before any movement changes.
                if (!conta.IdContaContabil.HasValue) throw new Exception("Conta corrente não vinculada a uma conta contábil!");
                conta.Repositorio = repositorio;
                var lancamentos = new List<LancamentoContabilBO>();
                // Each movement produces exactly one accounting entry in the lancamentos list,
                // whichever branch it takes, and that list is saved after the loop.
                foreach (var movimentacao in movimentacoes)
                {
                    // Advance movements are not moved through MoveParaOutraContaCorrente. The
                    // account is changed directly, and the advance's own accounting entry is
                    // adjusted instead.
                    if (movimentacao.Origem == "Adiantamento")
                    {
                        movimentacao.IdContaCorrente = idContaCorrente;
                        repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao);
                        // An advance movement must have its advance record; if none is found the
                        // whole move throws and rolls back, including movements already changed in
                        // earlier iterations.
                        var adiantamento = repositorio.AdiantamentosAFornecedores.ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(movimentacao.Id);
                        if (adiantamento == null) throw new Exception("Adiantamento não encontrado!");
                        adiantamento.Repositorio = repositorio;
                        // The advance's accounting entry is located by origin "Adiantamento" and
                        // the advance id, not by the movement id.
                        var lancamento = repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamento.Id);
                        if (lancamento == null) throw new Exception("Lançamento contábil não encontrado!");
                        lancamento.Repositorio = repositorio;
                        // Only the first debit (for an entry into the account) or the first credit
                        // (for an exit) is repointed. This assumes the bank side is that first
                        // partida.
                        if (movimentacao.IsEntrada)
                            lancamento.Debitos.First().IdContaContabil = conta.IdContaContabil.Value;
                        else
                            lancamento.Creditos.First().IdContaContabil = conta.IdContaContabil.Value;
                        lancamentos.Add(lancamento);
                    }
                    else
                    {
                        // For ordinary movements the business object performs the move and returns
                        // the new entry plus any title payments or receipts that had to change
                        // with it.
                        var resultado = movimentacao.MoveParaOutraContaCorrente(idContaCorrente);
                        lancamentos.Add(resultado.Lancamento);
                        repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao);
                        // Payments and receipts are saved only when the result carries a non-empty
                        // list, so movements with no linked titles skip both saves.
                        if (resultado.Pagamentos != null && resultado.Pagamentos.Any())
                            repositorio.PagamentosDeTitulos.SalvaPagamentos(resultado.Pagamentos);
                        if (resultado.Recebimentos != null && resultado.Recebimentos.Any())
                            repositorio.RecebimentosDeTitulos.SalvaRecebimentos(resultado.Recebimentos);
                    }
                }
                // All rewritten entries are saved in one call and sent by the next SubmitChanges,
                // before IRPF posting reads them.
                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();
                // A new LancamentoIRPFService is created for each entry, all sharing this
                // repository, so the postings join the same transaction.
                foreach (var lancamento in lancamentos)
                {
                    new LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                }
                // The audit text uses the account name of the first movement, so an empty id list
                // throws here, after the changes were already submitted, and the whole transaction
                // rolls back.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", idsMovimentacoes, "Movida para a conta " + movimentacoes.First().ContaCorrente.Nome + "!");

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
        /// Deletes a balance reconciliation. Its movements are detached and set back to situation
        /// "N" first, then the reconciliation is removed, both in one submit, and the deletion is
        /// audited by the reconciliation id.
        /// </summary>
        public void ExcluiConciliacaoDeSaldo(string sessionId, int idConciliacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var movimentacoes = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesDaConciliacao(idConciliacao);
                // Movements of the reconciliation are released back to situation "N" before the
                // reconciliation row is deleted, so no movement points to a removed
                // reconciliation.
                if (movimentacoes.Any())
                {
                    foreach (var movimentacao in movimentacoes)
                    {
                        movimentacao.IdConciliacaoDeSaldo = null;
                        movimentacao.Situacao = "N";
                    }
                    // The movements are saved as one batch; with no movements the save is skipped,
                    // and the reconciliation is still deleted.
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoes);
                }

                repositorio.ConciliacoesDeSaldos.ExcluiConciliacao(idConciliacao);
                repositorio.SubmitChanges();

                // The operation text "EXCLUSÃO DE CONCILIAÇÃO" distinguishes this audit from plain
                // movement deletions under the same area.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "EXCLUSÃO DE CONCILIAÇÃO", idConciliacao);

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

        #region ContasAPagar

        /// <summary>
        /// Returns the payables with the given ids through ContasAPagarManager. The ids are copied
        /// into a list first; a null sequence makes ToList throw ArgumentNullException.
        /// </summary>
        public List<ContaAPagar> ListaContasAPagarIdentificadas(string sessionId, IEnumerable<int> idsContasAPagar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new ContasAPagarManager();
                return manager.Lista(idsContasAPagar.ToList());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves one payable, new or existing, and everything tied to it: forecasts, duplicate
        /// check, due-date approval, the main accounting entry, interest provision, exchange
        /// variation, invoice integration, debit note and foreign-currency document. Several
        /// intermediate SubmitChanges calls run inside one transaction, so any failure rolls back
        /// all of them.
        /// </summary>
        public ContaAPagar SalvaContaAPagar(string sessionId, ContaAPagar contaAPagar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Captured before the save because contaAPagar.Id is overwritten with the
                // generated id further down; after that point Id is no longer 0 and could not tell
                // an inclusion apart.
                var isInclusao = contaAPagar.Id == 0;
                var repositorio = new Repositorio();

                // The foreign-currency document is read from the incoming DTO and used near the
                // end to create, update or skip the currency record.
                var moedaEstrangeira = contaAPagar.DocumentoEmMoedaEstrangeira;

                // Forecasts are updated from the incoming payable before anything else is saved,
                // and in the same transaction.
                new AtualizadorDePrevisoesDeContasAPagar().AtualizaPrevisoes(new List<ContaAPagar> { contaAPagar }, DataAccess.Context.SessionController.GetSession(sessionId));

                // On edit, the exchange-variation entry is always deleted first. It is created
                // again further down when a variation remains to be realized.
                if (contaAPagar.Id > 0)
                {
                    // The old variation entry is removed by origin name and payable id and
                    // submitted at once, so the rest of the method works as if no variation entry
                    // existed.
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a pagar", contaAPagar.Id);
                    repositorio.SubmitChanges();
                }

                // A new payable starts as an empty business object; an existing one is reloaded so
                // Atualiza later applies the DTO to the stored state.
                var conta = contaAPagar.Id == 0 ? new ContaAPagarBO() : repositorio.ContasAPagar.Consulta(contaAPagar.Id);
                if (conta == null) throw new Exception("Conta a pagar não encontrada!");
                conta.Repositorio = repositorio;

                if (contaAPagar.NumeroDocumento != null)
                {
                    // A payable is a duplicate when another record, with a different id, has the
                    // same supplier, document number and installment. The check is skipped when
                    // NumeroDocumento is null.
                    var contasDoMesmoFornecedorMesmoDocumentoMesmaParcela = repositorio.ContasAPagar.ListaContasAPagar(contaAPagar.IdFornecedor, contaAPagar.NumeroDocumento, contaAPagar.NumeroParcela)
                        .Where(c => c.Id != contaAPagar.Id);
                    // The filter by a different id lets an edited payable keep its own document
                    // number without matching itself.
                    if (contasDoMesmoFornecedorMesmoDocumentoMesmaParcela.Any())
                    {
                        // The message mentions the installment only when NumeroParcela is set,
                        // mirroring the fields used in the search.
                        var mensagem = contaAPagar.NumeroParcela == null ? "Documento já consta no sistema!" : "Documento e parcela já consta no sistema!";
                        throw new Exception(mensagem);
                    }
                }

                // A due-date change is not applied directly. It creates an approval request, and
                // only one pending request is allowed per payable.
                if (contaAPagar.AlteracaoDeVencimento != null)
                {
                    // conta.Id is 0 on inclusion, so for a new payable this search uses id 0.
                    var aprovacoesPendentes = repositorio.Aprovacoes.ListaAprovacoesPendentes(OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAPagar.Codigo, conta.Id);
                    if (aprovacoesPendentes.Any()) throw new Exception("Alteração de vencimento não permitida porque há outra solicitação pendente para o mesmo documento!");

                    // The approval request records the user of the current session as requester.
                    var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                    var aprovacaoAAlterarVencimentoDeConta = new AprovacaoBuilder().GeraAlteracaoDeVencimentoDeContaAPagarAAprovar(conta.IdEmpresa, usuario.Id, contaAPagar.AlteracaoDeVencimento);
                    // The request is submitted immediately, before the payable itself is updated,
                    // and is undone by rollback if a later step fails.
                    repositorio.Aprovacoes.IncluiAprovacao(aprovacaoAAlterarVencimentoDeConta);
                    repositorio.SubmitChanges();
                }

                // The DTO is applied only after the duplicate and approval checks, so those checks
                // run against the values stored before this call.
                conta.Atualiza(contaAPagar);

                repositorio.ContasAPagar.Salva(conta);
                // This submit assigns the id of a new payable, which every later step needs to
                // link entries and documents to it.
                repositorio.SubmitChanges();
                // The DTO receives the generated id, so the accounting entries, provisions and
                // notes below can refer to it on inclusion.
                contaAPagar.Id = conta.Id;

                // An existing entry with no partidas left is deleted, together with its IRPF
                // posting after the closing date.
                if (!contaAPagar.LancamentoContabil.Partidas.Any() && contaAPagar.LancamentoContabil.Id > 0)
                {
                    repositorio.LancamentosContabeis.Exclui(contaAPagar.LancamentoContabil.Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && contaAPagar.LancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(contaAPagar.LancamentoContabil.Id);
                }

                // A non-empty entry is linked to the payable through IdOrigem, then created or
                // reloaded, updated from the DTO and validated; Valida throws before saving when
                // the entry is inconsistent, which rolls back the whole payable save.
                if (contaAPagar.LancamentoContabil.Partidas.Any())
                {
                    contaAPagar.LancamentoContabil.IdOrigem = contaAPagar.Id;
                    var lancamento = contaAPagar.LancamentoContabil.Id == 0 ? new LancamentoContabilBO() : repositorio.LancamentosContabeis.Consulta(contaAPagar.LancamentoContabil.Id);
                    if (lancamento == null) throw new Exception("Lançamento contábil não encontrado!");
                    lancamento.Repositorio = repositorio;
                    lancamento.Atualiza(contaAPagar.LancamentoContabil);
                    lancamento.Valida();
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();
                    // IRPF posting runs after SubmitChanges, so the entry already exists in the
                    // database when it is read.
                    new LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                }

                // Interest provisions are handled only when the system parameter is on. A zero
                // provision with a debit account set removes the previous provision entry.
                var isContabilizarProvisoesDeJuros = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CONTABILIZAR_PROVISOES_DE_JUROS_A_PAGAR");
                if (isContabilizarProvisoesDeJuros)
                {
                    if (contaAPagar.ValorDosJurosProvisionados == 0 && contaAPagar.CodigoDaContaDeDebitoDaProvisaoDeJuros > 0)
                    {
                        repositorio.LancamentosContabeis.Exclui("ProvisaoDeJuros", contaAPagar.Id);
                        repositorio.SubmitChanges();
                    }

                    // A positive provision is posted through ContasAPagarManager only when the
                    // payable does not come from "Financiamento" and has a main entry with
                    // partidas.
                    if (contaAPagar.ValorDosJurosProvisionados > 0 && contaAPagar.Origem != "Financiamento" && contaAPagar.LancamentoContabil.Partidas.Any())
                        new ContasAPagarManager().ContabilizaProvisaoDeJuros(contaAPagar);
                }

                // Only the part of the exchange variation not yet paid is posted. Example:
                // variation 120.00 with 45.00 already paid posts 75.00.
                var variacaoCambialARealizar = contaAPagar.ValorDaVariacaoCambial - contaAPagar.ValorDaVariacaoCambialPaga;
                // The test is against zero, not greater than zero, so a negative variation still
                // to be realized is posted too.
                if (variacaoCambialARealizar != 0 && contaAPagar.LancamentoContabil.Partidas.Any())
                {
                    // The parametrized ledger accounts are loaded once here and passed to the
                    // factory, which builds the variation entry from the payable and those
                    // accounts.
                    var contas = new ContaContabilRepository().ListaContasParametrizadas();
                    var lancamento = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(contaAPagar, contas);
                    lancamento.Repositorio = repositorio;
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();
                }

                // When the payable comes from a supplier invoice, an integration record of type
                // "CONTA A PAGAR" is written with today's date and the payable value as both Valor
                // and ValorDoObjeto.
                if (contaAPagar.IdNotaFiscal > 0)
                {
                    var integracaoNota = new IntegracaoDeNotaFiscalDeFornecedor
                    {
                        IdNotaFiscal = contaAPagar.IdNotaFiscal,
                        TipoDeIntegracao = "CONTA A PAGAR",
                        IdObjeto = contaAPagar.Id,
                        Data = DateTime.Today,
                        Valor = contaAPagar.Valor,
                        ValorDoObjeto = contaAPagar.Valor
                    };
                    // This record is saved through BasicDAO with the working unit's database
                    // object, outside the Repositorio, but still inside the open transaction of
                    // this method.
                    BasicDAO<IntegracaoDeNotaFiscalDeFornecedor>.Save(WorkingUnit.GetDb(), integracaoNota);
                }

                // Both a null and a zero IdNotaDeDebito skip the debit note; only a real id loads
                // the note and records the payable as an expense to be reimbursed.
                if (contaAPagar.IdNotaDeDebito.HasValue && contaAPagar.IdNotaDeDebito != 0)
                {
                    var notaDeDebito = repositorio.NotasDeDebito.ConsultaNota(contaAPagar.IdNotaDeDebito.Value);
                    if (notaDeDebito == null) throw new Exception("Nota de débito não encontrada!");
                    notaDeDebito.Repositorio = repositorio;
                    notaDeDebito.LancaDespesaAReembolsar(contaAPagar);
                    repositorio.NotasDeDebito.SalvaNota(notaDeDebito);
                    repositorio.SubmitChanges();
                }

                // IdMoeda 1 on edit removes the foreign-currency document. Otherwise a document is
                // kept whenever one is supplied, and it is created if none is found.
                if (contaAPagar.IdMoeda == 1 && !isInclusao)
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Pagar", contaAPagar.Id);
                }
                else if (moedaEstrangeira != null)
                {
                    // On inclusion a new document is created; on edit the stored one is looked up
                    // by origin "Conta a Pagar" and payable id, and a new one is created when none
                    // exists yet.
                    var documento = isInclusao ? new DocumentoEmMoedaEstrangeiraBO() : repositorio.DocumentosEmMoedaEstrangeira.Consulta("Conta a Pagar", contaAPagar.Id);
                    if (documento == null) documento = new DocumentoEmMoedaEstrangeiraBO();
                    documento.Repositorio = repositorio;
                    documento.Atualiza(moedaEstrangeira);
                    // IdDocumento is set after Atualiza so the document always points to the saved
                    // payable, including its newly generated id.
                    documento.IdDocumento = contaAPagar.Id;
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(documento);
                }

                // This last submit also carries the currency document changes above, which have no
                // submit of their own.
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", isInclusao ? "INCLUSÃO" : "ALTERAÇÃO", contaAPagar.Id);
                WorkingUnit.CommitTransaction();
                // The same DTO instance received is returned, now carrying the generated id on
                // inclusion.
                return contaAPagar;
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
        /// Saves a payable split into installments, either as a new set or as a split of an
        /// existing payable when isDesdobramento is true. After the manager creates the
        /// installments, debit note expenses, currency documents and variation entries are added
        /// for each of them in the same transaction.
        /// </summary>
        public List<ContaAPagar> SalvaContaAPagarParcelada(string sessionId, ContaAPagar contaAPagar, List<ParcelaDTO> parcelas, bool isDesdobramento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                // The manager creates and saves the installments. The steps that follow apply the
                // debit note, currency and variation to each installment that was returned.
                var contasParceladas = new ContasAPagarManager().Salva(contaAPagar, parcelas, isDesdobramento);

                // One debit note receives a reimbursable expense for each installment and is then
                // saved once with all of them.
                if (contaAPagar.IdNotaDeDebito.HasValue && contaAPagar.IdNotaDeDebito != 0)
                {
                    var notaDeDebito = repositorio.NotasDeDebito.ConsultaNota(contaAPagar.IdNotaDeDebito.Value);
                    if (notaDeDebito == null) throw new Exception("Nota de débito não encontrada!");
                    notaDeDebito.Repositorio = repositorio;
                    foreach (var conta in contasParceladas)
                    {
                        notaDeDebito.LancaDespesaAReembolsar(conta);
                    }

                    repositorio.NotasDeDebito.SalvaNota(notaDeDebito);
                    repositorio.SubmitChanges();
                }

                // Only installments that carry a foreign-currency document contribute here, so
                // with none of them the save and its submit are skipped.
                var moedasEstrangeiras = contasParceladas.Where(c => c.DocumentoEmMoedaEstrangeira != null).Select(d => d.DocumentoEmMoedaEstrangeira).ToList();
                if (moedasEstrangeiras.Any())
                {
                    foreach (var moedaEstrangeira in moedasEstrangeiras)
                    {
                        var documento = new DocumentoEmMoedaEstrangeiraBO();
                        documento.Atualiza(moedaEstrangeira);
                        repositorio.DocumentosEmMoedaEstrangeira.Salva(documento);
                    }
                    repositorio.SubmitChanges();
                }

                // The decision is made from the variation of the parent payable, while each entry
                // is created from the variation of its own installment.
                if (contaAPagar.ValorDaVariacaoCambial != decimal.Zero && contaAPagar.LancamentoContabil.Partidas.Any())
                {
                    var contas = new ContaContabilRepository().ListaContasParametrizadas();
                    foreach (var conta in contasParceladas)
                    {
                        var lancamento = new LancamentoContabilFactory().CriaLancamentoDeVariacaoCambialARealizar(conta, contas);
                        lancamento.Repositorio = repositorio;
                        // Each variation entry is validated before it is saved, so one invalid
                        // installment rolls back the whole split.
                        lancamento.Valida();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                    }
                    repositorio.SubmitChanges();
                }

                // The operation recorded depends only on the isDesdobramento flag, and one audit
                // call covers the ids of all installments returned by the manager.
                var operacao = isDesdobramento ? "DESDOBRAMENTO" : "INCLUSÃO";
                var ids = contasParceladas.Select(c => c.Id).ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", operacao, ids);

                WorkingUnit.CommitTransaction();
                return contasParceladas;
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
        /// Returns one payable by id through ContasAPagarManager. Read-only.
        /// </summary>
        public ContaAPagar ConsultaContaAPagar(string sessionId, Int32 id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new ContasAPagarManager();
                return manager.Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the payables of one supplier that ContasAPagarManager reports as still to be
        /// integrated.
        /// </summary>
        public List<ContaAPagar> ListaContasAPagarAIntegrar(string sessionId, Int32 idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new ContasAPagarManager();
                return manager.ListaContasAIntegrar(idFornecedor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the payables of one company and supplier with a balance left to integrate, as
        /// assembled by ContaAPagarParaIntegracaoReader.
        /// </summary>
        public ContasAPagarParaIntegracaoDTO ListaContasAPagarComSaldoAIntegrar(string sessionId, int idEmpresa, int idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new ContaAPagarParaIntegracaoReader();
                return reader.Lista(idEmpresa, idFornecedor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Moves the cash flow date of several payables at once. The ids are loaded together,
        /// checked against the request, changed in memory and saved in one batch with one audit
        /// entry for all ids.
        /// </summary>
        public void AlteraDataDoFluxoDeCaixaDeContasAPagar(string sessionId, IEnumerable<int> idsContasAPagar, DateTime dataDoFluxoDeCaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var contas = repositorio.ContasAPagar.Lista(idsContasAPagar);
                // Fails when any id is missing. A repeated id in the input also fails this count
                // check, since the list holds each payable once.
                if (contas.Count != idsContasAPagar.Count()) throw new Exception("Conta(s) a pagar não encontrada(s)!");

                // The loaded payables are attached to this repository so the date changes below
                // are picked up by Salva and SubmitChanges.
                repositorio.Associa(contas);

                foreach (var conta in contas)
                {
                    conta.AlteraDataDoFluxoDeCaixa(dataDoFluxoDeCaixa);
                }

                repositorio.ContasAPagar.Salva(contas);
                repositorio.SubmitChanges();

                // The audit note carries the new date formatted as dd/MM/yyyy and is written once
                // for the whole id list.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", idsContasAPagar, string.Format("Nova data do fluxo de caixa {0:dd/MM/yyyy}", dataDoFluxoDeCaixa));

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
        /// Lists the payables whose origin is "OrdemDeCompra" with the given order id, through
        /// ContasAPagarManager.
        /// </summary>
        public IEnumerable<ContaAPagar> ListaContasAPagarDeOrdemDeCompra(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var manager = new ContasAPagarManager();
                return manager.Lista("OrdemDeCompra", idOrdem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Merges several payables into one consolidated payable through ContasAPagarManager,
        /// audits it as "CONSOLIDAÇÃO" and returns its id and timestamp.
        /// </summary>
        public IdentificadorDTO ConsolidaContasAPagar(string sessionId, ContaAPagar contaConsolidada, List<int> idsContasDeOrigem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var manager = new ContasAPagarManager();
                contaConsolidada = manager.Consolida(contaConsolidada, idsContasDeOrigem);
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CONSOLIDAÇÃO", contaConsolidada.Id);

                WorkingUnit.CommitTransaction();
                return new IdentificadorDTO(contaConsolidada.Id, contaConsolidada.TimeStamp);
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
        /// Lists the payables paid by one financial movement, read through ContaAPagarDAO.
        /// </summary>
        public IEnumerable<ContaAPagar> ListaContasPagasDaMovimentacao(string sessionId, Int32 idMovimentacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var dao = new DataAccess.DAO.ContaAPagarDAO();
                return dao.ListaContasPagas(idMovimentacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Changes the cash flow date of a single payable through ContasAPagarManager and audits
        /// the new date formatted as dd/MM/yyyy.
        /// </summary>
        public void AlteraDataDeFluxoDeCaixaContaAPagar(string sessionId, int idContaAPagar, DateTime dataFluxoDeCaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var manager = new ContasAPagarManager();
                manager.AlteraDataDeFluxoDeCaixa(idContaAPagar, dataFluxoDeCaixa);
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", idContaAPagar, string.Format("Nova data de fluxo de caixa {0:dd/MM/yyyy}", dataFluxoDeCaixa));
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
        /// Lists the payable forecasts of one supplier from PrevisoesDeContasAPagarReader.
        /// </summary>
        public List<PrevisaoDeContaAPagarProxy> ListaPrevisoesDeFornecedor(string sessionId, int idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new PrevisoesDeContasAPagarReader();
                return reader.ListaPrevisoesDeFornecedor(idFornecedor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Stores a barcode on one payable. The payable must exist; the business object applies the
        /// code, and the change is saved and audited with the note "Informou código de barras".
        /// </summary>
        public void SalvaCodigoDeBarrasDeContaAPagar(string sessionId, int idContaAPagar, string codigoDeBarras)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var conta = repositorio.ContasAPagar.Consulta(idContaAPagar);
                if (conta == null) throw new Exception("Conta a pagar não encontrada!");
                conta.Repositorio = repositorio;
                conta.AtualizaCodigoDeBarras(codigoDeBarras);
                repositorio.ContasAPagar.Salva(conta);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", idContaAPagar, "Informou código de barras");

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
        /// Adjusts the interest provision of one payable by the given amount and keeps its
        /// "ProvisaoDeJuros" accounting entry in step with the new provision value.
        /// </summary>
        public void AjustaProvisaoDeJurosDeContaAPagar(string sessionId, int idContaAPagar, decimal valorDoAjuste, ClassificacaoContabilDTO classificacaoDoDebito)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var conta = repositorio.ContasAPagar.Consulta(idContaAPagar);
                if (conta == null) throw new Exception("Conta a pagar não encontrada!");
                conta.Repositorio = repositorio;
                // The adjustment is applied to the business object first, so the zero test below
                // looks at the provision after the change, not before it.
                conta.AjustaProvisaoDeJuros(valorDoAjuste);
                repositorio.ContasAPagar.Salva(conta);

                // A provision adjusted down to zero removes its entry. Any other value creates or
                // updates the entry with the given debit classification.
                if (conta.ValorDosJurosProvisionados == 0)
                    repositorio.LancamentosContabeis.Exclui("ProvisaoDeJuros", conta.Id);
                else
                {
                    var lancamento = conta.ContabilizaProvisaoDeJuros(classificacaoDoDebito);
                    repositorio.LancamentosContabeis.Salva(lancamento);
                }

                repositorio.SubmitChanges();
                // The audit note shows the adjustment with two decimals and group separators,
                // following the current culture's separators.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", idContaAPagar, $"Ajustou provisão de juros em R$ {valorDoAjuste:#,##0.00}");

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
        /// Saves two tag dictionaries keyed by payable id through ContaAPagarRepository and writes
        /// one audit per dictionary for its keys.
        /// </summary>
        public void SalvaTagsDeContasAPagar(string sessionId, Dictionary<int, string> tags1, Dictionary<int, string> tags2)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new ContaAPagarRepository();
                repositorio.SalvaTags(tags1, tags2);
                // The audit description is the first tag value of each dictionary, so an empty
                // dictionary throws and rolls back the saved tags.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", tags1.Keys, tags1.First().Value);
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", tags2.Keys, tags2.First().Value);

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
        /// Returns payment terms for an amount. When invoice ids are given, the payment method of
        /// their lot is looked up and, if it names a specific method, the terms come from that
        /// method instead of from the amount.
        /// </summary>
        public List<PrazoDePagamentoDTO> CalculaPrazoDePagamento(string sessionId, decimal valorAPagar, List<int> idsNotasFiscais)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();
                var reader = new FormaDePagamentoDeLoteDeNotasDORNEVOReader();

                var service = new PrazosDePagamentoService(repositorio);
                // The lot's payment method is looked up only when invoice ids are given. Without
                // them, or when the method comes back empty or as "Padrão", the terms are
                // calculated from the amount.
                var formaDePagamento = idsNotasFiscais != null && idsNotasFiscais.Any() ? reader.FormaDePagamentoDeLoteDeNotasDORNEVO(idsNotasFiscais) : "Padrão";
                // Example: with no invoice ids the method is "Padrão", so
                // CalculaPrazos(valorAPagar) is used; with ids whose lot returns a named method,
                // CalculaPrazos(formaDePagamento) is used instead.
                return !string.IsNullOrEmpty(formaDePagamento) && formaDePagamento != "Padrão" ? service.CalculaPrazos(formaDePagamento) : service.CalculaPrazos(valorAPagar);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the LCDPR history of one payable from HistoricoLCDPRReader.
        /// </summary>
        public HistoricoLCDPRDTO ConsultaHistoricoLCDPRDeContaAPagar(string sessionId, int idContaAPagar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var reader = new HistoricoLCDPRReader();
                return reader.ConsultaHistoricoDeContaAPagar(idContaAPagar);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves an LCDPR history DTO for a payable through the payables repository and audits it
        /// against IdOrigem with the note "Alterou histórico LCDPR".
        /// </summary>
        public void SalvaHistoricoLCDPRDeContaAPagar(string sessionId, HistoricoLCDPRDTO historicoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ContasAPagar.Salva(historicoDTO);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "ALTERAÇÃO", historicoDTO.IdOrigem, "Alterou histórico LCDPR");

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
        /// Returns the full payable classes form from the static ClassesDeContasAPagarManager.
        /// </summary>
        public ClassesDeContasAPagarDTO CarregaFormularioDeClassesDeContasAPagar(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return ClassesDeContasAPagarManager.GetDTO();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a payable class through the static manager and audits it by IdClasse; returns
        /// true only on success.
        /// </summary>
        public bool ExcluiClassesDeContasAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                ClassesDeContasAPagarManager.DeleteClasseDeContaAPagar(classeDTO);
                new TransacaoRealizadaService().Salva(sessionId, "CLASSES DE CONTAS A PAGAR", "EXCLUSÃO", classeDTO.IdClasse);

                WorkingUnit.CommitTransaction();
                return true;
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
        /// Tells whether the class name is unique, as decided by ClassesDeContasAPagarManager.
        /// Read-only.
        /// </summary>
        public bool UnicoNomeDeClasseDeContaAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return ClassesDeContasAPagarManager.IsUniqueClasseDeContaAPagarNome(classeDTO);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ClassesDeContasAPagarDTO.ClasseDTO SalvaClasseDeContaAPagar(string sessionId, ClassesDeContasAPagarDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The operation is decided before the save because the save replaces classeDTO
                // with a copy that carries the assigned IdClasse.
                var operacao = classeDTO.IdClasse == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                classeDTO = ClassesDeContasAPagarManager.SaveClasseDeContaAPagar(classeDTO);
                new TransacaoRealizadaService().Salva(sessionId, "CLASSES DE CONTAS A PAGAR", operacao, classeDTO.IdClasse);

                WorkingUnit.CommitTransaction();
                return classeDTO;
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

        #region Classes de Contas a Receber

        /// <summary>
        /// Returns the full receivable classes form from the static ClassesDeContasAReceberManager.
        /// </summary>
        public ClassesDeContasAReceberDTO CarregaFormularioDeClassesDeContasAReceber(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return ClassesDeContasAReceberManager.GetDTO();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a receivable class through the static manager and audits it under "CLASSES DE
        /// CONTAS A RECEBER".
        /// </summary>
        public bool ExcluiClassesDeContasAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                ClassesDeContasAReceberManager.DeleteClasseDeContaAReceber(classeDTO);
                new TransacaoRealizadaService().Salva(sessionId, "CLASSES DE CONTAS A RECEBER", "EXCLUSÃO", classeDTO.IdClasse);

                WorkingUnit.CommitTransaction();
                return true;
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
        /// Tells whether the receivable class name is unique, as decided by the manager. Read-only.
        /// </summary>
        public bool UnicoNomeDeClasseDeContaAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return ClassesDeContasAReceberManager.IsUniqueClasseDeContaAReceberNome(classeDTO);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ClassesDeContasAReceberDTO.ClasseDTO SalvaClasseDeContaAReceber(string sessionId, ClassesDeContasAReceberDTO.ClasseDTO classeDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Inclusion or alteration is decided from IdClasse before saving, for the same
                // reason as with payable classes.
                var operacao = classeDTO.IdClasse == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                classeDTO = ClassesDeContasAReceberManager.SaveClasseDeContaAReceber(classeDTO);
                new TransacaoRealizadaService().Salva(sessionId, "CLASSES DE CONTAS A RECEBER", operacao, classeDTO.IdClasse);

                WorkingUnit.CommitTransaction();
                return classeDTO;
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

        #region RemessaBoleto

        /// <summary>
        /// Asks ContasAPagarManager whether the payment of this financial movement is a
        /// consolidated one. Read-only.
        /// </summary>
        public bool IsPagamentoConsolidado(string sessionId, int idMovimentacaoFinanceira)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAPagarManager().IsPagamentoConsolidado(idMovimentacaoFinanceira);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds a payment proposal from a CNAB 240 return file without writing anything. No
        /// transaction is opened. Validation results go into each payment's MensagemDeErro instead
        /// of throwing, so the caller can show every problem at once.
        /// </summary>
        public PagamentoDeTitulosDTO GeraPagamentoDeTitulosUsandoArquivoDeRetornoBancario(string sessionId, string[] arquivo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();

                // The raw lines of the return file are parsed into a remittance object that is
                // used below for the header date, the authorization id and the per-supplier and
                // per-title records.
                var remessa = new RemessaDePagamentosDeserializer().DeserializaCnab240(arquivo);
                // The return file carries the id of the payment authorization that produced the
                // remittance. Every title and supplier in the result comes from that
                // authorization, not from the file.
                var autorizacao = repositorio.AutorizacoesDePagamento.Consulta(remessa.IdAutorizacaoDePagamento);
                if (autorizacao == null) throw new Exception($"Autorização de pagamento {remessa.IdAutorizacaoDePagamento} não encontrada!");
                autorizacao.Repositorio = repositorio;

                // The payment date is the generation date of the file header. IdEmpresa comes from
                // the first payable of the authorization, so an authorization with no payables
                // throws here, and the paying company comes from the authorization's checking
                // account.
                var pagamentoDeTitulos = new PagamentoDeTitulosDTO
                {
                    DataDePagamento = remessa.Cabecalho.DataEHoraDaGeracao.Date,
                    IdContaSacada = autorizacao.IdContaCorrente,
                    IdEmpresa = autorizacao.ContasAPagar.First().IdEmpresa,
                    IdEmpresaPagadora = autorizacao.ContaCorrente.IdEmpresa,
                    IsArquivoDePagamentos = true,
                    Favorecidos = new List<PagamentoDeTitulosDTO.Favorecido>(),
                    FormaDePagamento = "CNAB",
                    Pagamentos = new List<PagamentoDeTitulosDTO.Pagamento>(),
                    TitulosPagos = new ContasAPagarManager().Lista(autorizacao.IdsContasAPagar),
                    ClassificacaoDesconto = new PagamentoDeTitulosDTO.ClassificacaoContabil { Referencia = "desconto" },
                    ClassificacaoMulta = new PagamentoDeTitulosDTO.ClassificacaoContabil { Referencia = "multa" },
                    ClassificacaoJuros = new PagamentoDeTitulosDTO.ClassificacaoContabil { Referencia = "juros" },
                    ClassificacaoOutrosAcrescimos = new PagamentoDeTitulosDTO.ClassificacaoContabil { Referencia = "outros acréscimos" },
                    ClassificacaoVariacaoCambial = new PagamentoDeTitulosDTO.ClassificacaoContabil { Referencia = "variação cambial" },
                };

                // One favored party is listed for each supplier of the authorization, with the
                // notification e-mail copied to both Email and EmailOriginal.
                foreach (var favorecido in autorizacao.Fornecedores)
                {
                    var itemFavorecido = new PagamentoDeTitulosDTO.Favorecido
                    {
                        Cnpj = favorecido.Cnpj,
                        Cpf = favorecido.Cpf,
                        Email = favorecido.EmailNotificacaoPagamentos,
                        EmailOriginal = favorecido.EmailNotificacaoPagamentos,
                        IdFornecedor = favorecido.Id,
                        Nome = favorecido.Nome
                    };
                    pagamentoDeTitulos.Favorecidos.Add(itemFavorecido);
                }

                // The agricultural year is chosen by the payment date, and its id is copied into
                // every payment; no year for that date stops the whole proposal.
                var ano = repositorio.AnosAgricolas.ConsultaAno(pagamentoDeTitulos.DataDePagamento);
                if (ano == null) throw new Exception("Ano não encontrado!");
                ano.Repositorio = ano.Repositorio ?? repositorio;

                foreach (var item in autorizacao.Itens)
                {
                    // Fine, other additions and exchange variation are reduced by what earlier
                    // payments of the same title already covered. Example: a fine of 50.00 with
                    // 20.00 paid before leaves 30.00 here. Interest is taken from the provisioned
                    // value, which is also the provision to be written off.
                    var pagamento = new PagamentoDeTitulosDTO.Pagamento
                    {
                        DataVencimento = item.ContaAPagar.DataVencimento,
                        FormaDeCobranca = item.ContaAPagar.FormaDeCobranca,
                        IdAnoAgricola = ano.Id,
                        IdContaAPagar = item.ContaAPagar.Id,
                        IdFornecedor = item.ContaAPagar.IdFornecedor,
                        NomeDoFornecedor = item.ContaAPagar.Fornecedor.Nome,
                        NumeroDocumento = item.ContaAPagar.NumeroDocumento,
                        NumeroParcela = item.ContaAPagar.NumeroParcela,
                        OrigemDaContaAPagar = item.ContaAPagar.Origem,
                        ValorDosJuros = item.ContaAPagar.ValorDosJurosProvisionados,
                        ValorDaMulta = item.ContaAPagar.ValorDaMulta - item.ContaAPagar.Pagamentos.Sum(p => p.ValorDaMulta),
                        ValorDeOutrosAcrescimos = item.ContaAPagar.ValorDeOutrosAcrescimos - item.ContaAPagar.Pagamentos.Sum(p => p.ValorDeOutrosAcrescimos),
                        ValorDaVariacaoCambial = item.ContaAPagar.ValorDaVariacaoCambial - item.ContaAPagar.Pagamentos.Sum(p => p.ValorDaVariacaoCambial),
                        ValorBaixaProvisaoJuros = item.ContaAPagar.ValorDosJurosProvisionados
                    };
                    // The principal is what is left of the authorized amount after the extras.
                    // Example: authorized 1,000.00 with ValorParaPagamento 30.00 gives
                    // ValorPrincipal 970.00. This relies on ValorParaPagamento being computed from
                    // the juros, multa, acréscimos and variação fields set above.
                    pagamento.ValorPrincipal = item.ValorAutorizado - pagamento.ValorParaPagamento;

                    // The second check runs after the first and overwrites its message, so when
                    // both apply only the over-balance message is kept.
                    if (item.ContaAPagar.SaldoAPagar <= 0) pagamento.MensagemDeErro = "Sem saldo a pagar";
                    if (pagamento.ValorParaPagamento > item.ContaAPagar.SaldoAPagar) pagamento.MensagemDeErro = $"Pagamento superior ao saldo a pagar (R$ {item.ContaAPagar.SaldoAPagar:#,##0.00})";

                    pagamentoDeTitulos.Pagamentos.Add(pagamento);
                }

                var isIrpfAtivado = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO");
                if (isIrpfAtivado)
                {
                    // Debits are looked up for all paid titles, and the first one linked to a
                    // rural property decides the property shown on the proposal.
                    var debitos = repositorio.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(pagamentoDeTitulos.IdsTitulosPagos);
                    var debito = debitos.FirstOrDefault(d => d.IdImovelRural.HasValue);
                    // With IRPF active and no debit tied to a rural property, no rural property
                    // is set on the result.
                    if (debito != null)
                    {
                        pagamentoDeTitulos.IdImovelRural = debito.IdImovelRural;
                        pagamentoDeTitulos.NomeDoImovelRural = debito.NomeDoImovelRural;
                    }
                }

                // This query is deferred and is enumerated again by the ToLookup below. That works
                // because it reads only the in-memory list, and the messages set in the loop stay
                // visible.
                var depositos = pagamentoDeTitulos.Pagamentos.Where(p => p.FormaDeCobranca == "Depósito");
                foreach (var deposito in depositos)
                {
                    // A title that already has a balance error is not looked up in the file. It
                    // keeps its first message.
                    if (deposito.MensagemDeErro != null) continue;
                    // Deposit records are found by supplier id, so all deposit titles of one
                    // supplier are checked against the same record of the file.
                    var registroDeposito = remessa.Deposito(deposito.IdFornecedor);
                    // Accepted occurrences are "00" and "AE" after trimming. An empty occurrence
                    // and any other code both become errors, and only an accepted record copies
                    // its effective value into ValorDoDepositoAoFornecedor.
                    if (registroDeposito == null) deposito.MensagemDeErro = "Depósito não encontrado no arquivo de retorno";
                    else if (string.IsNullOrWhiteSpace(registroDeposito.SegmentoA.Ocorrencias)) deposito.MensagemDeErro = "Ocorrência inválida no arquivo de retorno";
                    else if (registroDeposito.SegmentoA.Ocorrencias.Trim() != "00" && registroDeposito.SegmentoA.Ocorrencias.Trim() != "AE") deposito.MensagemDeErro = "Ocorrência(s) " + registroDeposito.SegmentoA.Ocorrencias;
                    else deposito.ValorDoDepositoAoFornecedor = registroDeposito.SegmentoA.ValorEfetivo;
                }

                // Titles are grouped by supplier because the file reports one deposited amount per
                // supplier, which must equal the sum of that supplier's titles.
                var porFornecedor = depositos.ToLookup(p => p.IdFornecedor);
                foreach (var grupo in porFornecedor)
                {
                    // Titles of this supplier that already carry an error are taken out of both
                    // sides before comparing. Example: three titles of 100, 200 and 50, where the
                    // 50 has an error and the file shows 350 deposited; processed is 350 - 50 =
                    // 300 and deposit is 350 - 50 = 300, so they match and no alert is raised.
                    decimal erradoProcessado = grupo.Where(p => p.MensagemDeErro != null).Sum(p => p.ValorParaPagamento);
                    decimal valorProcessado = grupo.Sum(p => p.ValorParaPagamento) - erradoProcessado;
                    // The deposit value is read from the first title of the group only. The loop
                    // above sets ValorDoDepositoAoFornecedor on every title of the supplier that
                    // has no error yet, so the first title carries the file value only when it had
                    // no earlier error.
                    decimal valorDoDeposito = grupo.First().ValorDoDepositoAoFornecedor - erradoProcessado;

                    // When the totals match, the group keeps its messages as they are. When they
                    // differ, every title without an error receives the mismatch message. Titles
                    // that already had an error keep their own message.
                    if (valorProcessado == valorDoDeposito) continue;

                    foreach (var alerta in grupo)
                    {
                        if (alerta.MensagemDeErro != null) continue;
                        alerta.MensagemDeErro = $"Valor do depósito para {alerta.NomeDoFornecedor} difere da soma dos títulos\nDepósito: R$ {valorDoDeposito:#,##0.00}\nTítulos: R$ {valorProcessado:#,##0.00}";
                    }
                }

                // Pix titles get the same checks as deposits, reading the Pix transfer record of
                // the supplier from the file instead of the deposit record.
                var pixes = pagamentoDeTitulos.Pagamentos.Where(p => p.FormaDeCobranca == "Pix");
                foreach (var pix in pixes)
                {
                    if (pix.MensagemDeErro != null) continue;
                    var registroPix = remessa.TransferenciaPix(pix.IdFornecedor);
                    if (registroPix == null) pix.MensagemDeErro = "Pix não encontrado no arquivo de retorno";
                    else if (string.IsNullOrWhiteSpace(registroPix.SegmentoA.Ocorrencias)) pix.MensagemDeErro = "Ocorrência inválida no arquivo de retorno";
                    else if (registroPix.SegmentoA.Ocorrencias.Trim() != "00" && registroPix.SegmentoA.Ocorrencias.Trim() != "AE") pix.MensagemDeErro = "Ocorrência(s) " + registroPix.SegmentoA.Ocorrencias;
                    else pix.ValorDoDepositoAoFornecedor = registroPix.SegmentoA.ValorEfetivo;
                }

                // Pix titles are grouped by supplier and compared with the single value reported
                // for that supplier in the file.
                var porFornecedorPix = pixes.ToLookup(p => p.IdFornecedor);
                foreach (var grupo in porFornecedorPix)
                {
                    // Same netting as for deposits: erroneous titles are subtracted from both the
                    // sum of titles and the value reported for the supplier before the two are
                    // compared.
                    decimal erradoProcessado = grupo.Where(p => p.MensagemDeErro != null).Sum(p => p.ValorParaPagamento);
                    decimal valorProcessado = grupo.Sum(p => p.ValorParaPagamento) - erradoProcessado;
                    decimal valorDoDeposito = grupo.First().ValorDoDepositoAoFornecedor - erradoProcessado;

                    if (valorProcessado == valorDoDeposito) continue;

                    foreach (var alerta in grupo)
                    {
                        if (alerta.MensagemDeErro != null) continue;
                        alerta.MensagemDeErro = $"Valor do pix para {alerta.NomeDoFornecedor} difere da soma dos títulos\nDepósito: R$ {valorDoDeposito:#,##0.00}\nTítulos: R$ {valorProcessado:#,##0.00}";
                    }
                }

                // Boleto titles skip any title that already has an error and are checked only for
                // the presence and occurrence code of their record.
                var boletos = pagamentoDeTitulos.Pagamentos.Where(p => p.FormaDeCobranca == "Boleto");
                foreach (var boleto in boletos)
                {
                    if (boleto.MensagemDeErro != null) continue;
                    var registroBoleto = remessa.Titulo(boleto.IdContaAPagar);
                    // Boletos are matched by the payable id instead of the supplier id. No amount
                    // is compared for them; only the presence of the record and its occurrence
                    // code are checked.
                    if (registroBoleto == null) { boleto.MensagemDeErro = "Título não encontrado no arquivo de retorno"; continue; }
                    if (string.IsNullOrWhiteSpace(registroBoleto.Ocorrencias)) { boleto.MensagemDeErro = "Ocorrência inválida no arquivo de retorno"; continue; }
                    if (registroBoleto.Ocorrencias.Trim() != "00" && registroBoleto.Ocorrencias.Trim() != "AE") { boleto.MensagemDeErro = "Ocorrência(s) " + registroBoleto.Ocorrencias; continue; }
                }

                // Titles with a collection form other than deposit, Pix or boleto get only the
                // balance checks. Nothing is saved: the DTO is returned with its messages for the
                // caller to review.
                return pagamentoDeTitulos;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Cancels a services payment authorization by delegating to
        /// AutorizacaoDePagamentoDeServicosService inside this transaction, passing the session id
        /// on; no audit is written at this level.
        /// </summary>
        public void CancelaAutorizacaoDePagamentoDeServicos(string sessionId, int idAutorizacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new AutorizacaoDePagamentoDeServicosService().CancelaAutorizacao(idAutorizacao, sessionId);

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
}
