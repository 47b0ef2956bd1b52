/*
 * Runs finance operations for receivables, advance accounts and supplier advances as
 * session-checked service calls. Every public method validates the session id, opens a working
 * unit with WorkingUnit.Init and releases it in a finally block with FinalizeWork. Read methods
 * hand off to a reader, DAO, repository or manager and return what it gives back. Write methods
 * also wrap their work between StartTransaction and CommitTransaction, write an audit record
 * through TransacaoRealizadaService just before committing, and on any exception roll back and
 * rethrow. Writes go through a fresh Repositorio whose SubmitChanges is called between steps, so
 * ids assigned on save can be read by later steps such as accounting entries, foreign-currency
 * documents and stock movements.
 */
using BusinessObjects.manager;
using BusinessObjects.service;
using Constants.VO;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.entity;
using Domain.Estoques;
using Domain.Evento;
using Domain.Financeiro;
using Domain.IRPF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVik.services
{
    /// <summary>
    /// Holds no fields: each call builds its own readers, managers and Repositorio instances, so no
    /// state is kept on this object between calls.
    /// </summary>
    public class FinanceiroService2 : IFinanceiroService2
    {
        /// <summary>
        /// Read-only lookup of the receivables linked to a source name and source id. No
        /// transaction is started, and FinalizeWork still runs when the reader throws.
        /// </summary>
        public ContasAReceberDeOrigemIdentificadaDTO ConsultaContasAReceberDeOrigemIdentificada(string sessionId, string origem, int idOrigem)
        {
            // Session validation sits outside the try, so if it throws, Init has not run and
            // FinalizeWork is skipped too. Every method below repeats this shape.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberReader().ConsultaContasAReceberDeOrigemIdentificada(origem, idOrigem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The id sequence is turned into a list with ToList before it reaches the manager, so a
        /// lazily built sequence from the caller is enumerated here, inside the working unit.
        /// </summary>
        public List<ContaAReceber> ListaContasAReceberIdentificadas(string sessionId, IEnumerable<int> idsContasAReceber)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberManager().Lista(idsContasAReceber.ToList());
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the open receivables of one company straight from the DAO, with no transaction.
        /// </summary>
        public List<ContaAReceber> ListaContasAReceberEmAberto(string sessionId, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaAReceberDAO().ListaContasEmAberto(idEmpresa);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the receivables belonging to the given invoice ids as the DAO lists them.
        /// </summary>
        public List<ContaAReceber> ListaContasAReceberDeFaturas(string sessionId, List<int> idsFaturas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaAReceberDAO().ListaContasDasFaturas(idsFaturas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same source-name and source-id pair as ConsultaContasAReceberDeOrigemIdentificada, but
        /// it returns the raw receivable list from the DAO instead of the reader's DTO.
        /// </summary>
        public List<ContaAReceber> ListaContasAReceberDaOrigem(string sessionId, string origem, int idOrigem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaAReceberDAO().ListaContasDaOrigem(origem, idOrigem);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Inserts a receivable when Id is 0 and updates it otherwise, all in one transaction.
        /// Order of steps: drop the old exchange-variation entry, load or create the business
        /// object, reject duplicate document and installment pairs, queue any due-date change for
        /// approval, save the receivable, sync its accounting entry, its variation entry and its
        /// foreign-currency document, then audit. The object passed in is returned with its Id set.
        /// </summary>
        public ContaAReceber SalvaContaAReceber(string sessionId, ContaAReceber contaAReceber)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Captured before Id is overwritten after the save, so the foreign-currency branch
                // and the audit label can still tell an insert from an update.
                bool isNovaConta = contaAReceber.Id == 0;
                Repositorio repositorio = new Repositorio();

                // Read into a local before the business object is updated and saved; the
                // foreign-currency branch near the end works from this local.
                var documentoEmMoedaEstrangeira = contaAReceber.DocumentoEmMoedaEstrangeira;

                // For an existing receivable, any earlier exchange-variation entry is deleted up
                // front. A new one is created further down only when
                // ValorDaVariacaoCambialAReceber is non-zero, so saving with zero variation leaves
                // none.
                if (contaAReceber.Id > 0)
                {
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", contaAReceber.Id);
                    repositorio.SubmitChanges();
                }

                // Id 0 gives a new business object; otherwise the stored one is loaded. A missing
                // record throws, which rolls back the variation deletion already submitted above.
                var contaAReceberBO = contaAReceber.Id == 0 ? new ContaAReceberBO() : repositorio.ContasAReceber.Consulta(contaAReceber.Id);
                if (contaAReceberBO == null) throw new Exception("Conta a receber não encontrada!");
                contaAReceberBO.Repositorio = repositorio;
                // The duplicate check runs when either the document number or the installment
                // number is set. Matches for the same client exclude this receivable's own Id, so
                // saving an existing record again passes. Example: client 7 with document 123,
                // installment 1 already stored as Id 40. Saving Id 0 with those values throws;
                // saving Id 40 does not.
                if (contaAReceber.NumeroDocumento != null || contaAReceber.NumeroParcela != null)
                {
                    var contasAReceberDoDocumento = repositorio.ContasAReceber.ListaContasAReceber(contaAReceber.IdCliente, contaAReceber.NumeroDocumento, contaAReceber.NumeroParcela).Where(c => c.Id != contaAReceber.Id);
                    if (contasAReceberDoDocumento.Any()) throw new Exception("Documento e parcela já consta no sistema!");
                }

                // A due-date change is not written onto the receivable here. It is refused when an
                // approval for the same receivable is still pending; otherwise an approval request
                // is created for the session user and the receivable's company.
                if (contaAReceber.AlteracaoDeVencimento != null)
                {
                    // Pending approvals are matched by operation code and this receivable's Id;
                    // for a new receivable that Id is still 0 at this point.
                    var alteracoesAPermitir = repositorio.Aprovacoes.ListaAprovacoesPendentes(OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo, contaAReceberBO.Id);
                    if (alteracoesAPermitir.Any()) throw new Exception("Alteração de vencimento não permitida porque há outra solicitação pendente para o mesmo documento!");

                    var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();
                    var aprovacao = new AprovacaoBuilder().GeraAlteracaoDeVencimentoDeContaAReceberAAprovar(contaAReceberBO.IdEmpresa, usuario.Id, contaAReceber.AlteracaoDeVencimento);
                    repositorio.Aprovacoes.IncluiAprovacao(aprovacao);
                    repositorio.SubmitChanges();
                }

                // Atualiza applies the caller's values to the business object. After SubmitChanges
                // the assigned Id is written back to the caller's object, so later steps can use
                // it as IdOrigem and IdDocumento.
                contaAReceberBO.Atualiza(contaAReceber);
                repositorio.ContasAReceber.Salva(contaAReceberBO);
                repositorio.SubmitChanges();
                contaAReceber.Id = contaAReceberBO.Id;

                // An existing accounting entry that now has no partidas is deleted. Its IRPF
                // record is deleted too, but only when IRPF is active and the entry's reference
                // date is after the IRPF closing date. Entries dated on or before that date keep
                // their IRPF record.
                if (!contaAReceber.LancamentoContabil.Partidas.Any() && contaAReceber.LancamentoContabil.Id > 0)
                {
                    repositorio.LancamentosContabeis.Exclui(contaAReceber.LancamentoContabil.Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && contaAReceber.LancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(contaAReceber.LancamentoContabil.Id);
                    repositorio.SubmitChanges();
                }

                // When partidas exist, the entry is linked to this receivable through IdOrigem,
                // then created or loaded by Id, validated, saved and submitted before
                // LancamentoIRPFService processes it. An entry Id that no longer exists throws and
                // rolls back the whole save.
                if (contaAReceber.LancamentoContabil.Partidas.Any())
                {
                    contaAReceber.LancamentoContabil.IdOrigem = contaAReceber.Id;
                    var lancamentoContabilBO = contaAReceber.LancamentoContabil.Id == 0 ? new LancamentoContabilBO() : repositorio.LancamentosContabeis.Consulta(contaAReceber.LancamentoContabil.Id);
                    if (lancamentoContabilBO == null) throw new Exception("Lançamento contábil não encontrado!");
                    lancamentoContabilBO.Repositorio = repositorio;
                    lancamentoContabilBO.Atualiza(contaAReceber.LancamentoContabil);
                    lancamentoContabilBO.Valida();
                    repositorio.LancamentosContabeis.Salva(lancamentoContabilBO);
                    repositorio.SubmitChanges();

                    new LancamentoIRPFService(repositorio).Contabiliza(lancamentoContabilBO);
                }

                // Because the old variation entry was deleted at the start, this step rebuilds it
                // from the current values each time the receivable is saved.
                if (contaAReceber.ValorDaVariacaoCambialAReceber != 0.0M)
                {
                    // The parameterized accounts are read through a separate
                    // ContaContabilRepository, not through the Repositorio used for the writes.
                    var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();
                    var factory = new LancamentoContabilFactory();
                    var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(contaAReceber, contasParametrizadas);
                    lancamento.Repositorio = repositorio;
                    repositorio.LancamentosContabeis.Salva(lancamento);
                    repositorio.SubmitChanges();
                }

                // IdMoeda equal to 1 on an existing receivable removes its foreign-currency
                // document. Any other case with a document attached creates or updates one keyed
                // by this receivable's Id. A new receivable with no document attached does nothing
                // here.
                if (contaAReceber.IdMoeda == 1 && !isNovaConta)
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Receber", contaAReceber.Id);
                else if (documentoEmMoedaEstrangeira != null)
                {
                    // When an existing receivable has no stored document, the lookup gives null
                    // and a new object is used, so an existing receivable can gain a document on a
                    // later save.
                    var documentoBO = isNovaConta ? new DocumentoEmMoedaEstrangeiraBO() : repositorio.DocumentosEmMoedaEstrangeira.Consulta("Conta a Receber", contaAReceber.Id);
                    if (documentoBO == null) documentoBO = new DocumentoEmMoedaEstrangeiraBO();
                    documentoBO.Repositorio = repositorio;
                    documentoBO.Atualiza(documentoEmMoedaEstrangeira);
                    documentoBO.IdDocumento = contaAReceber.Id;
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(documentoBO);
                }

                // Flushes the foreign-currency changes, which the branch above leaves unsubmitted.
                repositorio.SubmitChanges();

                // The audit record is written before CommitTransaction. A new receivable is
                // labelled INCLUSÃO and an existing one ALTERAÇÃO, using the flag captured before
                // the save.
                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", isNovaConta ? "INCLUSÃO" : "ALTERAÇÃO", contaAReceber.Id);

                WorkingUnit.CommitTransaction();
                return contaAReceber;
            }
            catch (Exception)
            {
                // Any failure above rolls back everything since StartTransaction. The bare throw
                // rethrows the original exception with its stack trace intact; the finally block
                // still calls FinalizeWork.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates several receivables from one template and a list of installments through
        /// ContasAReceberManager.Salva. In this method isDesdobramento is passed on to the manager
        /// and chooses the audit label, DESDOBRAMENTO or INCLUSÃO.
        /// </summary>
        public List<ContaAReceber> SalvaContaAReceberParcelada(string sessionId, ContaAReceber contaAReceber, List<ParcelaDTO> parcelas, bool isDesdobramento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var manager = new ContasAReceberManager();
                var lista = manager.Salva(contaAReceber, parcelas, isDesdobramento);
                // One foreign-currency document is saved for each returned receivable that carries
                // one. The batch is submitted once, and only when at least one document exists.
                var documentos = lista.Where(c => c.DocumentoEmMoedaEstrangeira != null).Select(d => d.DocumentoEmMoedaEstrangeira).ToList();
                if (documentos.Any())
                {
                    foreach (var documento in documentos)
                    {
                        var documentoBO = new DocumentoEmMoedaEstrangeiraBO();
                        documentoBO.Atualiza(documento);
                        repositorio.DocumentosEmMoedaEstrangeira.Salva(documentoBO);
                    }
                    repositorio.SubmitChanges();
                }

                // Variation entries are created only when the template has a non-zero
                // ValorDaVariacaoCambial and an accounting entry with partidas. The factory is
                // given each saved receivable rather than the template, so every installment gets
                // its own entry.
                if (contaAReceber.ValorDaVariacaoCambial != 0.0M && contaAReceber.LancamentoContabil.Partidas.Any())
                {
                    var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();
                    var factory = new LancamentoContabilFactory();
                    foreach (var contaRecebida in lista)
                    {
                        var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(contaRecebida, contasParametrizadas);
                        lancamento.Repositorio = repositorio;
                        repositorio.LancamentosContabeis.Salva(lancamento);
                    }
                    repositorio.SubmitChanges();
                }
                var stringOperacao = isDesdobramento ? "DESDOBRAMENTO" : "INCLUSÃO";
                // All created ids go into a single audit call, collected after the manager has
                // saved the receivables.
                var idsContasAReceber = lista.Select(c => c.Id).ToArray();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", stringOperacao, idsContasAReceber);

                WorkingUnit.CommitTransaction();
                return lista;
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
        /// The manager turns the template into a list of receivables using frequencia, recorrencia
        /// and parcelaInicial. The loops below then attach, to each generated item, a
        /// foreign-currency document, an accounting entry and an exchange-variation entry, all
        /// inside one transaction.
        /// </summary>
        public List<ContaAReceber> SalvaContaAReceberRecorrente(string sessionId, ContaAReceber contaAReceber, string frequencia, int recorrencia, int parcelaInicial)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var manager = new ContasAReceberManager();
                var lista = manager.Salva(contaAReceber, frequencia, recorrencia, parcelaInicial);
                // Each generated receivable gets a new document object filled from the template's
                // document and keyed by that receivable's Id. Its ValorTotalEmMoedaEstrangeira is
                // set from the document's ValorTotal, so the returned list shows the
                // foreign-currency total.
                if (contaAReceber.DocumentoEmMoedaEstrangeira != null)
                {
                    var documentos = new List<DocumentoEmMoedaEstrangeiraBO>();
                    foreach (var contaRecorrente in lista)
                    {
                        var documento = new DocumentoEmMoedaEstrangeiraBO();
                        documento.Atualiza(contaAReceber.DocumentoEmMoedaEstrangeira);
                        documento.IdDocumento = contaRecorrente.Id;
                        documentos.Add(documento);

                        contaRecorrente.ValorTotalEmMoedaEstrangeira = documento.ValorTotal;
                    }
                    repositorio.DocumentosEmMoedaEstrangeira.Salva(documentos);
                }

                // The factory builds one accounting entry per generated receivable from the
                // template entry. Each is validated before saving, so one invalid entry aborts the
                // whole series. After a single submit, the full list goes to
                // LancamentoIRPFService.AtualizaLancamentoIRPF.
                if (contaAReceber.LancamentoContabil.Partidas.Any())
                {
                    var lancamentos = new List<LancamentoContabilBO>();
                    var factory = new LancamentoContabilFactory();
                    foreach (var contaRecorrente in lista)
                    {
                        var lancamento = factory.Cria(contaAReceber.LancamentoContabil, contaRecorrente);
                        lancamento.Repositorio = repositorio;
                        lancamento.Valida();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        lancamentos.Add(lancamento);
                    }
                    repositorio.SubmitChanges();

                    new LancamentoIRPFService(repositorio).AtualizaLancamentoIRPF(lancamentos);
                }

                // Uses the same condition as the parcelled save: a non-zero ValorDaVariacaoCambial
                // together with a template entry that has partidas. Each generated receivable then
                // gets its own variation entry.
                if (contaAReceber.LancamentoContabil.Partidas.Any() && contaAReceber.ValorDaVariacaoCambial != 0.0m)
                {
                    var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();
                    var factory = new LancamentoContabilFactory();
                    foreach (var contaRecebida in lista)
                    {
                        var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(contaRecebida, contasParametrizadas);
                        lancamento.Repositorio = repositorio;
                        repositorio.LancamentosContabeis.Salva(lancamento);
                    }
                    repositorio.SubmitChanges();
                }

                // Every generated id is audited as INCLUSÃO in one call.
                var idsContasAReceber = lista.Select(c => c.Id).ToArray();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "INCLUSÃO", idsContasAReceber);

                WorkingUnit.CommitTransaction();
                return lista;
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
        /// Deletes a receivable after ValidaParaExclusao allows it. An unknown id throws before
        /// anything is deleted. All deletions are submitted together, then audited as EXCLUSÃO.
        /// </summary>
        public void ExcluiContaAReceber(string sessionId, int idContaAReceber)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var existente = repositorio.ContasAReceber.Consulta(idContaAReceber);
                if (existente == null) throw new Exception("Conta a receber não encontrada!");
                existente.Repositorio = repositorio;
                existente.ValidaParaExclusao();
                repositorio.ContasAReceber.Exclui(idContaAReceber);
                // When IdMoeda is above 1, the receivable's foreign-currency document and its
                // exchange-variation entry are removed along with it.
                if (existente.IdMoeda > 1)
                {
                    repositorio.DocumentosEmMoedaEstrangeira.Exclui("Conta a Receber", idContaAReceber);
                    repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", idContaAReceber);
                }
                // The linked accounting entry is validated before deletion, so a failed validation
                // rolls back the receivable deletion queued above. The IRPF record goes only when
                // IRPF is active and the entry is dated after the IRPF closing date.
                if (existente.LancamentoContabil != null)
                {
                    existente.LancamentoContabil.Valida();
                    repositorio.LancamentosContabeis.Exclui(existente.LancamentoContabil.Id);
                    if (repositorio.ParametrosDeSistema.IsIrpfAtivado && existente.LancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(existente.LancamentoContabil.Id);
                }
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "EXCLUSÃO", idContaAReceber);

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
        /// Loads one receivable through the manager; what happens for an unknown id is up to the
        /// manager.
        /// </summary>
        public ContaAReceber ConsultaContaAReceber(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberManager().Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the receivables paid through the given financial movement, read straight from the
        /// DAO.
        /// </summary>
        public IEnumerable<ContaAReceber> ListaContasRecebidasDaMovimentacao(string sessionId, int idMovimentacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaAReceberDAO().ListaContasRecebidas(idMovimentacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records the receipt of titles. RecebimentoDeTitulosService performs the receipt and
        /// returns events. The variation entries of the received titles are then rebuilt, two audit
        /// records are written, and the events are published only after the commit.
        /// </summary>
        public RecebimentoDeTitulosDTO SalvaRecebimentoDeTitulo(string sessionId, RecebimentoDeTitulosDTO formulario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();


                var service = new RecebimentoDeTitulosService(repositorio);
                var eventos = service.ExecutaRecebimento(formulario);

                // Variation entries of all received titles are deleted first and recreated only
                // for titles with a non-zero ValorDaVariacaoCambialAReceber. Example: three titles
                // with variations 0, 12.50 and -3 all lose their old entries, and two get new
                // ones.
                var idsTitulosRecebidos = formulario.TitulosRecebidos.Select(t => t.Id).ToArray();
                repositorio.LancamentosContabeis.Exclui("Variação cambial de conta a receber", idsTitulosRecebidos);
                repositorio.SubmitChanges();

                var titulosComVariacaoCambial = formulario.TitulosRecebidos.Where(t => t.ValorDaVariacaoCambialAReceber != 0.0M).ToList();
                if (titulosComVariacaoCambial.Any())
                {
                    var contasParametrizadas = new ContaContabilRepository().ListaContasParametrizadas();
                    var factory = new LancamentoContabilFactory();
                    foreach (var contaRecebida in titulosComVariacaoCambial)
                    {
                        var lancamento = factory.CriaLancamentoDeVariacaoCambialARealizar(contaRecebida, contasParametrizadas);
                        lancamento.Repositorio = repositorio;
                        repositorio.LancamentosContabeis.Salva(lancamento);
                    }
                    repositorio.SubmitChanges();
                }

                // Movement ids come from the receipts that carry one, cast to int and made
                // distinct, so two receipts on movement 15 give a single id 15 for the audit of
                // financial movements.
                var idsMovimentacoes = formulario.Recebimentos.Where(p => p.IdMovimentacaoFinanceira != null).Select(p => (int)p.IdMovimentacaoFinanceira).Distinct().ToArray();
                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "RECEBIMENTO", idsTitulosRecebidos);
                transacaoService.Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "INCLUSÃO", idsMovimentacoes);
                // The database name is read while the repository is still in use, because the
                // events are published after CommitTransaction using only that name.
                string databaseName = repositorio.DatabaseName;
                WorkingUnit.CommitTransaction();

                // Events go out only after a successful commit, so a receipt that was rolled back
                // never publishes them. When there are no events, no call is made.
                if (eventos.Any())
                    EventosService.IncluiEventos(databaseName, eventos);
                return formulario;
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
        /// The manager cancels the receipt and returns the affected receivables. The audit record
        /// is written against recebimento.IdContaAReceber.
        /// </summary>
        public List<ContaAReceber> CancelaRecebimentoDeTitulo(string sessionId, RecebimentoDeTitulo recebimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var contas = new ContasAReceberManager().CancelaRecebimento(recebimento);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "CANCELAMENTO DE BAIXA", recebimento.IdContaAReceber);

                WorkingUnit.CommitTransaction();
                return contas;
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
        /// Read-only question answered by the manager for one financial movement id.
        /// </summary>
        public bool IsRecebimentoConsolidado(string sessionId, int idMovimentacaoFinanceira)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberManager().IsRecebimentoConsolidado(idMovimentacaoFinanceira);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// The cancellation itself uses only idPagamento. idContaAReceber is used only for the
        /// CANCELAMENTO DE BAIXA audit record.
        /// </summary>
        public void CancelaBaixaDeContasAReceberPorContaDeAdiantamento(string sessionId, int idPagamento, int idContaAReceber)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new ContasAReceberManager().CancelaBaixaPorContaDeAdiantamento(idPagamento);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "CANCELAMENTO DE BAIXA", idContaAReceber);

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
        /// Changes the cash-flow date of one receivable through the manager and audits it as
        /// ALTERAÇÃO.
        /// </summary>
        public void AlteraDataDeFluxoDeCaixaContaAReceber(string sessionId, int idContaAReceber, DateTime dataFluxoDeCaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new ContasAReceberManager().AlteraDataDeFluxoDeCaixa(idContaAReceber, dataFluxoDeCaixa);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "ALTERAÇÃO", idContaAReceber);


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
        /// Batch form of the cash-flow date change. It loads all ids through one Repositorio,
        /// changes each record, saves the list with one submit, and audits every id in one call
        /// with a note holding the new date.
        /// </summary>
        public void AlteraDataDoFluxoDeCaixaDeContasAReceber(string sessionId, IEnumerable<int> idsContasAReceber, DateTime dataDoFluxoDeCaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var contasAReceber = repositorio.ContasAReceber.Lista(idsContasAReceber);
                // If fewer receivables are found than ids were passed, the method throws, so one
                // unknown id aborts the whole batch before anything changes. The ids sequence is
                // enumerated again here and again in the audit call.
                if (contasAReceber.Count != idsContasAReceber.Count()) throw new Exception("Conta(s) a receber não encontrada(s)!");

                // Associa is called with the loaded list before its items are changed and saved.
                repositorio.Associa(contasAReceber);

                // The loop casts each loaded item to ContaAReceberBO; an item of another type
                // would raise InvalidCastException and roll back.
                foreach (ContaAReceberBO contaAReceberBO in contasAReceber)
                {
                    contaAReceberBO.AlteraDataDoFluxoDeCaixa(dataDoFluxoDeCaixa);
                }

                repositorio.ContasAReceber.Salva(contasAReceber);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                // The note formats the date as day, month and four-digit year with slashes, so day
                // 5 of month 3 appears as 05/03 followed by the year.
                transacaoService.Salva(sessionId, "CONTAS A RECEBER", "ALTERAÇÃO", idsContasAReceber, $"Nova data do fluxo de caixa {dataDoFluxoDeCaixa:dd/MM/yyyy}");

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
        /// Both date bounds are optional and passed to the reader unchanged.
        /// </summary>
        public List<OcorrenciaDeCobrancaDTO> ListaOcorrenciasDeCobranca(string sessionId, DateTime? dataInicial, DateTime? dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OcorrenciaDeCobrancaReader().ListaOcorrencias(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Checks, for a bank account, whether a collection return file with this name already
        /// exists.
        /// </summary>
        public bool ExisteNomeDeArquivoDeRetornoDeCobranca(string sessionId, int idContaCorrente, string nome)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OcorrenciaDeCobrancaRepository().ExisteArquivo(idContaCorrente, nome);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the combined payables and receivables report for the listed companies; nothing is
        /// written.
        /// </summary>
        public RelatorioDeContasAPagareReceberDTO MontaRelatorioDeContasAPagarEReceber(string sessionId, List<int> idsEmpresas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDeContasAPagarEReceberReader().MontaRelatorio(idsEmpresas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the reader's default filter for the payables-by-due-date report, for use before
        /// ConsultaContasAPagarPorVencimento.
        /// </summary>
        public FiltroDeContasAPagarPorVencimentoDTO ConsultaFiltroDefaultContasAPagarPorVencimento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAPagarPorVencimentoReader().MontaFiltroDefault();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Runs the payables-by-due-date report with the filter the caller supplies.
        /// </summary>
        public ContasAPagarPorVencimentoDTO ConsultaContasAPagarPorVencimento(string sessionId, FiltroDeContasAPagarPorVencimentoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAPagarPorVencimentoReader().MontaRelatorio(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the client or supplier ledger for the given filter through the reader.
        /// </summary>
        public RazaoDeClienteFornecedorDTO ConsultaRazaoClienteFornecedor(string sessionId, FiltroDoRazaoDeClienteFornecedorDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RazaoDeClienteFornecedorReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists all advance accounts as DTOs.
        /// </summary>
        public List<ContaDeAdiantamentoDTO> ListaContasDeAdiantamento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaDeAdiantamentoReader().ListaContas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up one advance account by its own id.
        /// </summary>
        public ContaDeAdiantamentoDTO ConsultaContaDeAdiantamento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaDeAdiantamentoReader().ConsultaConta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks up the advance account of one company and holder pair, the same pair
        /// TransfereAdiantamentoAFornecedor uses to find a destination account.
        /// </summary>
        public ContaDeAdiantamentoDTO ConsultaContaDeAdiantamentoPorEmpresaETitular(string sessionId, int idEmpresa, int idTitular)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaDeAdiantamentoReader().ConsultaConta(idEmpresa, idTitular);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Inserts or updates an advance account. An unknown non-zero id throws. The audit label
        /// comes from the DTO's Id, 0 meaning INCLUSÃO, while the audited id and the returned
        /// Identificador come from the business object after the submit.
        /// </summary>
        public IdentificadorDTO SalvaContaDeAdiantamento(string sessionId, ContaDeAdiantamentoDTO contaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var adiantamentoBO = contaDTO.Id == 0 ? new ContaDeAdiantamentoBO() : repositorio.ContasDeAdiantamento.Consulta(contaDTO.Id);
                if (adiantamentoBO == null) throw new Exception("Conta não encontrada!");
                adiantamentoBO.Repositorio = repositorio;
                adiantamentoBO.Atualiza(contaDTO);
                repositorio.ContasDeAdiantamento.Salva(adiantamentoBO);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS DE ADIANTAMENTO", contaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", adiantamentoBO.Id);

                WorkingUnit.CommitTransaction();
                return adiantamentoBO.Identificador;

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
        /// Deletes an advance account by id without loading it first in this method, then audits
        /// the EXCLUSÃO.
        /// </summary>
        public void ExcluiContaDeAdiantamento(string sessionId, int idConta)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ContasDeAdiantamento.Exclui(idConta);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "CONTAS DE ADIANTAMENTO", "EXCLUSÃO", idConta);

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
        /// Lists supplier advances matching the filter; read-only.
        /// </summary>
        public AdiantamentosAFornecedoresDTO ListaAdiantamentosAFornecedores(string sessionId, FiltroDeAdiantamentosAFornecedoresDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AdiantamentosAFornecedoresReader().ListaAdiantamentos(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads one supplier advance as a DTO for editing.
        /// </summary>
        public AdiantamentoAFornecedorDTO ConsultaAdiantamentoAFornecedor(string sessionId, int idAdiantamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AdiantamentoAFornecedorReader().Consulta(idAdiantamento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the advances of one advance account within the given period.
        /// </summary>
        public AdiantamentosAFornecedorDTO ConsultaAdiantamentosAFornecedor(string sessionId, int idContaDeAdiantamento, BasicPeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AdiantamentosAFornecedorReader().Consulta(idContaDeAdiantamento, periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the advance account balance at the given date, read through a Repositorio
        /// without a transaction.
        /// </summary>
        public decimal ConsultaSaldoDeAdiantamentosAFornecedor(string sessionId, int idContaDeAdiantamento, DateTime data)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();
                return repositorio.ContasDeAdiantamento.ConsultaSaldo(idContaDeAdiantamento, data);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }


        /// <summary>
        /// Saves a supplier advance. It loads or creates the advance, applies the DTO and checks
        /// the last write-off date. For type Dinheiro it creates or replaces the financial
        /// movement; for type Combustível it rebuilds the stock movement. It then rebuilds the
        /// accounting entry, hands it to IRPF and audits, all in one transaction.
        /// </summary>
        public IdentificadorDTO SalvaAdiantamentoAFornecedor(string sessionId, AdiantamentoAFornecedorDTO adiantamentoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var adiantamentoBO = adiantamentoDTO.Id == 0 ? new AdiantamentoAFornecedorBO() : repositorio.AdiantamentosAFornecedores.Consulta(adiantamentoDTO.Id);
                if (adiantamentoBO == null) throw new Exception("Adiantamento não encontrado!");
                adiantamentoBO.Repositorio = repositorio;
                adiantamentoBO.Atualiza(adiantamentoDTO);
                adiantamentoBO.VerificaDataDaUltimaBaixa();

                if (adiantamentoBO.Tipo == "Dinheiro")
                {
                    // An existing movement is looked up only when the DTO carries a non-zero
                    // movement id. A movement with Situacao R blocks the edit. The new movement
                    // takes the old Id, so it replaces the original; with no original it gets Id 0
                    // and is inserted.
                    var movimentacaoOriginal = adiantamentoDTO.IdMovimentacaoFinanceira != null && adiantamentoDTO.IdMovimentacaoFinanceira != 0 ? repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao((int)adiantamentoBO.IdMovimentacaoFinanceira) : null;
                    if (movimentacaoOriginal != null && movimentacaoOriginal.Situacao == "R")
                        throw new Exception("A movimentação financeira já foi reconciliada!");
                    var movimentacaoFinanceira = adiantamentoBO.CriaMovimentacaoFinanceira();
                    movimentacaoFinanceira.Id = movimentacaoOriginal == null ? 0 : movimentacaoOriginal.Id;
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacaoFinanceira);
                    repositorio.SubmitChanges();
                    // The movement is saved and submitted before the advance, so its assigned Id
                    // can be stored on the advance first.
                    adiantamentoBO.IdMovimentacaoFinanceira = movimentacaoFinanceira.Id;
                    // The movement gets its own audit record, INCLUSÃO or ALTERAÇÃO depending on
                    // whether an original was found, separate from the ADIANTAMENTOS audit written
                    // at the end.
                    var stringOperacao = movimentacaoOriginal == null ? "INCLUSÃO" : "ALTERAÇÃO";

                    var transacaoService = new TransacaoRealizadaService();
                    transacaoService.Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", stringOperacao, movimentacaoFinanceira.Id);
                }

                repositorio.AdiantamentosAFornecedores.Salva(adiantamentoBO);
                repositorio.SubmitChanges();

                // For an existing fuel advance, earlier stock movements with origin Adiantamento
                // are removed before a new one is posted, so an edit does not leave the old
                // quantity on top of the new one.
                if (adiantamentoDTO.Tipo == "Combustível" && adiantamentoDTO.Id > 0) repositorio.MovimentosDeEstoque.ExcluiMovimentos("Adiantamento", adiantamentoDTO.Id);

                if (adiantamentoBO.Tipo == "Combustível")
                {
                    // The stock movement is submitted before SaldosDeEstoque.Valida runs on it; a
                    // failed check throws and rolls back the advance and movement.
                    var movimento = adiantamentoBO.BaixaEstoqueDeCombustivel();
                    repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
                    repositorio.SubmitChanges();
                    repositorio.SaldosDeEstoque.Valida(movimento);
                }
                // On an update, the existing accounting entry with origin Adiantamento is looked
                // up and its Id reused, so the rebuilt entry replaces it. On an insert, or when no
                // entry exists, Id 0 makes a new one.
                var idLancamento = adiantamentoDTO.Id == 0 ? 0 : repositorio.LancamentosContabeis.Consulta("Adiantamento", adiantamentoDTO.Id)?.Id ?? 0;
                var lancamento = adiantamentoBO.ContabilizaAdiantamento(adiantamentoDTO.ClassificacaoContabil);
                lancamento.Id = idLancamento;
                lancamento.Repositorio = repositorio;
                lancamento.Valida();
                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();

                new LancamentoIRPFService(repositorio).Contabiliza(lancamento);

                var transacaoService2 = new TransacaoRealizadaService();
                transacaoService2.Salva(sessionId, "ADIANTAMENTOS", adiantamentoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", adiantamentoBO.Id);

                WorkingUnit.CommitTransaction();
                return adiantamentoBO.Identificador;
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
        /// Deletes a supplier advance after four checks: it exists, the last write-off date allows
        /// it, no supplier invoice integration uses it, and its financial movement is not
        /// reconciled. It then removes dependent records: movement, title payment, stock movements
        /// and accounting entries with their IRPF records. For a freight write-off it reopens the
        /// transport document.
        /// </summary>
        public void ExcluiAdiantamentoAFornecedor(string sessionId, int idAdiantamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var existente = repositorio.AdiantamentosAFornecedores.Consulta(idAdiantamento);
                if (existente == null) throw new Exception("Adiantamento não encontrado!");
                existente.Repositorio = repositorio;
                existente.VerificaDataDaUltimaBaixa();
                // Integrations are read through a separate
                // IntegracaoDeNotaFiscalDeFornecedorRepository. Any match stops the deletion with
                // a message telling the user to remove the integration first.
                var integracoes = new IntegracaoDeNotaFiscalDeFornecedorRepository().ListaIntegracoesDoAdiantamento(idAdiantamento);
                if (integracoes.Any()) throw new Exception("A baixa não pode ser excluída porque possui integração com uma nota fiscal de fornecedor. Para excluir esta baixa, basta remover a respectiva integração!");
                if (existente.IdMovimentacaoFinanceira.HasValue)
                {
                    var movimentacao = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao((int)existente.IdMovimentacaoFinanceira);
                    if (movimentacao != null && movimentacao.Situacao == "R") throw new Exception("O lançamento financeiro correspondente já foi reconciliado!");
                }

                // The advance is deleted and submitted before its dependents are removed; all of
                // this stays inside the same transaction.
                repositorio.AdiantamentosAFornecedores.Exclui(idAdiantamento);
                repositorio.SubmitChanges();

                if (existente.IdMovimentacaoFinanceira.HasValue) repositorio.MovimentacoesFinanceiras.ExcluiMovimentacao((int)existente.IdMovimentacaoFinanceira);
                // A write-off that came from a title payment also deletes that payment.
                // IdOrigemDaBaixa is cast to int here, so it must hold a value in that case.
                if (existente.OrigemDaBaixa == "Pagamento de Título") repositorio.PagamentosDeTitulos.ExcluiPagamento((int)existente.IdOrigemDaBaixa);
                if (existente.Tipo == "Combustível") repositorio.MovimentosDeEstoque.ExcluiMovimentos("Adiantamento", existente.Id);
                // For a freight write-off, the linked supplier invoice is loaded. If it has a
                // transport document, that document's closing date is cleared and the invoice is
                // saved again through a separate NotaFiscalDeFornecedorRepository.
                if (existente.OrigemDaBaixa == "Frete de Entrada")
                {
                    var nota = new NotaFiscalDeFornecedorRepository().ConsultaNota((int)existente.IdOrigemDaBaixa);
                    if (nota != null && nota.ConhecimentoDeTransporte != null)
                    {
                        nota.ConhecimentoDeTransporte.DataDeFechamento = null;
                        new NotaFiscalDeFornecedorRepository().SalvaNota(nota);
                    }
                }

                // Each accounting entry with origin Adiantamento must pass ValidaAnoAgricola
                // before deletion; one failure rolls back the whole deletion. The IRPF record is
                // removed under the same active-and-after-closing-date rule used elsewhere.
                var lancamentos = repositorio.LancamentosContabeis.Lista("Adiantamento", existente.Id);
                if (lancamentos.Any())
                {
                    foreach (LancamentoContabilBO lancamentoContabilBO in lancamentos)
                    {
                        lancamentoContabilBO.Repositorio = repositorio;
                        lancamentoContabilBO.ValidaAnoAgricola();
                        repositorio.LancamentosContabeis.Exclui(lancamentoContabilBO.Id);
                        if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoContabilBO.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                            repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabilBO.Id);

                    }
                }
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "ADIANTAMENTOS", "EXCLUSÃO", idAdiantamento);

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
        /// Records a write-off as a new advance record built from the baixa DTO. It is submitted
        /// first so its Id exists, then ContabilizaBaixa builds the accounting entry, which is
        /// validated, saved and passed to LancamentoIRPFService. The advance is audited as BAIXA.
        /// </summary>
        public IdentificadorDTO BaixaAdiantamentoAFornecedor(string sessionId, BaixaDeAdiantamentoAFornecedorDTO baixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var adiantamentoBO = new AdiantamentoAFornecedorBO { Repositorio = repositorio };
                adiantamentoBO.Atualiza(baixa);
                repositorio.AdiantamentosAFornecedores.Salva(adiantamentoBO);
                repositorio.SubmitChanges();

                var lancamento = adiantamentoBO.ContabilizaBaixa(baixa.ClassificacaoContabil);
                lancamento.Valida();
                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();

                new LancamentoIRPFService(repositorio).Contabiliza(lancamento);

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "ADIANTAMENTOS", "BAIXA", adiantamentoBO.Id);

                WorkingUnit.CommitTransaction();
                return adiantamentoBO.Identificador;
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
        /// Moves an amount from one advance account to the account of a destination company and
        /// supplier. The destination account is created when missing. Transfere produces the
        /// advance records, Contabiliza produces the accounting entries, and both sides are audited
        /// as TRANSFERÊNCIA.
        /// </summary>
        public void TransfereAdiantamentoAFornecedor(string sessionId, int idContaDeAdiantamento, int idEmpresaDestino, int idFornecedorDestino, DateTime data, decimal valor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var contaOrigem = repositorio.ContasDeAdiantamento.Consulta(idContaDeAdiantamento);
                if (contaOrigem == null) throw new Exception("Conta de adiantamento não encontrada!");
                contaOrigem.Repositorio = repositorio;

                var contaDestino = repositorio.ContasDeAdiantamento.Consulta(idEmpresaDestino, idFornecedorDestino);
                // A missing destination account is created as active, linked to the parameterized
                // account CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES. Creation throws if that
                // account or the supplier is not found. It is submitted at once so the transfer
                // can refer to its Id.
                if (contaDestino == null)
                {
                    var conta = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_A_FORNECEDORES");
                    if (conta == null) throw new Exception("Conta contábil de adiantamentos não encontrada!");
                    var cliente = repositorio.ClientesFornecedores.Consulta(idFornecedorDestino);
                    if (cliente == null) throw new Exception("Fornecedor não encontrado!");
                    cliente.Repositorio = cliente.Repositorio ?? repositorio;
                    contaDestino = new ContaDeAdiantamentoBO
                    {
                        Ativa = true,
                        IdContaContabil = conta.Id,
                        IdEmpresa = idEmpresaDestino,
                        IdTitular = idFornecedorDestino
                    };
                    repositorio.ContasDeAdiantamento.Salva(contaDestino);
                    repositorio.SubmitChanges();
                }
                contaDestino.Repositorio = repositorio;

                // Both accounts have their Repositorio set before the transfer object is built
                // from them, the date and the amount.
                var transferenciaBO = new TransferenciaDeAdiantamentoAFornecedorBO(contaOrigem, contaDestino, data, valor);
                var adiantamentos = transferenciaBO.Transfere();
                repositorio.AdiantamentosAFornecedores.Salva(adiantamentos);
                repositorio.SubmitChanges();
                // The first and last advances returned by Transfere are passed to Contabiliza and
                // audited, after the advances are submitted so their Ids exist.
                var lancamentos = transferenciaBO.Contabiliza(adiantamentos.First(), adiantamentos.Last());
                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();

                var transacaoService = new TransacaoRealizadaService();
                transacaoService.Salva(sessionId, "ADIANTAMENTOS", "TRANSFERÊNCIA", adiantamentos.First().Id);
                transacaoService.Salva(sessionId, "ADIANTAMENTOS", "TRANSFERÊNCIA", adiantamentos.Last().Id);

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
    }
}
