/*
 * Exposes the IRPF bookkeeping operations as one service: the IRPF chart of accounts, IRPF entries
 * and the reports built on them, opening balances, exports, fiscal-year closings, accountants and
 * the LCDPR actions. Every public method calls SessionController.ValidateSession first, then
 * WorkingUnit.Init, and WorkingUnit.FinalizeWork runs in a finally block. Read methods hand the
 * filter or id to a Reader or Repository and return its DTO without opening a transaction. Write
 * methods add StartTransaction, load or create business objects on a fresh Repositorio, submit
 * them, record a TransacaoRealizadaService audit entry and commit, or roll back and rethrow on any
 * exception. Account changes also clear the cached IRPF accounts, and the LCDPR methods write
 * through to financial movements, payables, receivables and supplier advances.
 */
using BusinessObjects.exportador;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.IRPF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVik.services
{
    /// <summary>
    /// Declares no fields. Each method creates the repositories, readers and services it uses, so
    /// nothing is kept on the instance between calls.
    /// </summary>
    public class IRPFService : IIRPFService
    {
        #region "Contas de IRPF"

        /// <summary>
        /// Activates or deactivates one IRPF account and returns the account's TimeStamp after the
        /// save, so the caller can hold the current row version.
        /// </summary>
        public byte[] AlteraSituacaoDeContaIRPF(string sessionId,
                                                            int idContaContabil,
                                                            Boolean isAtiva)
        {
            // Validation sits outside the try, so a rejected session throws before Init and never
            // reaches RollbackTransaction or FinalizeWork.
            SessionController.ValidateSession(sessionId);
            try
            {
                // Init binds the working unit to this session before StartTransaction opens the
                // transaction. The repository created next and the audit write both run inside it.
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // The account is read through a separate ContaIRPFRepository with the no-cache
                // lookup. A missing id gives null and stops the call with an exception, which
                // rolls back.
                ContaIRPFBO contaBusiness = new ContaIRPFRepository().ConsultaContaSemUsarCache(idContaContabil);
                if (contaBusiness == null)
                    throw new Exception("Conta não localizada!");
                // The loaded object is pointed at the repositorio that will save it, so Salva and
                // SubmitChanges act on the same repository instance.
                contaBusiness.Repositorio = repositorio;
                contaBusiness.Ativa = isAtiva;
                repositorio.ContasIRPF.Salva(contaBusiness);
                repositorio.SubmitChanges();

                #region Transação realizada

                // The audit record is written inside the same transaction, with the action taken
                // from the flag: true logs ATIVAÇÃO and false logs DESATIVAÇÃO, both keyed by the
                // account id.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "PLANO DE CONTAS PARA IRPF",
                                                        isAtiva ? "ATIVAÇÃO" : "DESATIVAÇÃO",
                                                        idContaContabil);

                #endregion

                // The cache entry is cleared only after the commit succeeds, so the next read of
                // the IRPF account list loads the changed Ativa flag from the database.
                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasIRPF = null;
                return contaBusiness.TimeStamp;
            }
            catch (Exception)
            {
                // Any failure, including the not-found exception above, rolls back the transaction
                // and rethrows the original exception unchanged.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                // FinalizeWork runs on success and on failure, closing the working unit opened by
                // Init.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an IRPF account from the DTO, saves its subordinate accounts, and
        /// returns the same DTO instance with the generated Id, TimeStamp and CodigoReduzido filled
        /// in.
        /// </summary>
        public ContaIRPFDTO SalvaContaIRPF(string sessionId, ContaIRPFDTO contaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // An Id of 0 means a new account, so a blank ContaIRPFBO is created. Any other Id
                // is loaded without the cache, for example Id 15. If no row has that Id, null is
                // returned and the next check throws.
                ContaIRPFBO contaBusiness = contaDTO.Id == 0 ? new ContaIRPFBO() : repositorio.ContasIRPF.ConsultaContaSemUsarCache(contaDTO.Id);
                if (contaBusiness == null)
                    throw new Exception("Conta não encontrada!");
                contaBusiness.Repositorio = repositorio;
                contaBusiness.Atualiza(contaDTO);
                // A reduced code is generated only when all three hold: no code was sent (0), the
                // account is analytic, and automatic numbering is on. A sent nonzero code or a
                // synthetic account keeps the value from Atualiza.
                if (contaBusiness.CodigoReduzido == 0 && !contaBusiness.IsContaSintetica && contaBusiness.IsCodigoReduzidoAutomatico)
                    contaBusiness.CodigoReduzido = contaBusiness.GeraCodigoReduzido();
                // Valida runs after Atualiza and after code generation, so the generated code is
                // part of what gets validated before anything is saved.
                contaBusiness.Valida();
                repositorio.ContasIRPF.Salva(contaBusiness);
                repositorio.SubmitChanges();

                // The account degrees are keyed by Grau. Two degrees with the same Grau would make
                // ToDictionary throw ArgumentException, which rolls the whole save back.
                var graus = repositorio.GrausDeContasContabeis.ListaGraus().ToDictionary(g => g.Grau);

                // After the account itself is submitted, its subordinate accounts at every level
                // are refreshed against the degree table. They are saved and submitted in the same
                // transaction, so either all of them persist or none do.
                contaBusiness.AtualizaContasSubordinadas(graus);
                repositorio.ContasIRPF.Salva(contaBusiness.ContasSubordinadasTodosOsGraus);
                repositorio.SubmitChanges();

                #region Transação realizada

                // The action is chosen from the incoming Id, which is still the caller's value at
                // this point: 0 logs INCLUSÃO, anything else ALTERAÇÃO. The logged id is the saved
                // one.
                new TransacaoRealizadaService().Salva(sessionId,
                                                            "PLANO DE CONTAS PARA IRPF",
                                                            contaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO",
                                                            contaBusiness.Id);

                #endregion

                // These values are copied back after SubmitChanges, so a new account returns with
                // its database Id and any generated reduced code, for example CodigoReduzido 0 in
                // and a generated number out.
                contaDTO.Id = contaBusiness.Id;
                contaDTO.TimeStamp = contaBusiness.TimeStamp;
                contaDTO.CodigoReduzido = contaBusiness.CodigoReduzido;

                // After the commit, only the ContasIRPF entry of the database's cache is cleared.
                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasIRPF = null;
                return contaDTO;
            }
            catch (Exception)
            {
                // On failure the whole cache for the session's database is removed, not just the
                // account list, and the session's NomeDoBancoDeDados selects which one.
                WorkingUnit.RollbackTransaction();
                CacheProvider.RemoveCache(DataAccess.Context.SessionController.GetSession(sessionId).NomeDoBancoDeDados);
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes one IRPF account by id and logs the deletion. The inner try handles rollback and
        /// the outer finally handles FinalizeWork.
        /// </summary>
        public void ExcluiContaIRPF(string sessionId, int idConta)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                // Exceptions from Init onward go through the inner catch, which rolls back and
                // rethrows; the outer finally then still finalizes the work.
                try
                {
                    WorkingUnit.Init(sessionId);
                    WorkingUnit.StartTransaction();
                    Repositorio repositorio = new Repositorio();
                    repositorio.ContasIRPF.Exclui(idConta);
                    repositorio.SubmitChanges();
                    // The cache for the session's database is removed right after SubmitChanges,
                    // before the audit entry and the commit. After the commit, the ContasIRPF
                    // entry is also cleared.
                    DataAccess.Cache.CacheProvider.RemoveCache(SessionController.GetSession(sessionId).NomeDoBancoDeDados);

                    #region Transação realizada

                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "PLANO DE CONTAS PARA IRPF",
                                                            "EXCLUSÃO",
                                                            idConta);

                    #endregion

                    WorkingUnit.CommitTransaction();
                    CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasIRPF = null;
                }
                catch (Exception)
                {
                    WorkingUnit.RollbackTransaction();
                    throw;
                }
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only: Init without a transaction, then the reader's account list is returned as is.
        /// </summary>
        public List<ContaIRPFDTO> ListaContasIRPF(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaIRPFReader().ListaContas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up a single account by its reduced code through the reader. The result is returned
        /// directly, with no null check here.
        /// </summary>
        public ContaIRPFDTO ConsultaContaPeloCodigoReduzido(string sessionId, int codigoReduzido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaIRPFReader().ConsultaContaPeloCodigoReduzido(codigoReduzido);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Runs the repository's import from the management chart into the IRPF chart inside one
        /// transaction, then audits the result.
        /// </summary>
        public void ImportaPlanoDeContasGerencial(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The import and the listing below run on separate ContaIRPFRepository instances,
                // both within the working unit's open transaction.
                new ContaIRPFRepository().ImportaPlanoDeContasGerencial();

                // The ids of every account that ListaContas returns after the import are gathered
                // into one array for a single audit entry.
                var idsConta = (new ContaIRPFRepository().ListaContas()).Select(c => c.Id).ToArray();

                #region Transação realizada

                // One INCLUSÃO audit record carries the whole id array rather than one record per
                // account.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "PLANO DE CONTAS PARA IRPF",
                                                        "INCLUSÃO",
                                                        idsConta);

                #endregion

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                // On failure the import is rolled back and the session database's cache is dropped
                // before the exception is rethrown.
                WorkingUnit.RollbackTransaction();
                CacheProvider.RemoveCache(DataAccess.Context.SessionController.GetSession(sessionId).NomeDoBancoDeDados);
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Lançamentos de IRPF"

        /// <summary>
        /// Returns one IRPF entry read by id. Whatever the reader gives for an unknown id is passed
        /// through unchecked.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamento(string sessionId, int idLancamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LancamentoIRPFReader().ConsultaLancamento(idLancamento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an IRPF entry from the DTO and returns the same DTO with Id and
        /// TimeStamp set from the saved object.
        /// </summary>
        public LancamentoIRPFDTO SalvaLancamento(string sessionId, LancamentoIRPFDTO lancamentoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Id 0 creates a new LancamentoIRPFBO. Otherwise the entry is loaded as a business
                // object, and a missing one throws before anything is changed.
                LancamentoIRPFBO lancamentoBusiness = lancamentoDTO.Id == 0 ? new LancamentoIRPFBO() : repositorio.LancamentosIRPF.ConsultaLancamentoBO(lancamentoDTO.Id);
                if (lancamentoBusiness == null)
                    throw new Exception("Lançamento não encontrado!");
                lancamentoBusiness.Repositorio = repositorio;
                lancamentoBusiness.Atualiza(lancamentoDTO);
                // Valida runs after the DTO values are applied, so the checks see the values that
                // will be saved.
                lancamentoBusiness.Valida();
                repositorio.LancamentosIRPF.Salva(lancamentoBusiness);
                repositorio.SubmitChanges();

                #region Transação realizada

                // INCLUSÃO or ALTERAÇÃO is chosen from the DTO's original Id, while the logged id
                // is the one assigned by the save.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "LANÇAMENTOS IRPF",
                                                        lancamentoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO",
                                                        lancamentoBusiness.Id);

                #endregion

                // The Id and TimeStamp are copied only after SubmitChanges, when the saved entry
                // carries its database values.
                lancamentoDTO.Id = lancamentoBusiness.Id;
                lancamentoDTO.TimeStamp = lancamentoBusiness.TimeStamp;

                WorkingUnit.CommitTransaction();
                return lancamentoDTO;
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
        /// Deletes one IRPF entry after its reference date passes validation, then logs the
        /// deletion.
        /// </summary>
        public void ExcluiLancamento(string sessionId, int idLancamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                try
                {
                    WorkingUnit.Init(sessionId);
                    WorkingUnit.StartTransaction();
                    Repositorio repositorio = new Repositorio();
                    // The entry is loaded only so its reference date can be checked. A missing id
                    // throws before any delete is attempted.
                    LancamentoIRPFBO lancamento = repositorio.LancamentosIRPF.ConsultaLancamentoBO(idLancamento);
                    if (lancamento == null)
                        throw new Exception("Lançamento não encontrado!");
                    lancamento.Repositorio = repositorio;
                    // This check runs before Exclui, so if it throws, the inner catch rolls back
                    // and nothing is deleted or logged.
                    lancamento.ValidaDataDeReferencia();
                    // The delete is issued by id, not through the loaded object.
                    repositorio.LancamentosIRPF.Exclui(idLancamento);
                    repositorio.SubmitChanges();

                    #region Transação realizada

                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "LANÇAMENTOS IRPF",
                                                            "EXCLUSÃO",
                                                            idLancamento);

                    #endregion

                    WorkingUnit.CommitTransaction();
                }
                catch (Exception)
                {
                    WorkingUnit.RollbackTransaction();
                    throw;
                }
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

        }

        #endregion

        #region "Demonstrativo de resultado de IRPF"

        /// <summary>
        /// Builds the IRPF income statement for the given filter through the reader. No transaction
        /// is opened because nothing is written.
        /// </summary>
        public DemonstrativoDeResultadoIRPFDTO GeraDemonstrativoDeResultadoParaIRPF(string sessionId, FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DemonstrativoDeResultadoIRPFReader().MontaDemonstrativo(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Razão de IRPF"

        /// <summary>
        /// Returns the IRPF ledger for the filter. The reader receives the filter unchanged and the
        /// working unit is closed afterwards.
        /// </summary>
        public RazaoIRPFDTO ConsultaRazaoParaIRPF(string sessionId, FiltroDoRazaoIRPFDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RazaoIRPFReader().ConsultaRazao(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Livro Razão de IRPF"

        /// <summary>
        /// Builds the IRPF general-ledger book for the filter, read-only under the session's
        /// working unit.
        /// </summary>
        public LivroRazaoIRPFDTO ConsultaLivroRazaoParaIRPF(string sessionId, FiltroDoLivroRazaoIRPFDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LivroRazaoIRPFReader().MontaLivroRazao(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Livro Diário de IRPF"

        /// <summary>
        /// Builds the IRPF journal book for the filter, read-only under the session's working unit.
        /// </summary>
        public LivroDiarioIRPFDTO ConsultaLivroDiarioParaIRPF(string sessionId, FiltroDoLivroDiarioIRPFDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LivroDiarioIRPFReader().MontaLivroDiario(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Saldos iniciais de IRPF"

        /// <summary>
        /// Lists the opening IRPF balances for one company through the repository, without a
        /// transaction.
        /// </summary>
        public SaldosIniciaisIRPFContainerDTO ListaSaldosIniciaisIRPF(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new SaldoInicialIRPFRepository().ListaSaldos(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves the whole container of opening balances in one transaction and audits it once.
        /// </summary>
        public void SalvaSaldosIniciaisIRPF(string sessionId, SaldosIniciaisIRPFContainerDTO container)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // SalvaSaldos receives the full container, so every balance in it is written under
                // the same transaction and rolled back together on error.
                new SaldoInicialIRPFRepository().SalvaSaldos(container);

                #region Transação realizada

                // This audit entry is keyed by the company's name from the container, not by a
                // numeric id.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "SALDOS INICIAIS IRPF",
                                                        "ALTERAÇÃO",
                                                        container.NomeDaEmpresa);

                #endregion

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                // Besides the rollback, the cache of the session's database is removed before the
                // exception propagates.
                CacheProvider.RemoveCache(DataAccess.Context.SessionController.GetSession(sessionId).NomeDoBancoDeDados);
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Retroativos de IRPF"

        /// <summary>
        /// Generates retroactive IRPF entries from dataInicial inside one transaction. This method
        /// writes no audit record.
        /// </summary>
        public void GeraLancamentosRetroativos(string sessionId, DateTime dataInicial)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // All generated entries are committed together, and any exception during
                // generation rolls every one of them back.
                new GeradorDeLancamentosRetroativosIRPF().GeraLancamentos(dataInicial);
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

        #region "Conciliação do financeiro com IRPF"

        /// <summary>
        /// Reads the reconciliation between the given current accounts and IRPF, with both date
        /// bounds nullable and passed through unchanged.
        /// </summary>
        public ConciliacaoFinanceiroIRPFDTO ConsultaConciliacaoFinanceiroIRPF(string sessionId, IEnumerable<int> idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ConciliacaoFinanceiroIRPFReader().ConsultaConciliacao(idsContasCorrentes, dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion

        #region "Exportação de IRPF"

        /// <summary>
        /// Lists a company's past IRPF exports through the reader.
        /// </summary>
        public ExportacoesIRPFDTO ListaExportacoesIRPF(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ExportacaoIRPFReader().ListaExportacoes(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Runs the exporter chosen by the export's accounting-system name, saves the returned
        /// export and audits it, all in one transaction.
        /// </summary>
        public ExportacaoIRPFDTO ExportaLancamentos(string sessionId, ExportacaoIRPFDTO exportacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();

                // The name is trimmed and upper-cased with the current culture before an exact
                // comparison, so surrounding spaces and letter case don't matter, but a name typed
                // without its accent does not match a case. A null name throws here and rolls
                // back.
                switch (exportacao.SistemaDeContabilidade.Trim().ToUpper())
                {
                    // The exporter returns an export DTO, which replaces the local variable, so
                    // the save and the return below use the exporter's result.
                    case "DOMÍNIO":
                        exportacao = new ExportadorDeIRPFDominio().Exporta(exportacao);
                        break;
                    case "DALNOVIO":
                        exportacao = new ExportadorDeIRPFDalnovio().Exporta(exportacao);
                        break;
                    default:
                        // Any other name stops the call before anything is saved, and the catch
                        // rolls back.
                        throw new Exception("Layout não suportado!");
                }

                // The export is saved after Exporta, so the Id logged below and returned is the
                // one set by the save.
                repositorio.ExportacoesIRPF.SalvaExportacao(exportacao);
                repositorio.SubmitChanges();

                #region Transação realizada

                // The audit entry is written with the saved export's Id.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO IRPF",
                                                        "EXPORTAÇÃO",
                                                        exportacao.Id);

                #endregion

                WorkingUnit.CommitTransaction();
                return exportacao;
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
        /// Returns the company's most recent IRPF export as the reader resolves it.
        /// </summary>
        public ExportacaoIRPFDTO ConsultaUltimaExportacao(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ExportacaoIRPFReader().ConsultaUltimaExportacao(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Stores an export DTO as given, without running any exporter, and logs it under the same
        /// EXPORTAÇÃO action as ExportaLancamentos.
        /// </summary>
        public ExportacaoIRPFDTO SalvaExportacaoIRPF(string sessionId, ExportacaoIRPFDTO exportacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Id, like in the other save methods, is read for the audit only after
                // SubmitChanges.
                repositorio.ExportacoesIRPF.SalvaExportacao(exportacao);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO IRPF",
                                                        "EXPORTAÇÃO",
                                                        exportacao.Id);

                #endregion

                WorkingUnit.CommitTransaction();
                return exportacao;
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
        /// Deletes several IRPF exports in one transaction, so a failure on any id keeps them all.
        /// </summary>
        public void ExcluiExportacoesIRPF(string sessionId, List<int> idsExportacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // The whole id list is passed in one call and submitted once.
                repositorio.ExportacoesIRPF.ExcluiExportacoes(idsExportacoes);
                repositorio.SubmitChanges();

                #region Transação realizada

                // A single EXCLUSÃO audit record carries every requested id, taken from the list
                // as it was passed in.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO IRPF",
                                                        "EXCLUSÃO",
                                                        idsExportacoes.ToArray());

                #endregion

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

        #region "Anos Exercício"

        /// <summary>
        /// Lists the fiscal-year closings recorded for the given year.
        /// </summary>
        public List<EncerramentoDeExercicioIRPFDTO> ListaEncerramentosDeExercicio(string sessionId, int ano)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new EncerramentoDeExercicioIRPFReader().ListaEncerramentos(ano);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the entry the reader builds to close the given year for the company, read-only.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoParaEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LancamentoIRPFReader().ConsultaLancamentoParaEncerramentoDeExercicio(ano, idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the closing entry already posted for the year and company, or whatever the
        /// reader gives when none exists.
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LancamentoIRPFReader().ConsultaLancamentoDeEncerramentoDeExercicio(ano, idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Undoes a year closing by deleting its closing IRPF entry, after checking that the
        /// company and the entry both exist.
        /// </summary>
        public void ReverteEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();

                // The company is loaded to require that it exists and to supply its name for the
                // audit entry.
                EmpresaBO empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null)
                    throw new Exception("Empresa não encontrada!");
                // The repository is only filled in when the loaded company has none, so an
                // existing one is kept.
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                // The closing entry is found through the reader within the same working unit. No
                // entry means the year was never closed, and the call throws before deleting
                // anything.
                LancamentoIRPFDTO lancamentoEncerramento = new LancamentoIRPFReader().ConsultaLancamentoDeEncerramentoDeExercicio(ano, idEmpresa);
                if (lancamentoEncerramento == null)
                    throw new Exception("Ano exercício ainda não encerrado!");
                // Only the closing entry's id from the DTO is needed for the delete.
                repositorio.LancamentosIRPF.Exclui(lancamentoEncerramento.Id);
                repositorio.SubmitChanges();

                #region Transação realizada

                // The audit entry records the year and the company name instead of an entity id.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "ANOS EXERCÍCIO",
                                                        "REVERSÃO DO ENCERRAMENTO",
                                                        ano, empresa.Nome);

                #endregion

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

        #region "Exportações de e-Financeira"

        /// <summary>
        /// Lists a company's EFD exports through the reader.
        /// </summary>
        public ExportacoesEFDDTO ListaExportacoesEFD(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ExportacaoEFDReader().ListaExportacoes(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds an EFD export through ExportacaoEFDService, saves its result and audits it in one
        /// transaction.
        /// </summary>
        public ExportacaoEFDDTO ExportaLancamentosEFD(string sessionId, ExportacaoEFDDTO exportacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();

                // The service's result replaces the incoming DTO, so what is saved and returned is
                // the generated export.
                exportacao = new ExportacaoEFDService().Exporta(exportacao);

                repositorio.ExportacoesEFD.SalvaExportacao(exportacao);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO EFD",
                                                        "EXPORTAÇÃO",
                                                        exportacao.Id);

                #endregion

                WorkingUnit.CommitTransaction();
                return exportacao;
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
        /// Persists an EFD export as given, without generating it, and logs an EXPORTAÇÃO action
        /// with the saved Id.
        /// </summary>
        public ExportacaoEFDDTO SalvaExportacaoEFD(string sessionId, ExportacaoEFDDTO exportacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                repositorio.ExportacoesEFD.SalvaExportacao(exportacao);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO EFD",
                                                        "EXPORTAÇÃO",
                                                        exportacao.Id);

                #endregion

                WorkingUnit.CommitTransaction();
                return exportacao;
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
        /// Deletes the listed EFD exports in one transaction and logs them as one EXCLUSÃO record.
        /// </summary>
        public void ExcluiExportacoesEFD(string sessionId, List<int> idsExportacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                repositorio.ExportacoesEFD.ExcluiExportacoes(idsExportacoes);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "EXPORTAÇÃO EFD",
                                                        "EXCLUSÃO",
                                                        idsExportacoes.ToArray());

                #endregion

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

        #region "Contabilistas"

        /// <summary>
        /// Lists every accountant through the reader.
        /// </summary>
        public List<ContabilistaDTO> ListaContabilistas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContabilistaReader().ListaContabilistas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one accountant by id as read by the reader.
        /// </summary>
        public ContabilistaDTO ConsultaContabilista(string sessionId, int idContabilista)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContabilistaReader().ConsultaContabilista(idContabilista);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an accountant and returns its Identificador rather than the DTO.
        /// </summary>
        public IdentificadorDTO SalvaContabilista(string sessionId, ContabilistaDTO contabilistaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Id 0 creates a new accountant. Otherwise it is loaded, and a missing one throws
                // before Atualiza runs. No separate Valida call is made here before saving.
                ContabilistaBO contabilistaBusiness = contabilistaDTO.Id == 0 ? new ContabilistaBO() : repositorio.Contabilistas.ConsultaContabilista(contabilistaDTO.Id);
                if (contabilistaBusiness == null)
                    throw new Exception("Contabilista não encontrado!");
                contabilistaBusiness.Repositorio = repositorio;
                contabilistaBusiness.Atualiza(contabilistaDTO);
                repositorio.Contabilistas.SalvaContabilista(contabilistaBusiness);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "CONTABILISTAS",
                                                        contabilistaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO",
                                                        contabilistaBusiness.Id);

                #endregion

                WorkingUnit.CommitTransaction();
                // The identifier is read after the commit, from the object whose Id was set by
                // SubmitChanges.
                return contabilistaBusiness.Identificador;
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
        /// Deletes one accountant by id and logs the deletion in the same transaction.
        /// </summary>
        public void ExcluiContabilista(string sessionId, int idContabilista)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                repositorio.Contabilistas.ExcluiContabilista(idContabilista);
                repositorio.SubmitChanges();

                #region Transação realizada

                new TransacaoRealizadaService().Salva(sessionId,
                                                        "CONTABILISTAS",
                                                        "EXCLUSÃO",
                                                        idContabilista);

                #endregion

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

        #region "LCDPR"

        /// <summary>
        /// Returns the LCDPR data for the filter through the reader.
        /// </summary>
        public LCDPRDTO ConsultaLCDPR(string sessionId, FiltroDoLCDPRDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LCDPRReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Links selected IRPF entries to one customer or supplier. Entries that came from a
        /// financial movement are linked through the movement, and its accounting entry is
        /// rewritten and re-posted. Entries with no origin get the customer or supplier on their
        /// non-bank partidas. Everything runs in one transaction.
        /// </summary>
        public void VinculaLancamentosDoLCDPRaClienteFornecedor(string sessionId, IEnumerable<int> idsLancamentos, int idClienteFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();

                // At most 2000 ids are accepted. The count is taken on the enumerable before any
                // entry is loaded, and again near the end.
                if (idsLancamentos.Count() > 2000)
                    throw new Exception("Operação permitida para no máximo 2.000 lançamentos!");

                // Lista may return fewer entries than ids were sent. Only an empty result throws
                // here, and a shortfall is caught by the count check later.
                List<LancamentoIRPFBO> lancamentosIRPF = repositorio.LancamentosIRPF.Lista(idsLancamentos);
                if (!lancamentosIRPF.Any())
                    throw new Exception("Lançamento(s) não encontrado(s)!");
                // The loaded entries are passed to Associa on this repositorio before their
                // accounting origins are read.
                repositorio.Associa(lancamentosIRPF);

                // IdOrigem holds the id of the accounting entry an IRPF entry came from. Those ids
                // are collected once each, and entries without an origin are kept aside for the
                // avulso branch.
                List<int> idsLancamentosContabeis = lancamentosIRPF
                                                        .Where(l => l.IdOrigem.HasValue)
                                                        .Select(l => l.IdOrigem.Value)
                                                        .Distinct()
                                                        .ToList();

                List<LancamentoContabilBO> lancamentosContabeis = repositorio.LancamentosContabeis.Lista(idsLancamentosContabeis);
                repositorio.Associa(lancamentosContabeis);

                var clienteFornecedor = repositorio.ClientesFornecedores.Consulta(idClienteFornecedor);
                if (clienteFornecedor == null)
                    throw new Exception("Cliente/fornecedor não encontrado!");
                // The repository is only assigned when the loaded customer or supplier has none.
                clienteFornecedor.Repositorio = clienteFornecedor.Repositorio ?? repositorio;

                #region Vinculando os lançamentos que transitaram por movimentação financeira ao cliente/fornecedor

                // Only accounting entries whose Origem is MovimentacaoFinanceira contribute a
                // movement id. This list is not de-duplicated.
                List<int> idsMovimentacoesParaVincular = lancamentosContabeis.
                                                            Where(l => l.Origem == "MovimentacaoFinanceira").
                                                            Select(l => l.IdOrigem).
                                                            ToList();

                if (idsMovimentacoesParaVincular.Any())
                {
                    List<MovimentacaoFinanceiraBO> movimentacoes = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesIdentificadas(idsMovimentacoesParaVincular);
                    // Every movement id must load. If, for example, 4 ids are sent and 3 come
                    // back, the call throws and rolls back.
                    if (movimentacoes.Count != idsMovimentacoesParaVincular.Count)
                        throw new Exception("Uma ou mais movimentações não foram encontradas!");

                    repositorio.Associa(movimentacoes);

                    // For each movement, the link is saved, then its accounting entry's history is
                    // rebuilt and the entry is re-posted to IRPF.
                    foreach (var movimentacao in movimentacoes)
                    {
                        movimentacao.VinculaClienteFornecedor(clienteFornecedor);
                        repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao);

                        // Submitting on each pass comes before the accounting entry is looked up
                        // by origin and movement id. A movement with no accounting entry throws
                        // and undoes the whole call.
                        repositorio.SubmitChanges();
                        LancamentoContabilBO lancamentoContabilRelacionado = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", movimentacao.Id);
                        if (lancamentoContabilRelacionado == null)
                            throw new Exception($"Lançamento contábil da movimentação {movimentacao.Id} não encontrado!");
                        // ENTRADA movements read RECEBIDO DE and all others PAGO A. For a customer
                        // N and a description D, the result is "RECEBIDO DE N REF. D" or "PAGO A N
                        // REF. D".
                        string novoHistorico = (movimentacao.Natureza == "ENTRADA" ? "RECEBIDO DE" : "PAGO A") + " " + clienteFornecedor.Nome + " REF. " + movimentacao.Descricao;
                        lancamentoContabilRelacionado.Repositorio = repositorio;
                        lancamentoContabilRelacionado.Historico = novoHistorico;
                        repositorio.LancamentosContabeis.Salva(lancamentoContabilRelacionado);
                        // Contabiliza is given the shared repositorio, so the re-posting of the
                        // changed accounting entry joins the same transaction.
                        new LancamentoIRPFService(repositorio).Contabiliza(lancamentoContabilRelacionado);
                    }
                }

                #endregion

                #region Vinculando os lançamentos avulsos ao cliente/fornecedor

                // Entries without an origin are the avulso ones, and they are changed directly
                // instead of through a movement.
                List<LancamentoIRPFBO> lancamentosParaVincular = lancamentosIRPF
                                                                    .Where(l => !l.IdOrigem.HasValue)
                                                                    .ToList();

                if (lancamentosParaVincular.Any())
                {
                    var contasCorrentes = repositorio.ContasCorrentes.ListaContas();
                    repositorio.Associa(contasCorrentes);
                    // Builds a lookup of the IRPF account ids that sit behind current accounts'
                    // ledger accounts. The key and value are the same id, so it acts as a set.
                    // Current accounts with no ledger account or no IRPF account are left out.
                    Dictionary<int, int> idsContasIRPFVinculadasAConta = contasCorrentes
                                                                            .Where(c => c.ContaContabil != null && c.ContaContabil.IdContaIRPF != null)
                                                                            .Select(c => c.ContaContabil.IdContaIRPF.Value)
                                                                            .Distinct()
                                                                            .ToDictionary(c => c, c => c);

                    foreach (var lancamento in lancamentosParaVincular)
                    {
                        foreach (var partida in lancamento.Partidas)
                        {
                            // Partidas posted to a current account's IRPF account are skipped, so
                            // only the counterpart side receives the customer or supplier.
                            if (idsContasIRPFVinculadasAConta.ContainsKey(partida.IdContaIRPF))
                                continue;

                            partida.IdClienteFornecedor = clienteFornecedor.Id;
                            // The prefix is chosen again each time a partida is assigned. It
                            // becomes RECEBIDO DE as soon as any credit holds a customer or
                            // supplier, otherwise PAGO A. For example, an expense debit paid from
                            // a bank credit gets "PAGO A N", while a bank debit against a revenue
                            // credit ends as "RECEBIDO DE N". The history carries no REF suffix.
                            string textoPreffixo = lancamento.Creditos.Any(c => c.IdClienteFornecedor != null) ? "RECEBIDO DE" : "PAGO A";
                            lancamento.Historico = textoPreffixo + " " + clienteFornecedor.Nome;
                        }
                    }

                    // All changed avulso entries are saved together, and the final SubmitChanges
                    // below writes them.
                    repositorio.LancamentosIRPF.Salva(lancamentosParaVincular);
                }

                #endregion

                // Each selected id must be covered by a movement or an avulso entry. For example,
                // 5 ids with 3 from movements, 1 avulso and 1 from another origin give 4, which is
                // below 5, so the call throws and the earlier per-movement submits roll back with
                // the transaction.
                int qtdOperacoesRealizadas = idsMovimentacoesParaVincular.Count + lancamentosParaVincular.Count;
                if(qtdOperacoesRealizadas < idsLancamentos.Count())
                    throw new Exception("Para esta operação, selecione apenas lançamentos que transitaram pela movimentação financeira ou lançamentos avulsos!");

                // This submit runs only after the coverage check passes.
                repositorio.SubmitChanges();

                #region Transação realizada

                // The audit entry lists the movement ids and a text naming the linked customer or
                // supplier by id and name.
                new TransacaoRealizadaService().Salva(sessionId,
                                                        "MOVIMENTAÇÃO FINANCEIRA",
                                                        "ALTERAÇÃO",
                                                        idsMovimentacoesParaVincular,
                                                        string.Format("Vinculou ao fornecedor {0} - {1}", clienteFornecedor.Id, clienteFornecedor.Nome));

                #endregion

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
        /// Sets one document-type code on the records behind the selected IRPF entries: financial
        /// movements, payables, receivables and supplier-advance movements. Each group is saved,
        /// submitted and audited in turn inside a single transaction.
        /// </summary>
        public void AtribuiTipoDeDocumentoALancamentosDoLCDPR(string sessionId, IEnumerable<int> idsLancamentos, int codigoDoTipoDeDocumento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // The type is looked up only to get a name for the audit text. If Tipo returns
                // null, explicacao is null, the logs end after the fixed words, and the code
                // itself is still assigned.
                var tipo = Constants.VO.TipoDeDocumentoLCDPRVO.Tipo(codigoDoTipoDeDocumento);
                string explicacao = tipo?.Nome;

                // Same cap as in the linking method: more than 2000 ids are refused before any
                // entry is loaded.
                if (idsLancamentos.Count() > 2000)
                    throw new Exception("Operação permitida para no máximo 2.000 lançamentos!");

                var lancamentosIRPF = repositorio.LancamentosIRPF.Lista(idsLancamentos);
                if (!lancamentosIRPF.Any())
                    throw new Exception("Lançamento(s) não encontrado(s)!");
                repositorio.Associa(lancamentosIRPF);

                // Accounting entries the IRPF entries came from directly are collected once each,
                // as in the linking method.
                List<int> idsLancamentosContabeis = lancamentosIRPF
                                                       .Where(l => l.IdOrigem.HasValue)
                                                       .Select(l => l.IdOrigem.Value)
                                                       .Distinct()
                                                       .ToList();

                // TestaOrigem adds the accounting entries of each IRPF entry's provisions, so
                // records reached through a provision are updated too.
                var idsLancamentosContabeisDeProvisoes = TestaOrigem(ref lancamentosIRPF);
                // Union yields each accounting-entry id once, whether it came from an origin, a
                // provision or both.
                var idsLancamentosContabeisTotais = idsLancamentosContabeis.Union(idsLancamentosContabeisDeProvisoes).Distinct().ToList();

                List<LancamentoContabilBO> lancamentosContabeis = repositorio.LancamentosContabeis.Lista(idsLancamentosContabeisTotais);
                repositorio.Associa(lancamentosContabeis);

                #region Populando ids que transitaram

                // Each group collects the distinct origin ids of one Origem value. Accounting
                // entries with any other Origem are not updated by this method.
                List<int> idsMovimentacoesParaAtualizar = lancamentosContabeis.
                                                            Where(l => l.Origem == "MovimentacaoFinanceira").
                                                            Select(l => l.IdOrigem).
                                                            Distinct().
                                                            ToList();

                List<int> idsContasPagarParaAtualizar = lancamentosContabeis.
                                                            Where(l => l.Origem == "ContasAPagar").
                                                            Select(l => l.IdOrigem).
                                                            Distinct().
                                                            ToList();

                List<int> idsContasReceberParaAtualizar = lancamentosContabeis.
                                                            Where(l => l.Origem == "ContasAReceber").
                                                            Select(l => l.IdOrigem).
                                                            Distinct().
                                                            ToList();

                List<int> idsAdiantamentosFornecedorParaAtualizar = lancamentosContabeis.
                                                                        Where(l => l.Origem == "Adiantamento").
                                                                        Select(l => l.IdOrigem).
                                                                        Distinct().
                                                                        ToList();

                // The coverage count is the number of distinct records to update, not the number
                // of entries. For example, ids 10, 11 and 12 all coming from payable 7 give a
                // count of 1, which is below 3.
                int qtdOperacoesRealizadas = idsMovimentacoesParaAtualizar.Count +
                                             idsContasPagarParaAtualizar.Count +
                                             idsContasReceberParaAtualizar.Count +
                                             idsAdiantamentosFornecedorParaAtualizar.Count;

                #endregion

                // This check comes before any write, so a selection with too few originating
                // records changes nothing.
                if (qtdOperacoesRealizadas < idsLancamentos.Count())
                    throw new Exception("Para esta operação, selecione apenas itens originados em lançamentos avulsos na movimentação financeira ou em contas a pagar/receber!");

                #region Atualizações em movimentações financeiras

                // Each group is written and submitted in its own step with its own audit entry. A
                // later failure still rolls back earlier groups, because all of them share the one
                // transaction.
                if (idsMovimentacoesParaAtualizar.Any())
                {
                    var movimentacoes = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesIdentificadas(idsMovimentacoesParaAtualizar);

                    foreach (var movimentacao in movimentacoes)
                    {
                        movimentacao.CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento;
                    }

                    // The changed movements are saved as a batch and then submitted before the
                    // audit entry is written.
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoes);

                    repositorio.SubmitChanges();
                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "MOVIMENTAÇÃO FINANCEIRA",
                                                            "ALTERAÇÃO",
                                                            idsMovimentacoesParaAtualizar,
                                                            "Atribuiu tipo de documento " + explicacao);
                }

                #endregion

                #region Atualizações em contas a pagar

                // Payables found through ContasAPagar origins receive the code and are logged
                // under CONTAS A PAGAR.
                if (idsContasPagarParaAtualizar.Any())
                {
                    var contasAPagar = repositorio.ContasAPagar.Lista(idsContasPagarParaAtualizar);

                    foreach (var conta in contasAPagar)
                    {
                        conta.CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento;
                    }

                    repositorio.ContasAPagar.Salva(contasAPagar);

                    repositorio.SubmitChanges();
                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "CONTAS A PAGAR",
                                                            "ALTERAÇÃO",
                                                            idsContasPagarParaAtualizar,
                                                            "Atribuiu tipo de documento " + explicacao);
                }

                #endregion

                #region Atualizações em contas a receber

                // Receivables found through ContasAReceber origins receive the code and are logged
                // under CONTAS A RECEBER.
                if (idsContasReceberParaAtualizar.Any())
                {
                    var contasAReceber = repositorio.ContasAReceber.Lista(idsContasReceberParaAtualizar);

                    foreach (var conta in contasAReceber)
                    {
                        conta.CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento;
                    }

                    repositorio.ContasAReceber.Salva(contasAReceber);

                    repositorio.SubmitChanges();
                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "CONTAS A RECEBER",
                                                            "ALTERAÇÃO",
                                                            idsContasReceberParaAtualizar,
                                                            "Atribuiu tipo de documento " + explicacao);
                }

                #endregion

                #region Atualizações em adiantamentos de fornecedores

                // Adiantamento origins hold advance ids, and the movements of those advances are
                // the records that receive the code.
                if (idsAdiantamentosFornecedorParaAtualizar.Any())
                {
                    // The advances' financial movements are loaded from their ids and updated like
                    // ordinary movements, with the audit entry logged under MOVIMENTAÇÃO
                    // FINANCEIRA.
                    var movimentacoes = repositorio.MovimentacoesFinanceiras.ListaMovimentacoesDosAdiantamentosAFornecedores(idsAdiantamentosFornecedorParaAtualizar);

                    foreach (var movimentacao in movimentacoes)
                    {
                        movimentacao.CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento;
                    }

                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoes);

                    repositorio.SubmitChanges();
                    new TransacaoRealizadaService().Salva(sessionId,
                                                            "MOVIMENTAÇÃO FINANCEIRA",
                                                            "ALTERAÇÃO",
                                                            idsMovimentacoesParaAtualizar,
                                                            "Atribuiu tipo de documento " + explicacao);
                }

                #endregion

                // The commit covers every group written above. An exception before this point
                // undoes all of them.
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
        /// Flattens the provision accounting-entry ids of every given IRPF entry into one list, in
        /// entry order, with any duplicates kept. The list passed by ref is only read here.
        /// </summary>
        private static List<int> TestaOrigem(ref List<LancamentoIRPFBO> lancamentosIRPF)
        {
            var idsLancamentosContabeisDeProvisoes = new List<int>();
            foreach (var lancamentoIRPF in lancamentosIRPF)
                idsLancamentosContabeisDeProvisoes.AddRange(lancamentoIRPF.IdsLancamentosProvisao);

            return idsLancamentosContabeisDeProvisoes;
        }


        #endregion
    }
}
