/*
 * Serves the finance features over a session id: reports and cash-flow views, filters, financial
 * movements, balance openings, payrolls and their payable titles, currencies and quotes,
 * foreign-currency documents, receipts, payment bands, write-off swaps, client and supplier
 * categories, payment authorisations, loan and financing contracts, and cheques. Read operations
 * hand the call straight to a reader or repository and return its DTO unchanged. Write operations
 * create a fresh Repositorio for the call and give it to each business object they load or create
 * before using that object. They submit in stages, so that Ids generated by one submit are
 * available to the records built after it. They then record an audit entry through
 * TransacaoRealizadaService with an entity label, an action label and the affected ids, all before
 * the commit. The class has no fields, so the only state shared across one call is the WorkingUnit
 * set up by Init and that call's Repositorio.
 */
using System.Collections.Generic;

using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using Domain.dto;
using Domain.entity;
using Domain.Financeiro;
using Domain.normalizer;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using BusinessObjects.service;
using Domain.ContabilidadeGerencial;
using Constants.VO;
using DataAccess.Cache;
using Domain.IRPF;
using System;
using System.Linq;
using System.Text;

namespace VeldeVik.services
{
    /// <summary>
    /// WCF finance service. Every operation follows the same pattern: validate the session, Init
    /// the working unit, do the work, and always call FinalizeWork in finally. Write operations
    /// also wrap the work in a transaction that rolls back and rethrows on any exception, so an
    /// error in the audit log call also undoes the data changes.
    /// </summary>
    public class FinanceiroService3 : IFinanceiroService3
    {
        /// <summary>
        /// Builds the supplier payments report from a company name and a date range. No transaction
        /// is opened, because nothing is written. The three filter values go to
        /// RelatorioDePagamentosAFornecedorReader unchanged, so that reader decides whether the
        /// range bounds are inclusive and how the name is matched.
        /// </summary>
        public List<PagamentoAFornecedorDTO> MontaRelatorioDePagamentosAFornecedores(string sessionId, string nomeEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            // Validation runs before the try block, so an invalid session throws without Init and
            // without FinalizeWork.
            SessionController.ValidateSession(sessionId);
            try
            {
                // Init sits inside the try block, so FinalizeWork still runs if Init itself
                // throws. That holds for every operation here.
                WorkingUnit.Init(sessionId);
                return new RelatorioDePagamentosAFornecedorReader().MontaRelatorio(nomeEmpresa, dataInicial, dataFinal);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the default filter from FluxoDeCaixaLayout2Reader. MontaFluxoDeCaixaLayout2 uses
        /// the same reader and takes the same FiltroFluxoDeCaixaDTO type, so a client can pass this
        /// default straight back to it.
        /// </summary>
        public FiltroFluxoDeCaixaDTO MontaFiltroFluxoDeCaixa(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FluxoDeCaixaLayout2Reader().MontaFiltroDefault();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Builds the projected cash flow from a FiltroDoFluxoDeCaixaProjetadoDTO. That is the type
        /// SalvaFiltroDoFluxoDeCaixaProjetado stores, so a saved projected filter can be replayed
        /// here.
        /// </summary>
        public FluxoDeCaixaDTO MontaFluxoDeCaixaProjetado(string sessionId, FiltroDoFluxoDeCaixaProjetadoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FluxoDeCaixaProjetadoReader().MontaFluxo(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the stored cash-flow filters as full entities through
        /// FiltrosDeFluxoDeCaixaManager. ListaFiltrosDoFluxoDeCaixaProjetado, by contrast, returns
        /// proxies from FiltroDeFluxoDeCaixaRepository.
        /// </summary>
        public List<FiltroDeFluxoDeCaixaEntity> ListaFiltrosDeFluxoDeCaixa(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BusinessObjects.manager.FiltrosDeFluxoDeCaixaManager().Lista();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns lightweight proxies of the filters from the repository rather than entities.
        /// Callers that need the full filter use one of the Consulta operations.
        /// </summary>
        public List<FiltroDeFluxoDeCaixaProxy> ListaFiltrosDoFluxoDeCaixaProjetado(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FiltroDeFluxoDeCaixaRepository().ListaFiltrosProxy();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// A filter is looked up by its name, while ExcluiFiltroDeFluxoDeCaixa deletes by numeric
        /// Id. A client therefore needs both values to manage a filter.
        /// </summary>
        public FiltroDeFluxoDeCaixaEntity ConsultaFiltroDeFluxoDeCaixa(string sessionId, string nome)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BusinessObjects.manager.FiltrosDeFluxoDeCaixaManager().Consulta(nome);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Stores a layout filter under the id of the user who owns the session. No audit entry is
        /// written for a save, unlike the delete below.
        /// </summary>
        public void SalvaFiltroDoFluxoDeCaixa(string sessionId, FiltroFluxoDeCaixaDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The user id is taken from the session object rather than from the DTO. This ties
                // the saved filter to whoever made the call. GetSession runs after ValidateSession
                // has already accepted the same id.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                new FiltroDeFluxoDeCaixaRepository().SalvaFiltro(filtro, idUsuario);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Uses the same SalvaFiltro name as the layout filter, but with a
        /// FiltroDoFluxoDeCaixaProjetadoDTO. Which repository overload runs depends on the
        /// compile-time type of filtro.
        /// </summary>
        public void SalvaFiltroDoFluxoDeCaixaProjetado(string sessionId, FiltroDoFluxoDeCaixaProjetadoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                new FiltroDeFluxoDeCaixaRepository().SalvaFiltro(filtro, idUsuario);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a filter through the manager and then logs the exclusion with the filter id.
        /// Both calls run in one transaction, so a failure in the audit write also undoes the
        /// delete.
        /// </summary>
        public void ExcluiFiltroDeFluxoDeCaixa(string sessionId, int idFiltro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new BusinessObjects.manager.FiltrosDeFluxoDeCaixaManager().Exclui(idFiltro);
                new TransacaoRealizadaService().Salva(sessionId, "FILTRO DE FLUXO DE CAIXA", "EXCLUSÃO", idFiltro);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Builds the layout-2 cash flow from a FiltroFluxoDeCaixaDTO, such as the default from
        /// MontaFiltroFluxoDeCaixa or one saved by SalvaFiltroDoFluxoDeCaixa.
        /// </summary>
        public FluxoDeCaixaLayout2DTO MontaFluxoDeCaixaLayout2(string sessionId, FiltroFluxoDeCaixaDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FluxoDeCaixaLayout2Reader().MontaFluxo(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the realised cash flow. The filter object goes to FluxoDeCaixaRealizadoReader as
        /// received, so validating its fields is up to that reader.
        /// </summary>
        public FluxoDeCaixaRealizadoDTO ConsultaFluxoDeCaixaRealizado(string sessionId, FiltroDoFluxoDeCaixaRealizadoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FluxoDeCaixaRealizadoReader().MontaFluxo(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// The two flags, previsao and titulo, go unchanged to
        /// RelatorioDeContasAPagarPorFornecedorReader, which decides which kinds of payables to
        /// include.
        /// </summary>
        public ContasAPagarPorFornecedorDTO ListaContasAPagarPorFornecedor(string sessionId, bool previsao, bool titulo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDeContasAPagarPorFornecedorReader().MontaRelatorio(previsao, titulo);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists receivables grouped by client. Every filter criterion travels inside the filter
        /// DTO.
        /// </summary>
        public ContasAReceberPorClienteDTO ListaContasAReceberPorCliente(string sessionId, FiltroDeContasAReceberPorClienteDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberPorClienteReader().Lista(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists receivables by department. It takes the same approach as the by-client listing,
        /// with a department-specific filter DTO.
        /// </summary>
        public ContasAReceberPorDepartamentoDTO ListaContasAReceberPorDepartamento(string sessionId, FiltroDeContasAReceberPorDepartamentoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberPorDepartamentoReader().Lista(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns a single decimal balance of client advances for one company and one client, as
        /// computed by AdiantamentosDeClientesReader.
        /// </summary>
        public decimal ConsultaSaldoDeAdiantamentosDeCliente(string sessionId, int idEmpresa, int idCliente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AdiantamentosDeClientesReader().ConsultaSaldo(idEmpresa, idCliente);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Passes a checking-account id and a list of bank statement entries to
        /// MovimentacaoFinanceiraReader. The reader returns the financial movements that correspond
        /// to them. Nothing is stored, so no transaction is needed.
        /// </summary>
        public List<MovimentacaoFinanceiraDTO> ListaMovimentacoesFinanceirasCorrespondentes(string sessionId, int idContaCorrente, List<LancamentoBancarioDTO> lancamentosBancarios)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new MovimentacaoFinanceiraReader().ListaMovimentacoesCorrespondentes(idContaCorrente, lancamentosBancarios);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Changes the status of one movement and records the bank document number supplied with
        /// it. The new status text is also copied into the audit description.
        /// </summary>
        public void AlteraSituacaoDeMovimentacaoFinanceira(string sessionId, int idMovimentacao, string situacao, string numeroDoDocumentoBancario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var movimentacoFinanceira = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(idMovimentacao);
                // A missing movement throws inside the try block, so the catch rolls back the
                // empty transaction and the message reaches the caller.
                if (movimentacoFinanceira == null) throw new Exception("Movimentação não encontrada!");

                // The business object receives this call's repository before any of its methods
                // run. Every loaded or new business object in this file is wired the same way
                // before use.
                movimentacoFinanceira.Repositorio = repositorio;
                movimentacoFinanceira.AlteraSituacao(situacao, numeroDoDocumentoBancario);
                repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacoFinanceira);
                // The change is submitted before the audit entry is written. The audit insert then
                // runs after the status update, inside the same transaction.
                repositorio.SubmitChanges();

                // The audit description carries the new status, for example "Situação: Pago" for a
                // situacao of "Pago".
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO DE SITUAÇÃO", idMovimentacao, "Situação: " + situacao);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a financial movement. A DTO with Parcelamento set is instead split
        /// into several new movements. Accounting entries, IRPF entries and any debit-note charge
        /// are produced in the same transaction.
        /// </summary>
        public IdentificadorDTO SalvaMovimentacaoFinanceira(string sessionId, MovimentacaoFinanceiraDTO movimentacaoDTO)
        {
            SessionController.ValidateSession(sessionId);
            // The identifier is declared outside the try block so it can be returned after finally
            // has run FinalizeWork.
            IdentificadorDTO id;
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // An Id of 0 means a new movement. Any other Id must already exist, so the null
                // check below can only fail on an update.
                var movimentacoFinanceira = movimentacaoDTO.Id == 0 ? new MovimentacaoFinanceiraBO() : repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(movimentacaoDTO.Id);
                if (movimentacoFinanceira == null) throw new Exception("Movimentação financeira não encontrada!");

                movimentacoFinanceira.Repositorio = repositorio;

                // When the movement belongs to a financing contract and IRPF is active, that
                // contract's IRPF entries are cleared first. They are then rebuilt from the new
                // accounting entry below.
                var idContratoDeFinanciamento = movimentacoFinanceira.IdContratoDeFinanciamento ?? movimentacaoDTO.IdContratoDeFinanciamento;
                // The stored movement's contract wins over the DTO's. For example, a stored 7 and
                // a DTO value of 9 give 7, while a null stored value and a DTO value of 9 give 9.
                // IsIrpfAtivado is read only when a contract id was found, because &&
                // short-circuits.
                if(idContratoDeFinanciamento != null && repositorio.ParametrosDeSistema.IsIrpfAtivado)
                {
                    // The old IRPF entries are deleted before any new data is written. If a later
                    // step throws, the catch rolls this deletion back along with everything else.
                    repositorio.LancamentosIRPF.ExcluiLancamentosDoFinanciamento((int)idContratoDeFinanciamento);
                }

                // Without Parcelamento a single movement is created or updated. With it, the
                // factory splits the DTO into several new movements.
                if (movimentacaoDTO.Parcelamento == null)
                {
                    // Atualiza copies the DTO onto either the new or the loaded movement, so one
                    // path serves both inclusion and alteration.
                    movimentacoFinanceira.Atualiza(movimentacaoDTO);
                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacoFinanceira);
                    // Submitting here assigns the movement's Id before Contabiliza builds the
                    // accounting entry that refers to it.
                    repositorio.SubmitChanges();

                    // Contabiliza turns the accounting data carried in the DTO into a
                    // LancamentoContabilBO for this movement. The returned entry is what gets
                    // saved and passed to the IRPF service.
                    var lancamentoContabil = movimentacoFinanceira.Contabiliza(movimentacaoDTO.LancamentoContabil);
                    repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                    // This second submit stores the accounting entry before the IRPF service reads
                    // it.
                    repositorio.SubmitChanges();

                    // The IRPF service is built on the same repository, so its writes join this
                    // call's pending changes and transaction.
                    var irpfService = new LancamentoIRPFService(repositorio);
                    irpfService.Contabiliza(lancamentoContabil);

                    // A debit note is charged only for outgoing movements whose IdNotaDeDebito is
                    // neither null nor zero.
                    if (movimentacaoDTO.IsSaida && movimentacaoDTO.IdNotaDeDebito != null && movimentacaoDTO.IdNotaDeDebito != 0)
                    {
                        // The cast to int is reached only after the null and zero checks above. It
                        // therefore cannot fail on a missing value.
                        var nota = repositorio.NotasDeDebito.ConsultaNota((int)movimentacaoDTO.IdNotaDeDebito);
                        if (nota == null) throw new Exception("Nota de débito não encontrada!");

                        nota.Repositorio = repositorio;
                        // The charge is posted against the movement after its own submit, so the
                        // movement already has an Id for the note to refer to.
                        nota.LancaDespesaAReembolsar(movimentacoFinanceira);
                        repositorio.NotasDeDebito.SalvaNota(nota);
                        repositorio.SubmitChanges();
                    }

                    // The action label depends on the DTO's Id rather than the movement's Id,
                    // which is already filled in after the submit.
                    var transacao = movimentacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", transacao, movimentacoFinanceira.Id);
                }
                else
                {
                    var factory = new MovimentacaoFinanceiraFactory();
                    // The factory builds all installment movements from the single DTO. The
                    // movement resolved above is not used on this path.
                    var movimentacoesFinanceiras = factory.CriaMovimentacaoParcelada(movimentacaoDTO);
                    // The new movements are handed to Associa before saving. SalvaFolhaDePagamento
                    // uses the same call on titles it loaded.
                    repositorio.Associa(movimentacoesFinanceiras);

                    repositorio.MovimentacoesFinanceiras.SalvaMovimentacoes(movimentacoesFinanceiras);
                    // Submitting here gives every installment its Id before each one is accounted
                    // below.
                    repositorio.SubmitChanges();

                    var lancamentos = new List<LancamentoContabilBO>();
                    foreach (var movimentacao in movimentacoesFinanceiras)
                    {
                        // Each installment is accounted with the same LancamentoContabil data from
                        // the DTO. With three installments, the list ends up holding three
                        // entries.
                        var lancamentoContabil = movimentacao.Contabiliza(movimentacaoDTO.LancamentoContabil);
                        lancamentos.Add(lancamentoContabil);
                    }

                    // All entries are saved in one call and one submit. IRPF is then updated from
                    // the full list.
                    repositorio.LancamentosContabeis.Salva(lancamentos);
                    repositorio.SubmitChanges();

                    var irpfService = new LancamentoIRPFService(repositorio);
                    // In the installment path IRPF is updated from the whole list of entries
                    // rather than per entry.
                    irpfService.AtualizaLancamentoIRPF(lancamentos);

                    // The same debit-note condition as in the single-movement path. Here every
                    // installment is posted against one note, and the note is saved once.
                    if (movimentacaoDTO.IsSaida && movimentacaoDTO.IdNotaDeDebito != null && movimentacaoDTO.IdNotaDeDebito != 0)
                    {
                        var nota = repositorio.NotasDeDebito.ConsultaNota((int)movimentacaoDTO.IdNotaDeDebito);
                        if (nota == null) throw new Exception("Nota de débito não encontrada!");

                        nota.Repositorio = repositorio;

                        foreach (var movimentacao in movimentacoesFinanceiras)
                        {
                            nota.LancaDespesaAReembolsar(movimentacao);
                        }

                        repositorio.NotasDeDebito.SalvaNota(nota);
                        repositorio.SubmitChanges();
                    }

                    var transacao = movimentacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                    // The audit entry lists the ids of every installment created. The Select is
                    // evaluated after the submits have assigned those ids.
                    new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", transacao, movimentacoesFinanceiras.Select(m => m.Id));
                }

                WorkingUnit.CommitTransaction();
                // For installments there is no single movement to identify, so an empty
                // IdentificadorDTO is returned.
                id = movimentacaoDTO.Parcelamento == null ? movimentacoFinanceira.Identificador : new IdentificadorDTO();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }

            // Only reached when the try block completed, because the catch rethrows. At this point
            // id is definitely assigned.
            return id;
        }

        /// <summary>
        /// Reads one movement as a DTO. This is a plain read with no transaction.
        /// </summary>
        public MovimentacaoFinanceiraDTO ConsultaMovimentacaoFinanceira(string sessionId, int idMovimentacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new MovimentacaoFinanceiraReader().ConsultaMovimentacao(idMovimentacao);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Links a movement to a reconciliation id through the business object, then submits. The
        /// audit entry is logged as "CONCILIAÇÃO DE SALDO" against the movement id.
        /// </summary>
        public void VinculaConciliacaoFinanceira(string sessionId, int idMovimentacao, int idConciliacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var movimentacoFinanceira = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(idMovimentacao);
                if (movimentacoFinanceira == null) throw new Exception("Movimentação não encontrada!");

                movimentacoFinanceira.Repositorio = repositorio;
                movimentacoFinanceira.VinculaConciliacao(idConciliacao);
                repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacoFinanceira);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "CONCILIAÇÃO DE SALDO", idMovimentacao);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Records an opening balance on a checking account. This creates a financial movement and
        /// its accounting entry under an agricultural year chosen from the VERTICAL system
        /// parameter.
        /// </summary>
        public void ImplantaSaldoEmContaCorrente(string sessionId, ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var contaCorrente = repositorio.ContasCorrentes.ConsultaConta(implantacaoDeSaldo.IdContaCorrente);
                // The account is loaded first. A missing account aborts before any year is created
                // or saved.
                if (contaCorrente == null) throw new Exception("Conta corrente não encontrada!");

                contaCorrente.Repositorio = repositorio;

                // In the "Agrícola" vertical the balance goes into the current agricultural year.
                // Otherwise the year is looked up, or created, from the balance date.
                var anoAgricolaVO = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL");
                AnoAgricolaBO ano;

                // The comparison is exact and case-sensitive, accent included. Any other value,
                // including null, takes the branch that uses the balance date.
                if (anoAgricolaVO == "Agrícola")
                {
                    // This branch ignores implantacaoDeSaldo.Data entirely. The current year is
                    // used whatever date the balance carries.
                    ano = repositorio.AnosAgricolas.ConsultaAnoAtual();
                }
                else
                {
                    ano = repositorio.AnosAgricolas.ConsultaOuCriaAno(implantacaoDeSaldo.Data);
                }
                // An Id of 0 means the year was just created. It is saved and the year cache is
                // cleared, so later lookups see the new year.
                if (ano.Id == 0)
                {
                    repositorio.AnosAgricolas.SalvaAno(ano);
                    repositorio.SubmitChanges();
                    repositorio.AnosAgricolas.LimpaCache();
                }

                // A repository the year already holds is kept. Only a year without one gets this
                // call's repository.
                ano.Repositorio = ano.Repositorio ?? repositorio;

                // ImplantaSaldo returns the movement in position 0 and the accounting entry in
                // position 1.
                var retorno = contaCorrente.ImplantaSaldo(implantacaoDeSaldo, ano.Id);
                // The casts use as, so an element of an unexpected type becomes null instead of
                // throwing InvalidCastException at this point.
                var movimentacao = retorno[0] as MovimentacaoFinanceiraBO;
                var lancamentoContabil = retorno[1] as LancamentoContabilBO;

                repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao);
                repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                // The movement and the accounting entry are stored in one submit, which assigns
                // both Ids before the audit entries are written.
                repositorio.SubmitChanges();

                // Two audit entries are written, one for the movement and one for the accounting
                // entry, each with its own entity label and Id.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "IMPLANTAÇÃO DE SALDO", movimentacao.Id);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "IMPLANTAÇÃO DE SALDO", lancamentoContabil.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Changes an existing opening balance. It starts from the movement rather than from the
        /// account, and the movement produces the updated accounting entry.
        /// </summary>
        public void AtualizaImplantacaoDeSaldoEmContaCorrente(string sessionId, ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var movimentacao = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(implantacaoDeSaldo.IdMovimentacao);
                if (movimentacao == null) throw new Exception("Movimentação financeira não encontrada!");

                movimentacao.Repositorio = repositorio;

                // AtualizaImplantacaoDeSaldo updates the movement in place and returns the
                // accounting entry to save with it.
                var lancamentoContabil = movimentacao.AtualizaImplantacaoDeSaldo(implantacaoDeSaldo);

                repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao);
                repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                repositorio.SubmitChanges();

                // As with the original opening, both the movement and the accounting entry get
                // their own audit record, here labelled "ALTERAÇÃO".
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO FINANCEIRA", "ALTERAÇÃO", movimentacao.Id);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "ALTERAÇÃO", lancamentoContabil.Id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Reads one payroll through FolhaDePagamentoReader. SalvaFolhaDePagamento uses the same
        /// reader to build its return value.
        /// </summary>
        public FolhaDePagamentoDTO ConsultaFolhaDePagamento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FolhaDePagamentoReader().Consulta(id);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a payroll together with the payable titles generated from its compromissos, and
        /// replaces its accounting entry. The result is the payroll as re-read after all writes.
        /// </summary>
        public FolhaDePagamentoDTO SalvaFolhaDePagamento(string sessionId, FolhaDePagamentoDTO folhaDTO)
        {
            SessionController.ValidateSession(sessionId);
            // The return value is declared outside the try block, so it is assigned only after the
            // commit and returned after FinalizeWork.
            FolhaDePagamentoDTO retorno;
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The test is Id > 0, so a DTO with Id 0 or a negative Id is treated as a new
                // payroll.
                var folha = folhaDTO.Id > 0 ? repositorio.FolhasDePagamento.ConsultaFolha(folhaDTO.Id) : new FolhaDePagamentoBO();
                if (folha == null) throw new Exception("Folha não encontrada!");

                folha.Repositorio = repositorio;

                // Titles already generated by this payroll are loaded and unlinked first. When the
                // compromissos change, the old titles can then be reduced, reused or deleted
                // instead of piling up.
                var titulosFolhaAntes = new Dictionary<int, ContaAPagarBO>();
                // A new payroll has Id 0 here, so the lookup of previous titles and the unlinking
                // are skipped and the dictionary stays empty.
                if (folha.Id > 0)
                {
                    // Keying the titles by Id gives the lookups in the loop further down constant
                    // cost, and lets them return the same tracked instance.
                    titulosFolhaAntes = repositorio.ContasAPagar.ListaContasAPagarDeFolhaDePagamento(folha.Id).ToDictionary(c => c.Id);
                    // The titles are attached to this repository so the later Salva and
                    // ExcluiContasAPagar calls act on tracked instances.
                    repositorio.Associa(titulosFolhaAntes.Values);

                    if (titulosFolhaAntes.Any())
                    {
                        // The unlinked titles are saved and submitted before Atualiza changes the
                        // compromissos. The title matching further down then sees them as no
                        // longer tied to this payroll.
                        folha.DesvinculaContasAPagar(titulosFolhaAntes.Values);
                        repositorio.ContasAPagar.Salva(titulosFolhaAntes.Values);
                        repositorio.SubmitChanges();
                    }
                }

                // Atualiza runs after the unlinking. Compromissos, cost centre and company are
                // read from the updated payroll in the lines below.
                folha.Atualiza(folhaDTO);

                // Supplier ids are de-duplicated, so two compromissos for the same supplier
                // produce one id in the search.
                var idsFornecedores = folha.Compromissos.Select(c => c.IdFornecedor).Distinct().ToList();
                // The unit-of-business filter applies only when the system parameter is on and the
                // cost centre has a business unit. Otherwise null is passed and titles from every
                // unit are considered.
                var filtraCentroDeCusto = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO") ? folha.CentroDeCusto.UnidadeDeNegocio?.IdUnidadeMae : null;
                // The search starts at the earliest due date among the compromissos. For example,
                // due dates of 10/03 and 25/02 give 25/02. A payroll with no compromissos falls
                // back to today.
                var aPartirDe = folha.Compromissos.Any() ? folha.Compromissos.Min(c => (DateTime)c.Vencimento) : DateTime.Today;
                // Candidate titles are matched by company, supplier list, start date and the
                // optional business-unit filter worked out above.
                var titulosCoincidentes = repositorio.ContasAPagar.ListaContasAPagarDaFolhaDePagamento(folha.IdEmpresa, idsFornecedores, aPartirDe, filtraCentroDeCusto);
                // Each coincident title that this payroll already owned is swapped for the
                // instance loaded above. That way GeraOuAtualizaContasAPagar updates the one
                // tracked object, not a second copy of the same row.
                for (int i = 0; i < titulosCoincidentes.Count; i++)
                {
                    var titulo = titulosCoincidentes[i];
                    if (titulosFolhaAntes.ContainsKey(titulo.Id)) titulosCoincidentes[i] = titulosFolhaAntes[titulo.Id];
                }
                // GeraOuAtualizaContasAPagar returns every title to be saved, whether updated from
                // a coincident one or newly created.
                var titulos = folha.GeraOuAtualizaContasAPagar(titulosCoincidentes);
                // Updated and new titles are queued before the deletions below. Both are sent in
                // the same submit.
                repositorio.ContasAPagar.Salva(titulos);

                // A previous title is deleted only when it ends with a value of zero or less and
                // has no payments. Titles with payments are kept even if their value drops to
                // zero.
                var titulosParaExcluir = titulosFolhaAntes.Values.Where(c => c.Valor <= 0 && !c.Pagamentos.Any()).ToList();
                // ExcluiContasAPagar is called only when at least one title qualifies. The query
                // is evaluated once, by ToList above.
                if (titulosParaExcluir.Any()) repositorio.ContasAPagar.ExcluiContasAPagar(titulosParaExcluir.Select(c => c.Id));

                // The titles must be persisted before the payroll itself is saved.
                repositorio.SubmitChanges();

                repositorio.FolhasDePagamento.SalvaFolha(folha);
                // This submit stores the payroll, and for a new payroll gives it the Id that
                // Contabiliza and the audit entry use.
                repositorio.SubmitChanges();

                // On an update, the previous "Folha Pgto" accounting entry is removed before a new
                // one is generated. ValidaAnoAgricola runs first, so the whole save can fail on
                // the entry's agricultural year.
                if (folhaDTO.Id > 0)
                {
                    // The old entry is looked up by the "Folha Pgto" origin and the payroll Id
                    // from the DTO. For a new payroll this block is skipped because that Id is 0.
                    var lancamentoContabil = repositorio.LancamentosContabeis.Consulta("Folha Pgto", folhaDTO.Id);
                    if (lancamentoContabil != null)
                    {
                        lancamentoContabil.Repositorio = repositorio;
                        lancamentoContabil.ValidaAnoAgricola();
                        repositorio.LancamentosContabeis.Exclui("Folha Pgto", folhaDTO.Id);
                    }
                }
                // This submit runs even when nothing was deleted. It then has nothing pending.
                repositorio.SubmitChanges();

                // The accounting entry is built only after the payroll is saved, so folha.Id is
                // already known.
                var lancamentoContabilFolha = folha.Contabiliza();
                repositorio.LancamentosContabeis.Salva(lancamentoContabilFolha);
                repositorio.SubmitChanges();

                // Inclusion or alteration is decided from the DTO's Id, while the audit record
                // carries folha.Id, which is known only after saving.
                var transacao = folhaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "FOLHA DE PAGAMENTO", transacao, folha.Id);

                // The payroll is read back inside the transaction, so the caller gets the stored
                // state, including the generated titles.
                folhaDTO = new FolhaDePagamentoReader().Consulta(folha.Id);

                WorkingUnit.CommitTransaction();
                // The re-read DTO is assigned only after the commit succeeds, so a rollback leaves
                // retorno unassigned and the exception propagates.
                retorno = folhaDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }

            return retorno;
        }

        /// <summary>
        /// Creates several payrolls at once. Each DTO becomes a new payroll whatever its Id. Titles
        /// are generated across the whole batch, so payrolls in one call can share a title.
        /// </summary>
        public void IncluiFolhasDePagamento(string sessionId, IEnumerable<FolhaDePagamentoDTO> folhasDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var folhas = new List<FolhaDePagamentoBO>();
                var compromissos = new List<FolhaDePagamentoBO.Compromisso>();

                foreach (var folhaDTO in folhasDTO)
                {
                    // Each payroll gets the repository before Atualiza, the same order used for
                    // single saves.
                    var folha = new FolhaDePagamentoBO { Repositorio = repositorio };
                    folha.Atualiza(folhaDTO);
                    folhas.Add(folha);

                    // Compromissos from every payroll are gathered so one title search covers the
                    // whole batch.
                    compromissos.AddRange(folha.Compromissos);
                }
                // Changes are submitted after the payrolls are built and before the matching
                // titles are looked up.
                repositorio.SubmitChanges();

                // Suppliers are de-duplicated across all payrolls. Two payrolls paying the same
                // supplier contribute one id.
                var idsFornecedores = compromissos.Select(c => c.IdFornecedor).Distinct().ToList();
                // Min on an empty input throws, so an empty list of payrolls rolls back. The title
                // search uses the first payroll's company for every payroll in the batch.
                var aPartirDe = folhas.Min(f => f.MenorDataVencimento);
                // Unlike SalvaFolhaDePagamento, no business-unit filter argument is passed here.
                var titulosCoincidentes = repositorio.ContasAPagar.ListaContasAPagarDaFolhaDePagamento(folhas.First().IdEmpresa, idsFornecedores, aPartirDe);

                // Each existing title gets a fresh Uid so that existing and newly generated titles
                // can share one dictionary key space.
                foreach (var titulo in titulosCoincidentes)
                {
                    titulo.Uid = Guid.NewGuid();
                }

                // The dictionary collects every title produced in the batch, keyed by Uid. Its
                // values are what gets saved.
                var titulos = new Dictionary<Guid, ContaAPagarBO>();
                foreach (var folha in folhas)
                {
                    // Titles produced for earlier payrolls in the batch are passed along with the
                    // existing ones. A later payroll with the same supplier and due date can then
                    // update a title instead of creating a duplicate. The dictionary keeps each
                    // title only once.
                    var titulosAtualizados = folha.GeraOuAtualizaContasAPagar(titulos.Values.Union(titulosCoincidentes).ToList());
                    foreach (var titulo in titulosAtualizados)
                    {
                        // A title already present is not added again, so a title updated by
                        // several payrolls is saved once.
                        if (!titulos.ContainsKey(titulo.Uid)) titulos.Add(titulo.Uid, titulo);
                    }
                }
                // All collected titles, existing and new, are stored in one submit before any
                // payroll is saved.
                repositorio.ContasAPagar.Salva(titulos.Values);
                repositorio.SubmitChanges();

                // The payrolls are saved after their titles and submitted, so each gets the Id
                // that Contabiliza needs below.
                repositorio.FolhasDePagamento.SalvaFolhas(folhas);
                repositorio.SubmitChanges();

                var lancamentos = new List<LancamentoContabilBO>();
                foreach (var folha in folhas)
                {
                    // One accounting entry is produced per payroll. All entries are saved together
                    // in the submit that follows.
                    var lancamentoContabil = folha.Contabiliza();
                    lancamentos.Add(lancamentoContabil);
                }
                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();

                // ids is a deferred query. It is enumerated by the audit call, after the submits
                // have filled in the payroll Ids.
                var ids = folhas.Select(f => f.Id);
                new TransacaoRealizadaService().Salva(sessionId, "FOLHA DE PAGAMENTO", "INCLUSÃO", ids);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes the given payrolls and their "Folha Pgto" accounting entries using the same id
        /// list, in one submit. No ValidaAnoAgricola check runs here, unlike the save path.
        /// </summary>
        public void ExcluiFolhasDePagamento(string sessionId, IEnumerable<int> idsFolhas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                repositorio.FolhasDePagamento.ExcluiFolhas(idsFolhas);
                repositorio.LancamentosContabeis.Exclui("Folha Pgto", idsFolhas);
                repositorio.SubmitChanges();

                // The audit entry receives the whole id list. An empty list still produces an
                // audit call and a commit.
                new TransacaoRealizadaService().Salva(sessionId, "FOLHA DE PAGAMENTO", "EXCLUSÃO", idsFolhas);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the payroll parameters. This is a read with no transaction.
        /// </summary>
        public List<ParametroDeFolhaDePagamentoDTO> ListaParametrosDeFolhaDePagamento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ParametroDeFolhaDePagamentoReader().ListaParametros();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public ParametroDeFolhaDePagamentoDTO ConsultaParametroDeFolhaDePagamento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ParametroDeFolhaDePagamentoReader().ConsultaParametro(id);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a payroll parameter. The identifier is returned inside the try block
        /// after the commit, and FinalizeWork still runs in finally.
        /// </summary>
        public IdentificadorDTO SalvaParametroDeFolhaDePagamento(string sessionId, ParametroDeFolhaDePagamentoDTO parametroDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // An Id of 0 creates a parameter. Any other Id must exist, otherwise the exception
                // below rolls back.
                var parametro = parametroDTO.Id == 0 ? new ParametroDeFolhaDePagamentoBO() : repositorio.ParametrosDeFolhaDePagamento.ConsultaParametro(parametroDTO.Id);
                if (parametro == null) throw new Exception("Parâmetro não encontrado!");

                parametro.Repositorio = repositorio;
                parametro.Atualiza(parametroDTO);
                repositorio.ParametrosDeFolhaDePagamento.SalvaParametro(parametro);
                repositorio.SubmitChanges();

                var transacao = parametroDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "PARÂMETRO DE FOLHA DE PAGAMENTO", transacao, parametro.Id);

                WorkingUnit.CommitTransaction();

                return parametro.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes by Id through the repository, then writes the audit entry, in one transaction.
        /// </summary>
        public void ExcluiParametroDeFolhaDePagamento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ParametrosDeFolhaDePagamento.ExcluiParametro(id);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PARÂMETRO DE FOLHA DE PAGAMENTO", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Nothing is stored apart from the audit entry. The transaction exists only to commit that
        /// entry, one record covering all receivable ids.
        /// </summary>
        public void RegistraEnvioDeBoletosBancarios(string sessionId, List<int> idsContasAReceber)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The list is converted to an array before the call. A null idsContasAReceber
                // would throw here and roll back.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "ENVIO DE BOLETO BANCÁRIO", idsContasAReceber.ToArray());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists currencies. This is a read with no transaction.
        /// </summary>
        public List<MoedaDTO> ListaMoedas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new MoedaReader().ListaMoedas();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the quotes of one currency for a given year and month.
        /// </summary>
        public List<ValorDeMoedaDTO> ListaValoresDeMoeda(string sessionId, int idMoeda, int ano, int mes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ValorDeMoedaReader().ListaValores(idMoeda, ano, mes);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the quote of a currency for one date, as chosen by ValorDeMoedaReader.
        /// </summary>
        public ValorDeMoedaDTO ConsultaValorDeMoeda(string sessionId, int idMoeda, DateTime data)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ValorDeMoedaReader().ConsultaValor(idMoeda, data);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a currency. The action label is worked out inline from the DTO's Id,
        /// and the audit record uses the saved moeda.Id.
        /// </summary>
        public IdentificadorDTO SalvaMoeda(string sessionId, MoedaDTO moedaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var moeda = moedaDTO.Id == 0 ? new MoedaBO() : repositorio.Moedas.ConsultaMoeda(moedaDTO.Id);
                if (moeda == null) throw new Exception("Moeda não encontrada!");

                moeda.Repositorio = repositorio;
                moeda.Atualiza(moedaDTO);
                repositorio.Moedas.SalvaMoeda(moeda);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOEDAS", moedaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", moeda.Id);

                WorkingUnit.CommitTransaction();
                return moeda.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a currency by Id and then logs it. Both happen inside the same transaction.
        /// </summary>
        public void ExcluiMoeda(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.Moedas.ExcluiMoeda(id);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOEDAS", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a currency quote. When the rule below allows, it then recalculates
        /// the foreign-currency values of that currency.
        /// </summary>
        public IdentificadorDTO SalvaValorDeMoeda(string sessionId, ValorDeMoedaDTO valorDeMoedaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var valorDeMoeda = valorDeMoedaDTO.Id == 0 ? new ValorDeMoedaBO() : repositorio.ValoresDeMoedas.ConsultaValor(valorDeMoedaDTO.Id);
                if (valorDeMoeda == null) throw new Exception("Cotação não encontrada!");

                valorDeMoeda.Repositorio = repositorio;
                valorDeMoeda.Atualiza(valorDeMoedaDTO);
                repositorio.ValoresDeMoedas.SalvaValor(valorDeMoeda);
                repositorio.SubmitChanges();

                // The currency is read through MoedaReader after the quote has been submitted, so
                // DataDaUltimaCotacao comes from the database as it stands within this
                // transaction.
                var moeda = new MoedaReader().ConsultaMoeda(valorDeMoedaDTO.IdMoeda);
                // Foreign-currency values are recalculated only when the currency already has a
                // last quote and this quote falls on or after it. For example, with a last quote
                // on 10/05, saving 12/05 triggers the recalculation and saving 08/05 does not. A
                // currency with no quote yet is never recalculated here.
                var iniciado = moeda.DataDaUltimaCotacao.HasValue;
                var atualizar = iniciado && valorDeMoeda.Data >= moeda.DataDaUltimaCotacao.GetValueOrDefault();
                // The recalculation runs inside the transaction. If it throws, the saved quote is
                // rolled back as well.
                if (atualizar) new AtualizadorDeValoresEmMoedaEstrangeira().Atualiza(valorDeMoedaDTO.IdMoeda);
                
                new TransacaoRealizadaService().Salva(sessionId, "COTAÇÕES DE MOEDAS", valorDeMoedaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", valorDeMoeda.Id);

                WorkingUnit.CommitTransaction();
                return valorDeMoeda.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes one quote and recalculates the values of its currency. The quote is loaded first
        /// so its currency is still known once it is gone.
        /// </summary>
        public void ExcluiValorDeMoeda(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The quote is loaded before the deletion, so its IdMoeda is still available for
                // the recalculation after ExcluiValor.
                var valorDeMoeda = repositorio.ValoresDeMoedas.ConsultaValor(id);
                repositorio.ValoresDeMoedas.ExcluiValor(id);
                repositorio.SubmitChanges();

                // A deletion always triggers a recalculation, because the removed quote may have
                // been the one in use.
                new AtualizadorDeValoresEmMoedaEstrangeira().Atualiza(valorDeMoeda.IdMoeda);

                new TransacaoRealizadaService().Salva(sessionId, "COTAÇÕES DE MOEDAS", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }

        }

        /// <summary>
        /// Reads the exchange data of one document, found by document type and document id.
        /// </summary>
        public DocumentoEmMoedaEstrangeiraDTO ConsultaDocumentoEmMoedaEstrangeiraPorTipo(string sessionId, string tipoDeDocumento, int idDocumento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DocumentoEmMoedaEstrangeiraReader().ConsultaDocumento(tipoDeDocumento, idDocumento);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Same as the single lookup, for a list of documents of one type.
        /// </summary>
        public List<DocumentoEmMoedaEstrangeiraDTO> ListaDocumentosEmMoedaEstrangeira(string sessionId, string tipoDeDocumento, List<int> idsDocumentos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new DocumentoEmMoedaEstrangeiraReader().ListaDocumentos(tipoDeDocumento, idsDocumentos);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Applies the DTO data to each listed document's exchange record and marks it Fixado. For
        /// the three known document types, the related documents are then updated through
        /// FixacaoDeCambioService.
        /// </summary>
        public void SalvaFixacaoDeCambio(string sessionId, FixacaoDeCambioDTO fixacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The documents are matched by the exchange-record Id. The error message reports
                // IdDocumento, the Id the user sees.
                var ids = fixacao.Documentos.Select(d => d.Id).ToList();
                // The records are keyed by Id for the per-DTO lookup below. Every DTO in
                // fixacao.Documentos must find its record there.
                var documentos = repositorio.DocumentosEmMoedaEstrangeira.Lista(ids).ToDictionary(d => d.Id);
                // The loaded records go to Associa before they are changed. Salva then receives
                // these same instances.
                repositorio.Associa(documentos.Values);

                foreach (var documentoDTO in fixacao.Documentos)
                {
                    // The first missing record throws. Records already changed in memory are
                    // discarded by the rollback.
                    if (!documentos.ContainsKey(documentoDTO.Id)) throw new Exception(string.Format("Dados do câmbio do documento {0} não encontrados!", documentoDTO.IdDocumento));

                    DocumentoEmMoedaEstrangeiraBO documentoBO = documentos[documentoDTO.Id];
                    documentoBO.Atualiza(documentoDTO);
                    // The status is set after Atualiza, so every saved record ends up Fixado
                    // whatever status the DTO carried.
                    documentoBO.IdSituacaoDoCambio = SituacaoDeCambioVO.Fixado.Id;
                }

                repositorio.DocumentosEmMoedaEstrangeira.Salva(documentos.Values);
                repositorio.SubmitChanges();

                // These are the ids of the underlying documents, not of the exchange records. The
                // audit entries are written against them.
                var idsDocumentos = fixacao.Documentos.Select(d => d.IdDocumento).ToList();
                // Only these three document types get their documents updated and an audit entry.
                // Any other type still has its exchange records marked as fixed.
                switch (fixacao.TipoDeDocumento)
                {
                    // The cases match exact strings, so a type spelled any other way skips both
                    // the document update and the audit entry.
                    case "Conta a Pagar":
                        new FixacaoDeCambioService().AtualizaContasAPagar(fixacao);
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                    case "Conta a Receber":
                        new FixacaoDeCambioService().AtualizaContasAReceber(fixacao);
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                    case "Ordem de Compra":
                        new FixacaoDeCambioService().AtualizaOrdensDeCompra(fixacao);
                        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                }

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the exchange records of the given documents to EmAberto, and writes an audit
        /// entry for the three known document types.
        /// </summary>
        public void CancelaFixacaoDeCambio(string sessionId, string tipoDeDocumento, List<int> idsDocumentos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The records are found by document type and document ids together. An id that
                // belongs to another type does not count and trips the check below.
                var documentos = repositorio.DocumentosEmMoedaEstrangeira.Lista(tipoDeDocumento, idsDocumentos);
                // If any id is missing, nothing is changed. Duplicate ids in the input also fail
                // this count check.
                if (documentos.Count != idsDocumentos.Count) throw new Exception("Um ou mais documentos não foram encontrados!");

                repositorio.Associa(documentos);

                foreach (var documentoDTO in documentos)
                {
                    // Every loaded record goes back to EmAberto, whatever status it held before.
                    documentoDTO.IdSituacaoDoCambio = SituacaoDeCambioVO.EmAberto.Id;
                }
                repositorio.DocumentosEmMoedaEstrangeira.Salva(documentos);
                repositorio.SubmitChanges();

                // The audit entry is written only for the three known document types.
                switch (tipoDeDocumento)
                {
                    case "Conta a Pagar":
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "CANCELAMENTO DA FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                    case "Conta a Receber":
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "CANCELAMENTO DA FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                    case "Ordem de Compra":
                        new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE COMPRAS", "CANCELAMENTO DA FIXAÇÃO DE CAMBIO", idsDocumentos);
                        break;
                }
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public ReciboDTO ConsultaRecibo(string sessionId, string origem, int idOrigem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ReciboReader().ConsultaRecibo(origem, idOrigem);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a receipt straight from its DTO, with no business object in between. The returned
        /// identifier is built from the receipt's Id and TimeStamp after the submit.
        /// </summary>
        public IdentificadorDTO SalvaRecibo(string sessionId, ReciboDTO recibo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The action is worked out before saving, while recibo.Id still shows whether the
                // receipt is new. The Id read after the submit is the one sent to the audit entry.
                var acao = recibo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                repositorio.Recibos.SalvaRecibo(recibo);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS", acao, recibo.Id);

                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(recibo.Id, recibo.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a receipt by Id and then writes the audit entry, in one transaction.
        /// </summary>
        public void ExcluiRecibo(string sessionId, int idRecibo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.Recibos.ExcluiRecibo(idRecibo);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS", "EXCLUSÃO", idRecibo);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Builds a receipt for a movement from a document template without saving it. That is why
        /// no transaction is opened.
        /// </summary>
        public ReciboDTO GeraReciboDeMovimentacaoFinanceira(string sessionId, int idMovimentacaoFinanceira, int idModeloDeDocumento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();

                var movimentacao = repositorio.MovimentacoesFinanceiras.ConsultaMovimentacao(idMovimentacaoFinanceira);
                if (movimentacao == null) throw new Exception("Movimentação financeira não encontrada!");
                // The movement gets the repository before the client lookup and before the factory
                // reads it.
                movimentacao.Repositorio = repositorio;

                // An IdClienteFornecedor of zero or less is treated the same as a client that does
                // not exist.
                var cliente = movimentacao.IdClienteFornecedor > 0 ? repositorio.ClientesFornecedores.Consulta(movimentacao.IdClienteFornecedor) : null;
                if (cliente == null) throw new Exception("Cliente/fornecedor não encontrado!");
                // A client that already carries a repository keeps it. Only one without gets this
                // call's repository.
                cliente.Repositorio = cliente.Repositorio ?? repositorio;

                // The template comes from ModeloDeDocumentoRepository, separate from the
                // Repositorio used for the movement and client.
                var modeloReader = new ModeloDeDocumentoRepository();
                var modelo = modeloReader.ConsultaModelo(idModeloDeDocumento);
                if (modelo == null) throw new Exception("Modelo não encontrado!");

                var factory = new ReciboFactory();
                // The factory combines movement, template and client into the DTO returned to the
                // caller. Nothing is stored.
                return factory.CriaRecibo(movimentacao, modelo, cliente);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Builds an unsaved receipt for a payable. Unlike the movement version, no client is
        /// looked up.
        /// </summary>
        public ReciboDTO GeraReciboDeContaAPagar(string sessionId, int idContaAPagar, int idModeloDeDocumento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();

                var conta = repositorio.ContasAPagar.Consulta(idContaAPagar);
                if (conta == null) throw new Exception("Conta a pagar não encontrada!");
                conta.Repositorio = repositorio;

                var modeloReader = new ModeloDeDocumentoRepository();
                var modelo = modeloReader.ConsultaModelo(idModeloDeDocumento);
                if (modelo == null) throw new Exception("Modelo não encontrado!");

                var factory = new ReciboFactory();
                return factory.CriaRecibo(conta, modelo);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Builds an unsaved receipt for a receivable, in the same steps as the payable version.
        /// </summary>
        public ReciboDTO GeraReciboDeContaAReceber(string sessionId, int idContaAReceber, int idModeloDeDocumento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();

                var conta = repositorio.ContasAReceber.Consulta(idContaAReceber);
                if (conta == null) throw new Exception("Conta a receber não encontrada!");
                conta.Repositorio = repositorio;

                var modeloReader = new ModeloDeDocumentoRepository();
                var modelo = modeloReader.ConsultaModelo(idModeloDeDocumento);
                if (modelo == null) throw new Exception("Modelo não encontrado!");

                var factory = new ReciboFactory();
                return factory.CriaRecibo(conta, modelo);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the payment-term bands. This is a read with no transaction.
        /// </summary>
        public List<FaixaDePrazoDePagamentoDTO> ListaFaixasDePrazosDePagamento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FaixaDePrazoDePagamentoReader().Lista();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public FaixaDePrazoDePagamentoDTO ConsultaFaixaDePrazoDePagamento(string sessionId, int idFaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new FaixaDePrazoDePagamentoReader().ConsultaFaixa(idFaixa);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a payment-term band. Valida runs after Atualiza and before the save,
        /// so an invalid band throws and is never stored.
        /// </summary>
        public FaixaDePrazoDePagamentoDTO SalvaFaixaDePrazoDePagamento(string sessionId, FaixaDePrazoDePagamentoDTO faixaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var faixa = faixaDTO.Id == 0 ? new FaixaDePrazoDePagamentoBO() : repositorio.FaixasDePrazosDePagamento.ConsultaFaixa(faixaDTO.Id);
                if (faixa == null) throw new Exception("Faixa de prazos não encontrada!");

                faixa.Repositorio = repositorio;
                faixa.Atualiza(faixaDTO);
                faixa.Valida();
                repositorio.FaixasDePrazosDePagamento.SalvaFaixa(faixa);
                repositorio.SubmitChanges();

                var transacao = faixaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "FAIXAS DE PRAZOS DE PAGAMENTO", transacao, faixa.Id);

                WorkingUnit.CommitTransaction();

                // The incoming DTO is returned as received, not re-read after saving.
                return faixaDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a band by Id and logs the exclusion, in one transaction.
        /// </summary>
        public void ExcluiFaixaDePrazoDePagamento(string sessionId, int idFaixa)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.FaixasDePrazosDePagamento.ExcluiFaixa(idFaixa);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FAIXAS DE PRAZOS DE PAGAMENTO", "EXCLUSÃO", idFaixa);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists payables together with their origins, with no filter argument.
        /// </summary>
        public List<ContaAPagarComOrigensDTO> ListaContasAPagarComOrigens(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContaAPagarComOrigensReader().ListaContasAPagarComOrigens();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public ContasAReceberPorOrigemDTO ListaContasAReceberPorOrigem(string sessionId, FiltroDeContasAReceberPorOrigemDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContasAReceberPorOrigemReader().Lista(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Gathers three lists for one supplier: payables, write-offs and title payments. Each is
        /// read by a separate call, with no transaction.
        /// </summary>
        public SubstituicaoDeBaixasDTO ConsultaSubstituicaoDeBaixas(string sessionId, int idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var substituicao = new SubstituicaoDeBaixasDTO();
                substituicao.ContasAPagar = new SubstituicaoDeBaixasReader().ListaContasAPagar(idFornecedor);
                substituicao.Baixas = new SubstituicaoDeBaixasReader().ListaBaixas(idFornecedor);
                substituicao.Pagamentos = new MovimentacaoFinanceiraRepository().ListaPagamentosDeTitulos(idFornecedor);

                return substituicao;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Exclusions are applied before inclusions. Either list may be empty, but neither may be
        /// null.
        /// </summary>
        public void SalvaSubstituicaoDeBaixas(string sessionId, IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAExcluir, IEnumerable<SubstituicaoDeBaixasDTO.Baixa> baixasAIncluir)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var pagamentoRepository = new PagamentoDeTitulosRepository();
                
                // Any() enumerates the sequence once for the check, and the repository enumerates
                // it again. A sequence that cannot be enumerated twice would be consumed by the
                // check.
                if (baixasAExcluir.Any())
                {
                    pagamentoRepository.SalvaSubstituicoesDeBaixasExclusao(baixasAExcluir);
                }

                // Inclusions run after exclusions in the same transaction, so a failed inclusion
                // also undoes the exclusions. No audit entry is written by this operation.
                if (baixasAIncluir.Any())
                {
                    pagamentoRepository.SalvaSubstituicoesDeBaixasInclusao(baixasAIncluir);
                }

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the client and supplier categories through CategoriaDeClienteFornecedorRepository.
        /// </summary>
        public List<CategoriaDeClienteFornecedorDTO> ListaCategoriasDeClientesFornecedores(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new CategoriaDeClienteFornecedorRepository().ListaCategorias();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public CategoriaDeClienteFornecedorDTO ConsultaCategoriaDeClienteFornecedor(string sessionId, int idCategoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new CategoriaDeClienteFornecedorRepository().ConsultaCategoria(idCategoria);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a category straight from its DTO. The action label is taken before the save, while
        /// categoria.Id still shows whether it is new.
        /// </summary>
        public IdentificadorDTO SalvaCategoriaDeClienteFornecedor(string sessionId, CategoriaDeClienteFornecedorDTO categoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var transacao = categoria.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new CategoriaDeClienteFornecedorRepository().SalvaCategoria(categoria);
                // Categories are cached per database name, so the whole cache entry for this
                // database is dropped after a save.
                CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
                new TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE CLIENTES E FORNECEDORES", transacao, categoria.Id);

                WorkingUnit.CommitTransaction();
                return new IdentificadorDTO(categoria.Id, categoria.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a category by Id and logs it, in one transaction.
        /// </summary>
        public void ExcluiCategoriaDeClienteFornecedor(string sessionId, int idCategoria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new CategoriaDeClienteFornecedorRepository().ExcluiCategoria(idCategoria);
                new TransacaoRealizadaService().Salva(sessionId, "CATEGORIAS DE CLIENTES E FORNECEDORES", "EXCLUSÃO", idCategoria);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Loads the payment-authorisation tree. This is a read with no transaction.
        /// </summary>
        public ArvoreDeAutorizacoesDePagamentoDTO CarregaArvoreDeAutorizacoesDePagamento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ArvoreDeAutorizacoesDePagamentoReader().Consulta();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public AutorizacaoDePagamentoDTO ConsultaAutorizacaoDePagamento(string sessionId, int idAutorizacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AutorizacoesDePagamentoReader().Consulta(idAutorizacao);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a payment authorisation. An Id of 0 creates, any other Id must exist,
        /// and the saved identifier is returned after the commit.
        /// </summary>
        public IdentificadorDTO SalvaAutorizacaoDePagamento(string sessionId, AutorizacaoDePagamentoDTO autorizacaoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var autorizacao = autorizacaoDTO.Id == 0 ? new AutorizacaoDePagamentoBO() : repositorio.AutorizacoesDePagamento.Consulta(autorizacaoDTO.Id);
                if (autorizacao == null) throw new Exception("Autorizacao não encontrada!");

                autorizacao.Repositorio = repositorio;
                autorizacao.Atualiza(autorizacaoDTO);
                repositorio.AutorizacoesDePagamento.Salva(autorizacao);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", autorizacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", autorizacao.Id);

                WorkingUnit.CommitTransaction();
                return autorizacao.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes the listed authorisations by id in one submit. The audit entry receives the ids
        /// as an array.
        /// </summary>
        public void ExcluiAutorizacoesDePagamento(string sessionId, List<int> idsAutorizacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.AutorizacoesDePagamento.Exclui(idsAutorizacoes);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", "EXCLUSÃO", idsAutorizacoes.ToArray());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Marks every listed authorisation as authorised through AutorizaPagamento, saves them
        /// together and logs the batch.
        /// </summary>
        public void AutorizaPagamentos(string sessionId, List<int> idsAutorizacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var autorizacoes = repositorio.AutorizacoesDePagamento.Lista(idsAutorizacoes);
                // The call fails if any id is not found, so a partial batch is never authorised.
                // Duplicate ids also fail here.
                if (autorizacoes.Count != idsAutorizacoes.Count) throw new Exception("Autorização não encontrada!");

                foreach (var autorizacao in autorizacoes)
                {
                    // The business method runs per authorisation. If one throws, the whole batch
                    // rolls back.
                    autorizacao.AutorizaPagamento();
                }

                repositorio.AutorizacoesDePagamento.Salva(autorizacoes);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", "AUTORIZAÇÃO DE PGTO", idsAutorizacoes.ToArray());


                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Revokes every listed authorisation. The structure matches AutorizaPagamentos, with
        /// RevogaAutorizacaoDePagamento per item.
        /// </summary>
        public void DesautorizaPagamentos(string sessionId, List<int> idsAutorizacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var autorizacoes = repositorio.AutorizacoesDePagamento.Lista(idsAutorizacoes);
                // As with authorising, every id must resolve, or nothing is revoked.
                if (autorizacoes.Count != idsAutorizacoes.Count) throw new Exception("Autorização não encontrada!");

                foreach (var autorizacao in autorizacoes)
                {
                    autorizacao.RevogaAutorizacaoDePagamento();
                }

                repositorio.AutorizacoesDePagamento.Salva(autorizacoes);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", "CANCELAMENTO AUTORIZAÇÃO PGTO", idsAutorizacoes.ToArray());

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Projects the balance of one checking account at a reference date, through
        /// ProjecaoDeSaldoEmContaCorrenteReader.
        /// </summary>
        public ProjecaoDeSaldoEmContaCorrenteDTO ConsultaProjecaoDeSaldoEmContaCorrente(string sessionId, DateTime dataDeReferencia, int idContaCorrente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ProjecaoDeSaldoEmContaCorrenteReader().ConsultaProjecao(dataDeReferencia, idContaCorrente);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns all loan contracts in a container DTO built by ContratoDeMutuoRepository.
        /// </summary>
        public ContratosDeMutuoContainerDTO ListaContratosDeMutuo(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContratoDeMutuoRepository().ListaContratosDTO();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a loan contract straight from its DTO. The returned identifier is built from the
        /// contract's Id and TimeStamp after the repository call.
        /// </summary>
        public IdentificadorDTO SalvaContratoDeMutuo(string sessionId, ContratoDeMutuoDTO contrato)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The action label is taken before the save, while contrato.Id still shows whether
                // the contract is new.
                var transacao = contrato.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new ContratoDeMutuoRepository().SalvaContratoDTO(contrato);
                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", transacao, contrato.Id);

                WorkingUnit.CommitTransaction();
                return new IdentificadorDTO(contrato.Id, contrato.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a loan contract by Id and then writes the audit entry.
        /// </summary>
        public void ExcluiContratoDeMutuo(string sessionId, int idContrato)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new ContratoDeMutuoRepository().ExcluiContrato(idContrato);

                new TransacaoRealizadaService().Salva(sessionId, "AUTORIZAÇÕES DE PAGAMENTO", "EXCLUSÃO", idContrato);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Runs the report of payables linked to receivables, normalises it and logs the listing.
        /// The DTO is returned after the commit.
        /// </summary>
        public ContasAPagarVinculadasAContasAReceberDTO EmiteRelatorioDeContasAPagarVinculadasAContasAReceber(string sessionId, FiltroDeContasAPagarVinculadasAContasAReceberDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // A transaction is opened for this report only because the listing is written to
                // the audit log with the item count.
                WorkingUnit.StartTransaction();

                var dto = new ContasAPagarVinculadasAContasAReceberReader().EmiteRelatorio(filtro);
                // Normalize is applied to dto before the item count is taken and before dto is
                // returned.
                ContasAPagarVinculadasAContasAReceberNormalizer.Normalize(dto);
                // The listing has no single record, so the audit entry uses 0 as its id. The count
                // goes into the description, for example "12 registros." for twelve items.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR VINCULADAS A CONTAS A RECEBER", "LISTAGEM", 0, string.Format("{0} registros.", dto.Itens.Count));
                
                WorkingUnit.CommitTransaction();

                return dto;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the financing contracts for one company and supplier as proxies.
        /// </summary>
        public List<ContratoDeFinanciamentoProxy> ListaContratosDeFinanciamentoDaEmpresaEFornecedor(string sessionId, int idEmpresa, int idFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ContratoDeFinanciamentoRepository().ListaContratosDaEmpresaEFornecedor(idEmpresa, idFornecedor);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates a financing contract from the proxy, links the given payables to it and, when
        /// IRPF is on, rebuilds that contract's IRPF entries. All of this happens in one
        /// transaction.
        /// </summary>
        public void CriaContratoDeFinanciamentoEVinculaContasAPagar(string sessionId, ContratoDeFinanciamentoProxy contratoProxy, List<int> idsContasAPagar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var contrato = new ContratoDeFinanciamentoBO { Repositorio = repositorio };

                contrato.Atualiza(contratoProxy);
                repositorio.ContratosDeFinanciamento.SalvaContrato(contrato);

                // This submit assigns contrato.Id before the payables are linked to it.
                repositorio.SubmitChanges();

                // The payables are linked by id list in a separate submit, before the IRPF entries
                // are worked out.
                repositorio.ContasAPagar.VinculaContratoDeFinanciamento(idsContasAPagar, contrato.Id);
                repositorio.SubmitChanges();

                // The IRPF flag is read through the "IRPF_ATIVADO" parameter here.
                // SalvaMovimentacaoFinanceira reads IsIrpfAtivado.
                if (repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO"))
                {
                    // ContabilizaIRPF runs after the link has been submitted. A null result means
                    // there is nothing to validate or save.
                    List<LancamentoIRPFBO> lancamentos = contrato.ContabilizaIRPF();

                    if(lancamentos != null)
                    {
                        foreach(LancamentoIRPFBO lancamento in lancamentos)
                        {
                            // Every entry is validated before anything is deleted, so one invalid
                            // entry aborts the whole operation.
                            lancamento.Valida();
                        }

                        // Only entries with an origin and a reference date after the IRPF closing
                        // date have their existing entries replaced. Entries in a closed period
                        // keep their old rows deleted from the replacement list.
                        var idsLancamentos = lancamentos
                        .Where(l => l.IdOrigem.HasValue && l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        .Select(l => (int)l.IdOrigem).ToList();

                        // Old entries are deleted by origin only for the ids that passed the
                        // filter. For example, with a closing date of 31/12, an entry dated 15/01
                        // with IdOrigem 42 puts 42 in the list, while one dated 10/12 or one
                        // without IdOrigem does not. All new entries are saved regardless.
                        repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsLancamentos);
                        repositorio.LancamentosIRPF.Salva(lancamentos);
                        repositorio.SubmitChanges();
                    }
                }

                // The audit entry covers all linked payables, with the contract number as its
                // description.
                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "VINCULAÇÃO COM CONTRATO DE FINANCIAMENTO", idsContasAPagar, contrato.NumeroDoContrato);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Links payables to an existing contract, then rebuilds that contract's IRPF entries by
        /// the same rule used when a contract is created.
        /// </summary>
        public void VinculaContasAPagarAContratoDeFinanciamento(string sessionId, List<int> idsContasAPagar, int idContrato)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var contrato = repositorio.ContratosDeFinanciamento.ConsultaContrato(idContrato);
                if (contrato == null) throw new Exception("Contrato não encontrado!");

                contrato.Repositorio = repositorio;

                // The link uses idContrato directly. The loaded contract is needed only for
                // ContabilizaIRPF and the contract number in the audit entry.
                repositorio.ContasAPagar.VinculaContratoDeFinanciamento(idsContasAPagar, idContrato);
                repositorio.SubmitChanges();

                if (repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IRPF_ATIVADO"))
                {
                    List<LancamentoIRPFBO> lancamentos = contrato.ContabilizaIRPF();

                    if (lancamentos != null)
                    {
                        foreach (LancamentoIRPFBO lancamento in lancamentos)
                        {
                            lancamento.Valida();
                        }

                        // Same origin and closing-date filter as in
                        // CriaContratoDeFinanciamentoEVinculaContasAPagar, applied to the entries
                        // of this existing contract.
                        var idsLancamentos = lancamentos
                        .Where(l => l.IdOrigem.HasValue && l.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                        .Select(l => (int)l.IdOrigem).ToList();

                        repositorio.LancamentosIRPF.ExcluiLancamentosDasOrigens(idsLancamentos);
                        repositorio.LancamentosIRPF.Salva(lancamentos);
                        repositorio.SubmitChanges();
                    }
                }

                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "VINCULAÇÃO COM CONTRATO DE FINANCIAMENTO", idsContasAPagar, contrato.NumeroDoContrato);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Unlinks payables from a contract. IRPF entries are deleted when IRPF is on and rebuilt
        /// only in the "Agrícola" vertical.
        /// </summary>
        public void DesvinculaContasAPagarDeContratoDeFinanciamento(string sessionId, List<int> idsContasAPagar, int idContrato)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var contrato = repositorio.ContratosDeFinanciamento.ConsultaContrato(idContrato);
                if (contrato == null) throw new Exception("Contrato não encontrado!");

                contrato.Repositorio = repositorio;

                // The contract's IRPF entries are removed before the payables are unlinked. They
                // are rebuilt below only in the "Agrícola" vertical.
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado)
                    repositorio.LancamentosIRPF.ExcluiLancamentosDoFinanciamento(idContrato);

                // The unlink takes only the payable ids. idContrato is used for the IRPF deletion,
                // the contract lookup and the audit entry.
                repositorio.ContasAPagar.DesvinculaContratoDeFinanciamento(idsContasAPagar);
                repositorio.SubmitChanges();

                // The vertical is compared with the exact string "Agrícola". This check is
                // separate from the IRPF flag above.
                var isAgricola = repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL") == "Agrícola";
                if (isAgricola) {

                    List<LancamentoIRPFBO> lancamentos = contrato.ContabilizaIRPF();

                    if (lancamentos != null)
                    {
                        foreach (LancamentoIRPFBO lancamento in lancamentos)
                        {
                            lancamento.Valida();
                        }

                        // The rebuilt entries are saved with no deletion by origin, because the
                        // contract's entries were already removed above when IRPF is on.
                        repositorio.LancamentosIRPF.Salva(lancamentos);
                        repositorio.SubmitChanges();
                    }
                }

                new TransacaoRealizadaService().Salva(sessionId, "CONTAS A PAGAR", "VINCULAÇÃO COM CONTRATO DE FINANCIAMENTO", idsContasAPagar, contrato.NumeroDoContrato);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists cheques of an account by a number range and by optional issue dates. A null date
        /// leaves that bound to ChequesReader.
        /// </summary>
        public ChequesDTO ListaCheques(string sessionId, int idContaCorrente, int numeroInicial, int numeroFinal, DateTime? dataDeEmissaoInicial, DateTime? dataDeEmissaoFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ChequesReader().ListaCheques(idContaCorrente, numeroInicial, numeroFinal, dataDeEmissaoInicial, dataDeEmissaoFinal);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates a cheque sequence and all of its cheques from the DTO, validates it and stores
        /// both in one submit.
        /// </summary>
        public void CriaSequenciaDeCheques(string sessionId, SequenciaDeChequesDTO sequenciaDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var sequenciaFactory = new SequenciaDeChequesFactory();
                var sequencia = sequenciaFactory.CriaSequencia(sequenciaDTO);
                sequencia.Repositorio = repositorio;
                // Valida runs after the repository is assigned and before anything is saved, so an
                // invalid sequence stores neither the sequence nor its cheques.
                sequencia.Valida();
                repositorio.SequenciasDeCheques.Salva(sequencia);
                repositorio.Cheques.Salva(sequencia.Cheques);
                repositorio.SubmitChanges();

                // The audit entry records the sequence Id, which the submit above has assigned.
                new TransacaoRealizadaService().Salva(sessionId, "CONTROLE DE CHEQUES", "CRIAÇÃO DE SEQUÊNCIA", sequencia.Id);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the range of cheque numbers not yet issued for an account, as an integer
        /// interval.
        /// </summary>
        public IntervaloDeInteirosDTO ConsultaNumerosDosChequesNaoEmitidos(string sessionId, int idContaCorrente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ChequesReader().ConsultaNumerosDosChequesNaoEmitidos(idContaCorrente);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Issues cheques from pending entries, consuming consecutive cheque numbers, and deletes
        /// those pending entries in the same transaction.
        /// </summary>
        public void EmiteCheques(string sessionId, EmissaoDeChequesDTO emissaoDeCheques)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The cheques to issue take consecutive numbers from the first available one. For
                // example, a first number of 120 and 3 cheques gives 120, 121 and 122. A missing
                // number in that range fails the whole issue.
                var cheques = repositorio.Cheques.Lista(emissaoDeCheques.IdContaCorrente, emissaoDeCheques.NumeroDoPrimeiroChequeDisponivel, emissaoDeCheques.ChequesAEmitir.Count).ToDictionary(c => c.Numero);

                // The counter starts at the first available number and advances once per pending
                // entry. The n-th entry therefore uses the first number plus n−1.
                int numero = emissaoDeCheques.NumeroDoPrimeiroChequeDisponivel;
                var emitidos = new List<ChequeBO>();
                foreach (var dto in emissaoDeCheques.ChequesAEmitir)
                {
                    // With comma grouping, the format pads to six digits, so 1234 is shown as
                    // "001,234".
                    if (!cheques.ContainsKey(numero)) throw new Exception(string.Format("Cheque {0:000,000} não encontrado!", numero));

                    var cheque = cheques[numero];
                    cheque.Repositorio = repositorio;
                    // Every cheque in the batch is issued with the same date from the request.
                    // Each pending DTO supplies the details of its own cheque.
                    cheque.Emite(dto, emissaoDeCheques.Data);
                    emitidos.Add(cheque);

                    numero++;
                }

                // These ids refer to the pending entries, not to the cheques. The audit entry
                // below uses the cheque Ids instead.
                var idsChequesAEmitir = emissaoDeCheques.ChequesAEmitir.Select(c => c.Id).ToList();
                // The pending cheques are removed once they have been issued, in the same
                // transaction.
                repositorio.ChequesAEmitir.Exclui(idsChequesAEmitir);

                repositorio.Cheques.Salva(emitidos);
                repositorio.SubmitChanges();

                // The audit records the Ids of the issued ChequeBO objects, after the submit.
                var ids = emitidos.Select(c => c.Id).ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "CONTROLE DE CHEQUES", "EMISSÃO", ids);
                
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Changes the status of one cheque and writes an audit description of its date, status and
        /// notes. It returns the cheque's identifier after the commit.
        /// </summary>
        public IdentificadorDTO AlteraSituacaoDeCheque(string sessionId, AlteracaoDeSituacaoDeChequeDTO alteracaoDeSituacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var cheque = repositorio.Cheques.Consulta(alteracaoDeSituacao.IdCheque);
                if (cheque == null) throw new Exception("Cheque não encontrado!");

                cheque.Repositorio = repositorio;
                cheque.AlteraSituacao(alteracaoDeSituacao);

                repositorio.Cheques.Salva(cheque);
                repositorio.SubmitChanges();

                var descricao = new StringBuilder();
                // The date, status and, when present, notes go into the audit description, one per
                // line.
                descricao.AppendLine(string.Format("Data: {0}", alteracaoDeSituacao.Data));
                descricao.AppendLine("Situação: " + alteracaoDeSituacao.Situacao);
                if (!string.IsNullOrEmpty(alteracaoDeSituacao.Observacoes)) descricao.AppendLine("Observações: " + alteracaoDeSituacao.Observacoes);

                new TransacaoRealizadaService().Salva(sessionId, "CONTROLE DE CHEQUES", "ALTERAÇÃO DE SITUAÇÃO", alteracaoDeSituacao.IdCheque, descricao.ToString());
                
                WorkingUnit.CommitTransaction();
                return cheque.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public List<ChequeAEmitirDTO> ListaChequesAEmitir(string sessionId, int idContaCorrente)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ChequesAEmitirReader().ListaChequesAEmitir(idContaCorrente);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public ChequeAEmitirDTO ConsultaChequeAEmitir(string sessionId, int idChequeAEmitir)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ChequesAEmitirReader().ConsultaChequeAEmitir(idChequeAEmitir);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a pending cheque. Unlike most saves in this class, no audit entry is
        /// written.
        /// </summary>
        public IdentificadorDTO SalvaChequeAEmitir(string sessionId, ChequeAEmitirDTO chequeAEmitirDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var chequeAEmitir = chequeAEmitirDTO.Id == 0 ? new ChequeAEmitirBO() : repositorio.ChequesAEmitir.Consulta(chequeAEmitirDTO.Id);
                if (chequeAEmitir == null) throw new Exception("Cheque a emitir não encontrado!");

                chequeAEmitir.Repositorio = repositorio;

                chequeAEmitir.Atualiza(chequeAEmitirDTO);
                repositorio.ChequesAEmitir.Salva(chequeAEmitir);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return chequeAEmitir.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates all pending cheques in one submit. An empty input still submits and commits with
        /// nothing pending.
        /// </summary>
        public void CriaChequesAEmitir(string sessionId, IEnumerable<ChequeAEmitirDTO> chequesAEmitirDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                foreach (var chequeAEmitirDTO in chequesAEmitirDTO)
                {
                    var chequeAEmitir = new ChequeAEmitirBO(){ Repositorio = repositorio };
                    chequeAEmitir.Atualiza(chequeAEmitirDTO);

                    repositorio.ChequesAEmitir.Salva(chequeAEmitir);
                }
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes pending cheques by id in one submit, with no audit entry.
        /// </summary>
        public void ExcluiChequesAEmitir(string sessionId, IEnumerable<int> idsChequesAEmitir)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.ChequesAEmitir.Exclui(idsChequesAEmitir);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Runs the cash-generation query with both a filter and a preferences DTO, passed
        /// unchanged to GeracaoDeCaixaReader.
        /// </summary>
        public GeracaoDeCaixaDTO ConsultaGeracaoDeCaixa(string sessionId, FiltroDaGeracaoDeCaixaDTO filtro, PreferenciasDaGeracaoDeCaixaDTO preferencias)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new GeracaoDeCaixaReader().Consulta(filtro, preferencias);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

    }
}
