/*
 * Exposes the sales operations as session-checked service calls. These cover sale options, grain
 * sale contracts and their receivable forecasts, price fixings, invoices, standard invoices, stock
 * projections, output notes and their NFe events, NFe number voidings, delivery confirmations, and
 * transport and order records. Every method validates the session, binds the working unit with
 * Init and releases it with FinalizeWork in a finally block. Reads hand the query to a reader,
 * repository, DAO or manager and return its result. Writes open a transaction, change objects
 * loaded through one Repositorio, submit between dependent steps, write an audit record and
 * commit, rolling back and rethrowing on any exception. Work outside the database, such as
 * clearing the customer cache or publishing stock events, runs only after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.entity;

using Domain.Estoques;
using Constants.VO;
using DataAccess.Context;
using DataAccess.Repository;
using DataAccess.Reader;
using DataAccess.DAO;
using DataTransfer.DTO;
using Domain;
using DataTransfer.Proxy;
using BusinessObjects.service;
using Domain.Financeiro;
using Domain.Administracao;
using Domain.interfaces;
using Infra.TypeExtension;
using BusinessObjects.manager;
using Domain.ContabilidadeGerencial;
using DataAccess.Cache;
using Domain.Evento;
using Domain.dto;
using Domain.Servicos;
using ClienteFornecedorBO = Domain.Financeiro.ClienteFornecedorBO;
using Domain.Vendas;

namespace VeldeVik.services
{
    /// <summary>
    /// The service declares no fields. Each call builds its own readers, repositories, managers and
    /// TransacaoRealizadaService instances, so nothing carries over in the service object from one
    /// call to the next. Shared state lives in the session, the working unit and the cache.
    /// </summary>
    public class VendasService :IVendasService
    {
        #region Opções de Vendas

        /// <summary>
        /// The three status flags and the crop-year id go unchanged to
        /// OpcaoDeVendaRepository.Lista, which does all the filtering. The list it builds is
        /// returned as is.
        /// </summary>
        public List<OpcaoDeVendaDTO> ListaOpcoesDeVendas(string sessionId, bool aExercer, bool exercida, bool cancelada, int idAnoAgricola)
        {
            // Every service method validates the session first, outside the try, so an invalid
            // session never opens a unit of work.
            SessionController.ValidateSession(sessionId);
            
            try
            {
                // Init binds the unit of work to the session's database. FinalizeWork in the
                // finally releases it even when the read throws.
                WorkingUnit.Init(sessionId);
              
                // The return expression is evaluated before the finally block runs. The repository
                // therefore finishes its read while the unit of work is still bound, and
                // FinalizeWork runs only after the list exists.
                return new OpcaoDeVendaRepository().Lista(aExercer, exercida, cancelada, idAnoAgricola);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads a single option by id through the repository. No null check is made here, so the
        /// caller receives whatever Consulta yields for an unknown id.
        /// </summary>
        public OpcaoDeVendaDTO ConsultaOpcaoDeVenda(string sessionId, int idOpcao)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                // Read-only, so no transaction is started. Only Init and FinalizeWork surround the
                // call, as in the listing above.
                return new OpcaoDeVendaRepository().Consulta(idOpcao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a sale option and returns its identifier. The Id and TimeStamp are read from the
        /// DTO after Salva, so any values the save wrote back onto the passed object reach the
        /// caller.
        /// </summary>
        public IdentificadorDTO SalvaOpcaoDeVenda(string sessionId, OpcaoDeVendaDTO opcao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // Writes run in one transaction. Any exception rolls back all the changes and the
                // audit record, then rethrows the original exception.
                WorkingUnit.StartTransaction();

                // Decided before saving, because the save gives a new option its Id.
                string transacao = opcao.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new OpcaoDeVendaRepository().Salva(opcao);

                // The audit record is written inside the same transaction, so it is discarded if
                // the save fails.
                new TransacaoRealizadaService().Salva(sessionId, "OPÇÕES DE VENDA", transacao, opcao.Id);

                // The commit runs only after both the save and its audit record succeed. An
                // exception thrown by CommitTransaction itself also lands in the catch below and
                // triggers RollbackTransaction.
                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(opcao.Id, opcao.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                // A bare throw rethrows the same exception object with its original stack trace.
                // Callers see the repository's or audit service's own error, not a wrapped one.
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes an option by id and audits the deletion under the same screen name used for
        /// saves. The deletion and its audit record commit together or not at all.
        /// </summary>
        public void ExcluiOpcaoDeVenda(string sessionId, int idOpcao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Only the id reaches Exclui and the audit call. No option is loaded first, so an
                // id that matches nothing is not rejected at this level.
                new OpcaoDeVendaRepository().Exclui(idOpcao);

                new TransacaoRealizadaService().Salva(sessionId, "OPÇÕES DE VENDA", "EXCLUSÃO", idOpcao);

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
        /// Changes only the cancellation date of an existing option and returns the refreshed
        /// identifier. Every other field of the option is saved back exactly as Consulta read it.
        /// </summary>
        public IdentificadorDTO AlteraDataDeCancelamentoDeOpcaoDeVenda(string sessionId, int idOpcao, DateTime? dataDoCancelamento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Reads the option, changes only its cancellation date and saves it again. A null
                // date clears the cancellation.
                OpcaoDeVendaDTO opcao = new OpcaoDeVendaRepository().Consulta(idOpcao);
                opcao.DataDoCancelamento = dataDoCancelamento;

                // A separate OpcaoDeVendaRepository instance performs the save. Both the read
                // above and this write run in the same working unit and the transaction opened at
                // the start of the method.
                new OpcaoDeVendaRepository().Salva(opcao);

                // The audit text records either the new date in dd/MM/yyyy or that the date was
                // removed.
                string convertido = !dataDoCancelamento.HasValue ? "Removida a data do cancelamento" : string.Format("Data do cancelamento: {0:dd/MM/yyyy}", dataDoCancelamento.Value);

                // The audit uses the option id passed by the caller with action ALTERAÇÃO, plus
                // the formatted text. A cleared date and a newly set date are both recorded as
                // changes.
                new TransacaoRealizadaService().Salva(sessionId, "OPÇÕES DE VENDA", "ALTERAÇÃO", idOpcao, convertido);

                WorkingUnit.CommitTransaction();

                // The identifier is read from the saved DTO, so the caller gets the TimeStamp as
                // Salva left it on the object.
                return new IdentificadorDTO(opcao.Id, opcao.TimeStamp);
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
        /// Mirrors AlteraDataDeCancelamentoDeOpcaoDeVenda for the exercise date. Both methods set
        /// one field, save the whole option again, audit as ALTERAÇÃO with a text and return the
        /// identifier from the saved DTO.
        /// </summary>
        public IdentificadorDTO AlteraDataDeExercicioDeOpcaoDeVenda(string sessionId, int idOpcao, DateTime? dataDoExercicio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Same flow as the cancellation date: null clears the exercise date, and the audit
                // text shows the date or its removal.
                OpcaoDeVendaDTO opcao = new OpcaoDeVendaRepository().Consulta(idOpcao);
                opcao.DataDoExercicio = dataDoExercicio;

                new OpcaoDeVendaRepository().Salva(opcao);

                string convertido = !dataDoExercicio.HasValue ? "Removida a data do exercício" : string.Format("Data do exercício: {0:dd/MM/yyyy}", dataDoExercicio.Value);

                // The text produced above goes into the audit call. The exercise date and the
                // cancellation date are changed only through their own separate methods.
                new TransacaoRealizadaService().Salva(sessionId, "OPÇÕES DE VENDA", "ALTERAÇÃO", idOpcao, convertido);

                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(opcao.Id, opcao.TimeStamp);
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

        #region Contratos de vendas de Grãos
        /// <summary>
        /// Returns the client's contracts that the reader counts as not closed. The reader builds
        /// the proxies directly, so no business object or Repositorio is involved in this read.
        /// </summary>
        public IEnumerable<ContratoDeVendaDeGraosProxy> ListaContratosNaoEncerradosDoCliente(string sessionId, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);               

                return new ContratoDeVendaDeGraosReader().ListaContratosNaoEncerradosDoCliente(idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads a contract as a DTO through ContratoDeVendaDeGraosReader rather than through
        /// Repositorio, so no business rules of the contract object run on a plain read.
        /// </summary>
        public ContratoDeVendaDeGraosDTO ConsultaContrato(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ContratoDeVendaDeGraosReader().Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a grain sale contract from the DTO, then keeps its receivable
        /// forecasts in step with it. The contract, its audit records and any forecast changes
        /// commit together in one transaction.
        /// </summary>
        public IdentificadorDTO SalvaContrato(string sessionId, ContratoDeVendaDeGraosDTO contratoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 means a new contract. Any other Id must exist, otherwise the method throws
                // before anything is changed.
                ContratoDeVendaDeGraosBO contrato = contratoDTO.Id == 0 ? new ContratoDeVendaDeGraosBO() : repositorio.ContratosDeVendaDeGraos.Consulta(contratoDTO.Id);

                if (contrato == null)
                    throw new Exception("Contrato não encontrado!");

                // The repository is attached before Atualiza and before the forecast calls below.
                // The contract's own methods then work against the same repository and transaction
                // as this call.
                contrato.Repositorio = repositorio;

                contrato.Atualiza(contratoDTO);

                repositorio.ContratosDeVendaDeGraos.Salva(contrato);

                // The contract is submitted first so a new contract has its Id for the audit
                // record and for the forecasts that point at it.
                repositorio.SubmitChanges();

                // The action and the new-contract test below both read contratoDTO.Id, while the
                // audit record and the forecasts use contrato.Id, the key available after
                // SubmitChanges. For a new contract the DTO shows 0 and the object shows the new
                // key.
                new TransacaoRealizadaService().Salva(sessionId, "CONTRATOSS DE VENDA DE GRÃOS", contratoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", contrato.Id);

                // Forecasts are generated only for a new contract, and only when the system
                // parameter is on. Any other save rebuilds the existing forecasts of type
                // "Previsao".
                bool criarPrevisoes = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CRIAR_PREVISAO_CONTRATOS_DE_VENDA");
                // Both conditions must hold. A new contract with the parameter off falls into the
                // else branch, which finds no forecasts yet for the new id and so changes nothing.
                if (contratoDTO.Id == 0 && criarPrevisoes)
                {
                    List<ContaAReceberBO> previsoes = contrato.GeraPrevisoesFinanceiras();
                    // GeraPrevisoesFinanceiras may hand back null or an empty list. Either one
                    // skips the receivables save, the second submit and the receivables audit
                    // record.
                    if (previsoes != null && previsoes.Any())
                    {
                        repositorio.ContasAReceber.Salva(previsoes);
                        repositorio.SubmitChanges();

                        // A single audit call covers every generated forecast. The ids are read
                        // after the second SubmitChanges, so they carry their database keys.
                        new TransacaoRealizadaService().Salva(sessionId, "CONTAS A RECEBER", "INCLUSÃO", previsoes.Select(c => c.Id).ToArray());
                    }
                }
                else
                {
                    // Existing forecasts are passed to AtualizaPrevisoesFinanceiras, and the list
                    // that goes to Exclui afterwards is the same one. Records that stay in it
                    // after that call are deleted.
                    List<ContaAReceberBO> contasAReceber = repositorio.ContasAReceber.Lista("Contrato Grãos", contrato.Id).Where(p => p.Tipo == "Previsao").ToList();

                    // When the contract has no forecasts of type "Previsao", nothing is rebuilt
                    // here, even if the contract's values changed in this save.
                    if (contasAReceber.Any())
                    {
                        // paraSalvar holds the forecasts that AtualizaPrevisoesFinanceiras returns
                        // to be kept or created. An empty result saves nothing, and the deletions
                        // below still run.
                        List<ContaAReceberBO> paraSalvar = contrato.AtualizaPrevisoesFinanceiras(contasAReceber);
                        if (paraSalvar.Any())
                            repositorio.ContasAReceber.Salva(paraSalvar);

                        if (contasAReceber.Any())
                            repositorio.ContasAReceber.Exclui(contasAReceber);

                        // One SubmitChanges applies both the forecast saves and the deletions
                        // queued just above.
                        repositorio.SubmitChanges();
                    }
                }

                WorkingUnit.CommitTransaction();

                // Identificador is read after the commit from the contract object, so it carries
                // the contract's saved key.
                return contrato.Identificador;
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
        /// Creates forecasts on demand for an existing contract that has no receivables yet. The
        /// new forecasts are audited with the contract number as their description.
        /// </summary>
        public void GeraPrevisoesFinanceirasDeContratoDeVendaDeGraos(string sessionId, int idContrato)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // This lookup is not filtered by type, unlike the save and delete paths that only
                // consider "Previsao". A contract that already has a title also blocks generation.
                List<ContaAReceberBO> previsoes = repositorio.ContasAReceber.Lista("Contrato Grãos", idContrato);

                // Generating forecasts is refused if any receivable already exists for the
                // contract, of any type. This keeps the forecasts from being duplicated.
                if (previsoes.Any())
                    throw new Exception("O contrato já possui previsões!");

                ContratoDeVendaDeGraosBO contrato = repositorio.ContratosDeVendaDeGraos.Consulta(idContrato);

                if (contrato == null)
                    throw new Exception("Contrato não encontrado!");

                contrato.Repositorio = repositorio;

                List<ContaAReceberBO> previsoesFinanceiras = contrato.GeraPrevisoesFinanceiras();

                // The forecasts are saved and submitted before the audit call, so their generated
                // ids are available for the record that lists them.
                repositorio.ContasAReceber.Salva(previsoesFinanceiras);
                repositorio.SubmitChanges();

                // The description appends the contract number to a fixed prefix. For example,
                // contract number 42 is recorded as "Contrato de venda 42".
                new TransacaoRealizadaService().Salva(sessionId, 
                                                      "CONTAS A RECEBER", 
                                                      "INCLUSÃO", 
                                                      previsoesFinanceiras.Select(c => c.Id).ToArray(),
                                                      "Contrato de venda " +contrato.Numero);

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
        /// Deletes a grain sale contract together with its forecast receivables, all inside one
        /// transaction.
        /// </summary>
        public void ExcluiContrato(string sessionId, int idContrato)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // The contract is removed and submitted before its forecasts. Only receivables of
                // type "Previsao" are deleted with it. Titles are kept.
                repositorio.ContratosDeVendaDeGraos.Exclui(idContrato);

                // The forecast lookup that follows needs only the contract id, so it still finds
                // the receivables after the contract row is gone. A failure at either step rolls
                // back both.
                repositorio.SubmitChanges();

                List<ContaAReceberBO> previsoes = repositorio.ContasAReceber.Lista("Contrato Grãos", idContrato).Where(p => p.Tipo == "Previsao").ToList();

                if (previsoes.Any())
                {
                    repositorio.ContasAReceber.Exclui(previsoes);

                    repositorio.SubmitChanges();
                }

                // The audit record uses the id passed in, which still identifies the deleted
                // contract in the audit trail.
                new TransacaoRealizadaService().Salva(sessionId, "CONTRATOSS DE VENDA DE GRÃOS", "EXCLUSÃO", idContrato);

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
        /// Returns the delivery places that the contract reader collects, as plain strings. There
        /// is no filter apart from the session's database.
        /// </summary>
        public IEnumerable<string> ListaLocaisDeEntrega(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ContratoDeVendaDeGraosReader().ListaLocaisDeEntrega();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the contract tree through its own reader. The session is the only input, so the
        /// tree is built the same way for every caller of that database.
        /// </summary>
        public ArvoreDeContratosDeVendaDeGraosDTO ConsultaArvoreDeContratosDeVendaDeGraos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArvoreDeContratosDeVendaDeGraosReader().ConsultaArvore();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the purchases of one stock item that can be linked to sale contracts, exactly as
        /// ComprasAVincularAContratosDeVendasReader assembles them.
        /// </summary>
        public ComprasAVincularAContratosDeVendasDTO ListaComprasAVincularAContratosDeVenda(string sessionId, int idItemDeEstoque)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ComprasAVincularAContratosDeVendasReader().ListaComprasAVincular(idItemDeEstoque);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Fixação de Preços
        /// <summary>
        /// Price fixings go through FixacaoDePrecoManager and use the FixacaoDePreco entity type
        /// directly, not a DTO paired with a business object.
        /// </summary>
        public IEnumerable<FixacaoDePreco> ListaFixacoesDePrecos(string sessionId, int idContrato)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new FixacaoDePrecoManager().Lista(idContrato);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one fixing entity by id, as the manager loads it.
        /// </summary>
        public FixacaoDePreco ConsultaFixacaoDePreco(string sessionId, int idFixacaoDePreco)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new FixacaoDePrecoManager().Consulta(idFixacaoDePreco);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a fixing through the manager and returns the entity the manager hands back, not
        /// the argument that was passed in.
        /// </summary>
        public FixacaoDePreco SalvaFixacaoDePreco(string sessionId, Domain.entity.FixacaoDePreco fixacaoDePreco)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Decided before saving, because the save gives a new fixing its Id.
                string transacao = fixacaoDePreco.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                FixacaoDePreco retorno = new FixacaoDePrecoManager().Salva(fixacaoDePreco);

                // The audit reads the Id from the argument after the manager's save. The action
                // text was chosen before the save, when a new fixing still had Id 0.
                new TransacaoRealizadaService().Salva(sessionId, "FIXAÇÕES DE PREÇOS", transacao, fixacaoDePreco.Id);

                WorkingUnit.CommitTransaction();

                return retorno;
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
        /// Deletes the fixing that is passed in as a whole entity. Its Id then feeds the audit
        /// record.
        /// </summary>
        public void ExcluiFixacaoDePreco(string sessionId, Domain.entity.FixacaoDePreco fixacaoDePreco)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new FixacaoDePrecoManager().Exclui(fixacaoDePreco);

                new TransacaoRealizadaService().Salva(sessionId, "FIXAÇÕES DE PREÇOS", "EXCLUSÃO", fixacaoDePreco.Id); 
                    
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

        #region Faturas
        /// <summary>
        /// Returns the months that have invoicing, arranged by FaturaReader into an ArvoreDeMeses
        /// tree.
        /// </summary>
        public ArvoreDeMeses ConsultaMesesDeFaturamento(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {  
              WorkingUnit.Init(sessionId);              

              return new FaturaReader().ConsultaMesesDeFaturamento();
            }
            finally
            {
              WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads the invoices for the given ids as DTOs in a single reader call.
        /// </summary>
        public List<FaturaDTO> ListaFaturasIdentificadas(string sessionId, List<int> idsFaturas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new FaturaReader().ListaFaturas(idsFaturas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists what remains to be invoiced for a crop year and a client, as VendasAFaturarReader
        /// computes it.
        /// </summary>
        public VendasAFaturarDTO ListaVendasAFaturar(string sessionId, int idAnoAgricola, int idCliente)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VendasAFaturarReader().Lista(idAnoAgricola, idCliente);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        
        /// <summary>
        /// Reads one invoice as a DTO. The write path below instead works on FaturaBO loaded
        /// through Repositorio.
        /// </summary>
        public FaturaDTO ConsultaFatura(string sessionId, int idFatura)
        {
          SessionController.ValidateSession(sessionId);
          
          try
          {  
            WorkingUnit.Init(sessionId);              

            return new FaturaReader().ConsultaFatura(idFatura);
          }
          finally
          {
            WorkingUnit.FinalizeWork();
          }
        }

        /// <summary>
        /// Saves an invoice and everything that depends on it in one transaction. This includes a
        /// requested due-date change, the invoice itself, its postings for sales notes, debit notes
        /// and service receipts, and the forecasts its installments settle. Each step that needs
        /// generated keys submits first, so a failure anywhere rolls all of them back.
        /// </summary>
        public IdentificadorDTO SalvaFatura(string sessionId, FaturaDTO faturaDTO)
        {
          SessionController.ValidateSession(sessionId);
          
          try
          {  
              WorkingUnit.Init(sessionId);
              WorkingUnit.StartTransaction();

              // The current user comes from the session. It goes both into the approval request
              // and into fatura.Atualiza.
              UsuarioDTO usuario = SessionController.GetSession(sessionId).Usuario;

              Repositorio repositorio = new Repositorio();
              
              // Id 0 creates an invoice. A non-zero Id that is not found aborts the save.
              FaturaBO fatura = faturaDTO.Id == 0 ? new FaturaBO() : repositorio.Faturas.ConsultaFatura(faturaDTO.Id);

              if (fatura == null)
                  throw new Exception("Fatura não encontrada!");

              fatura.Repositorio = repositorio;

              // A request to change installment due dates is not applied directly. It creates an
              // approval for the company and user, and only one pending approval per invoice is
              // allowed.
              if (faturaDTO.AlteracaoDeDuplicatas != null)
              {
                  // Pending approvals are found by operation code and invoice id. For a new
                  // invoice the id is still 0 at this point.
                  List<AprovacaoBO> aprovacoesPendentes = repositorio.Aprovacoes.ListaAprovacoesPendentes(OperacaoAAprovarVO.AlteracaoDeDuplicatasDeFaturaDeVenda.Codigo, faturaDTO.Id);

                  if (aprovacoesPendentes.Any())
                      throw new Exception("Alteração de vencimento não permitida porque há outra solicitação pendente para o mesmo documento!");

                  // The builder receives the company, the user and the requested installment
                  // changes. The invoice itself is still updated below from the rest of the DTO.
                  AprovacaoBO aprovacao = new AprovacaoBuilder().GeraAlteracaoDeDuplicatasDeFaturaDeVenda(faturaDTO.IdEmpresa, usuario.Id, faturaDTO.AlteracaoDeDuplicatas);

                  repositorio.Aprovacoes.IncluiAprovacao(aprovacao);

                  // The approval is submitted at once, ahead of the invoice changes. It still
                  // commits or rolls back together with them.
                  repositorio.SubmitChanges();
              }

              // Atualiza applies the DTO to the invoice together with the session user.
              fatura.Atualiza(faturaDTO, usuario);

              repositorio.Faturas.SalvaFatura(fatura);

              // Submitted before any posting is built, so a new invoice has its generated Id when
              // the posters and receipts below read it.
              repositorio.SubmitChanges();

              // Computed before the Id is copied into the DTO. After the copy, a new invoice would
              // no longer show Id 0.
              string transacao = faturaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

              // The DTO takes the generated Id so that the posters and the audit record below see
              // the saved invoice.
              faturaDTO.Id = fatura.Id;

              // Only sales invoices with a positive net total are posted here. Invoices without
              // output notes use the invoice poster. Otherwise the posting is built from the notes
              // and reuses the id of the existing posting, so it is replaced and not duplicated.
              if (fatura.TipoDeFatura == "Vendas")
              {
                  // If there is no earlier posting, a blank one supplies Id 0, which makes the
                  // save an insert.
                  LancamentoContabilBO lancamentoOriginal = repositorio.LancamentosContabeis.Consulta("Fatura", fatura.Id) ?? new LancamentoContabilBO();

                  // An invoice with a net total of zero or less gets no new posting in this
                  // branch, and the earlier posting found above is left as it was.
                  if (fatura.ValorTotalLiquido > 0)
                  {
                      if (!fatura.IdsNotasFiscais.Any())
                          new ContabilizadorDeFaturas(repositorio).ContabilizaFaturaDeVendas(faturaDTO);
                      else
                      {
                          LancamentoContabilBO lancamento = fatura.ContabilizaFaturaDeNotasFiscaisDeSaida();
                          // The posting is rebuilt from the notes on every save. For example, if
                          // the earlier posting has Id 315, the rebuilt one is saved as 315. With
                          // no earlier posting it keeps Id 0 and is inserted.
                          lancamento.Id = lancamentoOriginal.Id;

                          repositorio.LancamentosContabeis.Salva(lancamento);
                          repositorio.SubmitChanges();

                          // The IRPF entries are derived from the saved posting. This runs after
                          // SubmitChanges so the posting has its final Id.
                          new Domain.IRPF.LancamentoIRPFService(repositorio).Contabiliza(lancamento);
                      }
                  }
              }

              // Each debit note is posted again. When a posting for that note already exists, its
              // Id is reused so the save updates it and does not insert a second one.
              if (fatura.ContemNotasDeDebito())
              {
                  // All debit-note ids feed one lookup of their existing postings, so the loop
                  // below needs no query per note.
                  List<int> idsNotas = fatura.IdsNotasDeDebito();

                  // ToDictionary throws if two postings share the same origin note. There is at
                  // most one posting per debit note.
                  Dictionary<int, LancamentoContabilBO> lancamentosPorNota = repositorio.LancamentosContabeis.Lista("NotaDeDebito", idsNotas).ToDictionary(l => l.IdOrigem);

                  foreach (NotaDeDebitoBO nota in fatura.NotasDeDebito)
                  {
                      // Each note gets the shared repository before Contabiliza, so its posting is
                      // built against the same transaction.
                      nota.Repositorio = repositorio;
                      LancamentoContabilBO lancamento = nota.Contabiliza();

                      if (lancamentosPorNota.ContainsKey(nota.Id))
                      {
                          LancamentoContabilBO lancamentoOriginal = lancamentosPorNota[nota.Id];
                          lancamento.Id = lancamentoOriginal.Id;
                      }

                      // The postings are only queued inside the loop. The SubmitChanges after the
                      // loop sends all of them together.
                      repositorio.LancamentosContabeis.Salva(lancamento);
                  }

              }

              // This one submit sends every debit-note posting queued above. The service-receipt
              // posting that follows runs after it.
              repositorio.SubmitChanges();

              if (fatura.ContemRecibosDeServicos())
                  new ContabilizadorDeFaturas(repositorio).ContabilizaRecibosDeServicos(faturaDTO);


              // Only installments that point at a forecast and say how to settle it are processed
              // here. A null installment list counts as empty.
              List<FaturaDTO.Duplicata> baixas = faturaDTO.Duplicatas == null ? new List<FaturaDTO.Duplicata>() : faturaDTO.Duplicatas.Where(d => d.IdPrevisao.HasValue && d.FormaDeBaixaDaPrevisao != null).ToList();
              // Several installments may settle the same forecast, so the ids are deduplicated
              // before loading.
              List<int> idsPrevisoes = baixas.Select(d => d.IdPrevisao.Value).Distinct().ToList();

              // Collects the ids of forecasts to delete. They are kept apart because each one also
              // leaves the dictionary once it is marked.
              List<int> excluidas = new List<int>();

              if (idsPrevisoes.Any())
              {
                  // Forecasts are keyed by Id, so each installment finds its own forecast in one
                  // lookup. The ids were deduplicated above, and ToDictionary needs unique keys.
                  Dictionary<int, ContaAReceberBO> previsoes = repositorio.ContasAReceber.Lista(idsPrevisoes).ToDictionary(p => p.Id);

                  // Installments are handled in DTO order, and reductions on the same forecast
                  // accumulate. For example, a forecast of 1000 settled by two "Atualizar o valor"
                  // installments of 300 ends at 400.
                  foreach (FaturaDTO.Duplicata duplicata in baixas)
                  {
                      // A forecast already deleted by an earlier installment needs no further settling.
                      if (excluidas.Contains(duplicata.IdPrevisao.Value))
                          continue;

                      // Each installment's forecast must exist among those loaded. Any missing id
                      // aborts the save.
                      if (!previsoes.ContainsKey(duplicata.IdPrevisao.Value))
                          throw new Exception(string.Format("Previsão {0} não encontrada!", duplicata.IdPrevisao.Value));

                      ContaAReceberBO previsao = previsoes[duplicata.IdPrevisao.Value];

                      // A forecast already turned into a title is a real receivable and cannot be
                      // settled from an invoice. The whole save rolls back.
                      if (previsao.Tipo == "Titulo")
                          throw new Exception(string.Format("A previsão {0} não poderá ser baixada por já foi convertida em título!", duplicata.IdPrevisao.Value));

                      // "Excluir" deletes the forecast outright. It is taken out of the dictionary
                      // so it is not saved back afterwards.
                      if (duplicata.FormaDeBaixaDaPrevisao == "Excluir")
                      {
                          // The forecast is marked for deletion and removed from the dictionary in
                          // the same step, so the later save cannot write it back.
                          excluidas.Add(previsao.Id);
                          previsoes.Remove(duplicata.IdPrevisao.Value);
                      }
                      else if (duplicata.FormaDeBaixaDaPrevisao == "Atualizar o valor")
                      {
                          // "Atualizar o valor" reduces the forecast by the installment amount.
                          // Once the amount reaches zero or below, the forecast is deleted
                          // instead. For example, 1000 − 600 leaves 400 and is saved, while 400 −
                          // 500 gives −100 and the forecast is deleted.
                          previsao.ValorPrincipal -= duplicata.Valor;

                          // The check runs after each reduction. A forecast that reaches zero
                          // exactly is deleted, just like one that goes negative.
                          if (previsao.ValorPrincipal <= 0)
                          {
                              excluidas.Add(previsao.Id);
                              previsoes.Remove(duplicata.IdPrevisao.Value);
                          }
                      }
                  }

                  // The ids are deduplicated because the same forecast can be marked for deletion
                  // by more than one installment.
                  if (excluidas.Any())
                      repositorio.ContasAReceber.Exclui(excluidas.Distinct());

                  // The forecasts still in the dictionary, whether reduced or untouched, are saved
                  // back.
                  if (previsoes.Values.Any())
                      repositorio.ContasAReceber.Salva(previsoes.Values);

                  // One submit applies both the deletions and the updated forecasts.
                  repositorio.SubmitChanges();
              }

              new TransacaoRealizadaService().Salva(sessionId, "FATURAS", transacao, faturaDTO.Id);

              WorkingUnit.CommitTransaction();

              // The returned identifier comes from the business object, so it carries the
              // TimeStamp of the saved invoice.
              return new IdentificadorDTO(fatura.Id, fatura.TimeStamp);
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
        /// Deletes an invoice after removing the postings tied to it. A crop-year check on the
        /// sales posting can stop the whole deletion.
        /// </summary>
        public void ExcluiFatura(string sessionId, int idFatura)
        {
            SessionController.ValidateSession(sessionId);

          try
          {  
            WorkingUnit.Init(sessionId);
            WorkingUnit.StartTransaction();
              
            Repositorio repositorio = new Repositorio();

            FaturaBO fatura = repositorio.Faturas.ConsultaFatura(idFatura);

            if(fatura == null)
                throw new Exception("Fatura não encontrada");

            fatura.Repositorio = repositorio;

            // Under this customer-specific setting, deleting an invoice with debit notes moves the
            // last-returned debit-note counter back to just below the smallest id in the invoice.
            // For example, with ids 57 and 60 the parameter becomes 56.
            if (repositorio.ParametrosDeSistema.ValorDeParametroAsBool("DORNEVO_CUSTOMIZACAO_COMPRAS") && fatura.ContemNotasDeDebito())
            {
                // The smallest debit-note id on the invoice sets the new counter value, and the
                // update takes part in the same transaction.
                int menorNumero = fatura.IdsNotasDeDebito().Min();

                repositorio.ParametrosDeSistema.AtualizaParametro("DORNEVO_NUMERO_ULTIMA_NOTA_DE_DEBITO_RETORNADA", menorNumero - 1);
            }

            // Only one group of postings is removed, chosen in this order: sales invoice posting,
            // then service receipt postings, then debit-note postings. A sales invoice's posting
            // is checked against the crop year first.
            if (fatura.TipoDeFatura == "Vendas")
            {
                LancamentoContabilBO lancamento = repositorio.LancamentosContabeis.Consulta("Fatura", idFatura);              

                if (lancamento != null)
                {
                    lancamento.Repositorio = repositorio;

                    // If ValidaAnoAgricola throws, the rollback also undoes the counter change
                    // made above. The invoice and its posting then stay in place.
                    lancamento.ValidaAnoAgricola();

                    repositorio.LancamentosContabeis.Exclui("Fatura", idFatura);
                    repositorio.SubmitChanges();
                }
            }
            else if(fatura.ContemRecibosDeServicos())
            {
                // Service receipt postings are keyed by receipt id, so the receipts linked to this
                // invoice are listed first.
                List<ReciboDeServicosDTO> recibosVinculados = new ReciboDeServicosReader().ListaRecibosVinculadosAFaturas(new List<int>{fatura.Id});

                List<int> idsRecibos = recibosVinculados.Select(r => r.Id).ToList();

                // These deletions, like the debit-note ones below, are not submitted right away.
                // They go out with the SubmitChanges that follows the invoice deletion.
                repositorio.LancamentosContabeis.Exclui("Recibo de Serviços", idsRecibos);
            }
            else if (fatura.ContemNotasDeDebito())
            {
                List<int> idsNotas = fatura.IdsNotasDeDebito();
                repositorio.LancamentosContabeis.Exclui("NotaDeDebito", idsNotas);
            }

            // The invoice row is removed last, after its postings were either submitted or queued.
            repositorio.Faturas.ExcluiFatura(idFatura);

            repositorio.SubmitChanges();

            // fatura.Id comes from the loaded invoice and matches idFatura.
            new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "EXCLUSÃO", fatura.Id);
              
            WorkingUnit.CommitTransaction();
          }
          catch(Exception)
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
        /// Records e-mail sends of invoices and, where a request asks for it, copies the recipients
        /// into the customer record. Everything happens in one transaction.
        /// </summary>
        public void RegistraEnvioDeFaturasPorEmail(string sessionId, List<SolicitacaoDeEnvioDeFaturaDeServicosPorEmailDTO> solicitacoes, int idEmpresa)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {  
              WorkingUnit.Init(sessionId);
              WorkingUnit.StartTransaction();

              Repositorio repositorio = new Repositorio();                           

              foreach (SolicitacaoDeEnvioDeFaturaDeServicosPorEmailDTO solicitacao in solicitacoes)
              {
                // One audit record per invoice, with the recipients as its description.
                new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "ENVIO POR E-MAIL", solicitacao.IdFatura, solicitacao.Destinatarios);
               }

              // Only requests that ask to update the customer record change the customer's e-mail,
              // truncated to 255 characters. Customers that cannot be found are skipped without an
              // error.
              var atualizacoes = solicitacoes.Where(s => s.AtualizarCadastroDoCliente).Select(s => new AtualizacaoDeEmailDTO {Id = s.IdCliente, Email = s.Destinatarios});

              // Materialized once, so the lookup loop below runs over a fixed list.
              List<AtualizacaoDeEmailDTO> atualizacaoDeEmails = atualizacoes.ToList();

              List<ClienteFornecedorBO> paraSalvar = new List<ClienteFornecedorBO>();

              // Customers are loaded one at a time by the id carried in each request.
              foreach (AtualizacaoDeEmailDTO atualizacao in atualizacaoDeEmails)
              {
               ClienteFornecedorBO cliente = repositorio.ClientesFornecedores.Consulta(atualizacao.Id);

               if(cliente == null)
                continue;

               // Keeps a repository that is already attached and only fills in a missing one.
               cliente.Repositorio = cliente.Repositorio ?? repositorio; 
               cliente.Email = atualizacao.Email.Truncate(255);     

               paraSalvar.Add(cliente);      
              }

              // Saved in one call after the loop. An empty list is also passed to Salva.
              repositorio.ClientesFornecedores.Salva(paraSalvar);
              repositorio.SubmitChanges();

              // A lazy query over the requests, evaluated again by each Any and by the audit call.
              // It lists every requested customer id, including any skipped above because they
              // were not found.
              var idsAtualizados = solicitacoes.Where(s => s.AtualizarCadastroDoCliente).Select(c => c.IdCliente);

              if(idsAtualizados.Any())
                  new TransacaoRealizadaService().Salva(sessionId, "CLIENTES E FORNECEDORES", "ALTERAÇÃO", idsAtualizados, "Atualizou email");

              WorkingUnit.CommitTransaction();

              // The customer cache is cleared only after the commit, so a rollback leaves the
              // cache matching the database.
              if (idsAtualizados.Any())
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
        /// Returns the products of one invoice from FaturasReader, a different reader from the
        /// FaturaReader used by the other invoice reads.
        /// </summary>
        public List<DataTransfer.DTO.FaturasDTO.Produto> ListaProdutosDaFatura(string sessionId, int idFatura)
        {
          SessionController.ValidateSession(sessionId);
             
          try
          {  
              WorkingUnit.Init(sessionId);              

              return new FaturasReader().ListaProdutosDaFatura(idFatura);
          }
          finally
          {
              WorkingUnit.FinalizeWork();
          }
        }

        /// <summary>
        /// Issues one invoice per service receipt and posts each receipt, all within a single
        /// transaction.
        /// </summary>
        public void EmiteFaturasDeRecibosDeServicos(string sessionId, IEnumerable<int> idsRecibos)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                List<ReciboDeServicosBO> recibos = repositorio.RecibosDeServicos.ListaRecibos(idsRecibos);               

                // All requested receipts must load. Otherwise the batch is rejected and no invoice
                // is issued.
                if (recibos.Count != idsRecibos.Count())
                    throw new Exception("Falha ao recuperar os recibos");

                // Associa runs on the loaded receipts before their Fatura and Contabiliza methods
                // run.
                repositorio.Associa(recibos);

                // The crop year is looked up from the first receipt's issue date only. Receipts in
                // the batch are expected to fall in that same year.
                AnoAgricolaBO ano = repositorio.AnosAgricolas.ConsultaAno(recibos.First().DataDeEmissao);

                if(ano == null)
                    throw new Exception(string.Format("Ano {0} não cadastrado!", recibos.First().DataDeEmissao.Year));

                ano.Repositorio = repositorio;
                
                List<FaturaBO> faturas = new List<FaturaBO>();

                foreach (ReciboDeServicosBO recibo in recibos)
                {
                    // Each receipt builds its own invoice object. They are collected here and
                    // saved together below.
                    FaturaBO fatura = recibo.Fatura();

                    faturas.Add(fatura);
                }

                // The invoices are saved and submitted before the receipts are posted. This
                // suggests the postings depend on the invoice ids.
                repositorio.Faturas.SalvaFaturas(faturas);
                repositorio.SubmitChanges();

                List<LancamentoContabilBO> lancamentos = new List<LancamentoContabilBO>();

                foreach (ReciboDeServicosBO recibo in recibos)
                {
                    // Contabiliza runs after the invoices are submitted and yields one posting per
                    // receipt. All the postings are saved in one call.
                    LancamentoContabilBO lancamento = recibo.Contabiliza();

                    lancamentos.Add(lancamento);
                }

                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();

                // Two audit records are written: the receipts under action FATURAMENTO, and the
                // new invoices under INCLUSÃO using their ids from after SubmitChanges.
                new TransacaoRealizadaService().Salva(sessionId, "RECIBOS DE SERVIÇOS", "FATURAMENTO", idsRecibos);
                new TransacaoRealizadaService().Salva(sessionId, "FATURAS", "INCLUSÃO", faturas.Select(f => f.Id));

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
        /// Builds an invoice DTO from the given debit notes and returns it to the caller. Nothing
        /// is saved to the database.
        /// </summary>
        public FaturaDTO CriaFaturaDeNotasDeDebito(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                Repositorio repositorio = new Repositorio();

                // This builds an invoice DTO without saving anything, so no transaction is opened.
                return new FaturaFactory(repositorio).CriaFaturaDeNotasDeDebito(idsNotas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Builds an unsaved invoice DTO from output notes, using a contract only when one is given
        /// and the parameter allows it.
        /// </summary>
        public FaturaDTO CriaFaturaDeNotasFiscaisDeSaida(string sessionId, IEnumerable<int> idsNotas, int? idContrato)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                Repositorio repositorio = new Repositorio();

                List<NotaFiscalDeSaidaBO> notas = repositorio.NotasFiscaisDeSaida.Lista(idsNotas);

                // The notes are loaded and associated with the repository before the factory reads
                // them.
                repositorio.Associa(notas);

                FaturaFactory factory = new FaturaFactory(repositorio);

                // When the parameter equals 1 and a contract is given, the contract-aware factory
                // overload is used. Otherwise the invoice is built from the notes alone.
                bool criacaoComPessoaErrada = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("METODO_DE_CALCULO_DE_FATURAS_DE_CONTRATOS") == 1;

                // With idContrato null, the notes-only overload runs whatever the parameter says.
                // For example, parameter 1 with contract 12 uses the contract overload, while
                // parameter 0 with contract 12 uses the notes alone.
                FaturaDTO resultado = idContrato.HasValue && criacaoComPessoaErrada ? factory.CriaFaturaDeNotasFiscaisDeSaida(notas, idContrato) : factory.CriaFaturaDeNotasFiscaisDeSaida(notas);

                return resultado;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Faturas Padrão
        /// <summary>
        /// Standard invoices use FaturaPadraoDAO for the list and FaturaPadraoManager for single
        /// reads and writes, always on the FaturaPadrao entity.
        /// </summary>
        public List<FaturaPadrao> ListaFaturasPadrao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new FaturaPadraoDAO().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// idGrupo is the id of the standard invoice to load. The entity is returned as the manager
        /// loads it.
        /// </summary>
        public FaturaPadrao ConsultaFaturaPadrao(string sessionId, int idGrupo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new FaturaPadraoManager().Consulta(idGrupo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public FaturaPadrao SalvaFaturaPadrao(string sessionId, FaturaPadrao grupo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Decided before saving, because the save assigns the Id of a new standard
                // invoice.
                string transacao = grupo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                // The manager's result replaces grupo, so the audit record and the return value
                // both use the saved entity and its Id.
                grupo = new FaturaPadraoManager().Salva(grupo);

                new TransacaoRealizadaService().Salva(sessionId, "FATURAS PADRÃO", transacao, grupo.Id);

                WorkingUnit.CommitTransaction();

                return grupo;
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
        /// Deletes the standard invoice that is passed in through the manager, then audits it by
        /// its Id.
        /// </summary>
        public void ExcluiFaturaPadrao(string sessionId, FaturaPadrao grupo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new FaturaPadraoManager().Exclui(grupo);

                new TransacaoRealizadaService().Salva(sessionId, "FATURAS PADRÃO", "EXCLUSÃO", grupo.Id);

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

        #region Projeção de Estoques Agrícolas
        /// <summary>
        /// The projection is assembled by the reader's MontaProjecao for a crop year and a harvest
        /// label, not loaded as a stored record.
        /// </summary>
        public List<ProjecaoDeEstoqueAgricolaDTO> ListaProjecoesDeEstoquesAgricolas(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ProjecoesDeEstoquesAgricolasReader().MontaProjecao(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Notas fiscais de saída
        /// <summary>
        /// Reads the output notes for the given ids as DTOs.
        /// </summary>
        public List<NotaFiscalDeSaidaDTO> ListaNotasFiscaisDeSaidaIdentificadas(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().Lista(idsNotas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the notes of one state registration and one client within a period, packed into a
        /// NotasFiscaisDeSaidaDTO.
        /// </summary>
        public NotasFiscaisDeSaidaDTO ListaNotasFiscaisDaInscricaoClienteEPeriodo(string sessionId, int idInscricaoEstadual, int idCliente, PeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotasFiscaisDeSaidaReader().ListaNotas(idInscricaoEstadual, idCliente, periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same as the listing above, but without the client filter. Both use overloads of
        /// NotasFiscaisDeSaidaReader.ListaNotas.
        /// </summary>
        public NotasFiscaisDeSaidaDTO ListaNotasFiscaisDaInscricaoEPeriodo(string sessionId, int idInscricaoEstadual, PeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotasFiscaisDeSaidaReader().ListaNotas(idInscricaoEstadual, periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records that an NFe was sent, storing the SEFAZ receipt number and the XML on the note,
        /// with a single audit record.
        /// </summary>
        public void RegistraEnvioDeNFe(string sessionId, int idNota, string numeroReciboSefaz, string xmlEnvio)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Loaded through Repositorio so that the note's own method applies the change
                // before it is saved.
                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(idNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                // Stores the SEFAZ receipt number and the XML that was sent on the note, and saves
                // them as an attachment change.
                nota.RegistraEnvioDeNFe(numeroReciboSefaz, xmlEnvio);

                repositorio.NotasFiscaisDeSaida.Salva(nota);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", idNota, "Anexou recibo");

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
        /// Registers the authorization event on the note and returns the new event's Id.
        /// </summary>
        public int RegistraAutorizacaoDeUsoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(eventoDTO.IdNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                // The whole event DTO goes to the note. Its IdNota is what selected the note
                // above.
                nota.RegistraAutorizacaoDeUsoDeNFe(eventoDTO);

                repositorio.NotasFiscaisDeSaida.Salva(nota);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", eventoDTO.IdNota, "Registrou autorização de uso de NFe");

                WorkingUnit.CommitTransaction();

                // The new event is taken as the last one in the note's event list. This relies on
                // RegistraAutorizacaoDeUsoDeNFe appending it, and on SubmitChanges having filled
                // in its Id.
                return nota.Eventos.Last().Id;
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
        /// Registers a rejection event, following the same load, register, save, audit and commit
        /// steps as the authorization.
        /// </summary>
        public int RegistraRejeicaoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(eventoDTO.IdNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                nota.RegistraRejeicaoDeNFe(eventoDTO);

                repositorio.NotasFiscaisDeSaida.Salva(nota);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", eventoDTO.IdNota, "Registrou rejeição de NFe");

                WorkingUnit.CommitTransaction();

                // Returns the Id of the rejection event just appended, read after SubmitChanges so
                // the database key is set.
                return nota.Eventos.Last().Id;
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
        /// Registers a cancellation and undoes the note's stock and accounting effects in the same
        /// transaction.
        /// </summary>
        public int RegistraCancelamentoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(eventoDTO.IdNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                nota.RegistraCancelamentoDeNFe(eventoDTO);

                repositorio.NotasFiscaisDeSaida.Salva(nota);
                // Cancelling a note undoes its stock movements and the same three posting types
                // that deletion removes. The note row itself is kept and records the cancellation
                // event.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Nota Fiscal de Saída", nota.Id);
                repositorio.LancamentosContabeis.Exclui("Nota Fiscal de Saída", nota.Id);
                repositorio.LancamentosContabeis.Exclui("Baixa de Estoque NF Saída", nota.Id);
                repositorio.LancamentosContabeis.Exclui("Embarque Direto NF Saída", nota.Id);                

                // On cancellation, only receivables with nothing received yet are removed.
                // Installments that already have payments stay as they are.
                if (nota.Duplicatas.Any())
                {
                    // Each installment points at its receivable through IdContaAReceber. For
                    // example, with receivables 11 (nothing received) and 12 (50 received), only
                    // 11 is removed.
                    List<int> idCreceberList = nota.Duplicatas.Select(d => d.IdContaAReceber).ToList();
                    // The Where filter is lazy and runs when Exclui enumerates it.
                    IEnumerable<ContaAReceberBO> contas = repositorio.ContasAReceber.Lista(idCreceberList).Where(c => c.ValorRecebido == 0);
                    repositorio.ContasAReceber.Exclui(contas);
                }                

                // One submit applies the note save, the removal of movements and postings, and the
                // receivable deletions together.
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", eventoDTO.IdNota, "Registrou cancelamento de NFe");

                WorkingUnit.CommitTransaction();

                // Returns the Id of the cancellation event, appended by RegistraCancelamentoDeNFe
                // and saved with the rest of the changes.
                return nota.Eventos.Last().Id;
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
        /// Registers a correction letter event. Unlike cancellation, it removes no movement,
        /// posting or receivable.
        /// </summary>
        public int RegistraCartaDeCorrecaoDeNFe(string sessionId, NotaFiscalDeSaidaDTO.Evento eventoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(eventoDTO.IdNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                nota.RegistraCartaDeCorrecaoDeNFe(eventoDTO);

                repositorio.NotasFiscaisDeSaida.Salva(nota);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", eventoDTO.IdNota, "Emitiu carta de correção");

                WorkingUnit.CommitTransaction();

                // Returns the Id of the correction-letter event, the last one appended to the
                // note.
                return nota.Eventos.Last().Id;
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
        /// Deletes an output note with its movements, postings and receivables. It is guarded by
        /// invoicing, numbering and crop-year checks.
        /// </summary>
        public void ExcluiNotaFiscalDeSaida(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(idNota);

                if (nota == null)
                    throw new Exception("Nota fiscal não encontrada!");

                nota.Repositorio = repositorio;

                // The invoices that include this note are listed only to test whether any exist.
                List<FaturaBO> faturas = repositorio.Faturas.ListaFaturasDeNotaFiscalDeSaida(idNota);

                // A note already linked to an invoice cannot be deleted. The invoice would
                // otherwise point at a missing note and keep its postings.
                if (faturas.Any())
                    throw new Exception("Nota já faturada. Exclusão não permitida!");

                // When NFe emission uses automatic numbering, only the highest-numbered note may
                // be deleted. Deleting an older one would leave a gap in the sequence. For
                // example, if the last number is 120, note 118 is refused and note 120 is allowed.
                if (nota.InscricaoEstadual.IsEmissaoDeNFeHabilitada && nota.InscricaoEstadual.IsNumeracaoAutomatica)
                {
                    int ultimoNumero = repositorio.NotasFiscaisDeSaida.ConsultaNumeroDaUltimaNota(nota.IdInscricaoEstadual.Value);

                    // ToInt converts the stored note number so it can be compared with the last
                    // number issued for the registration.
                    if (nota.NumeroNotaFiscal.ToInt() < ultimoNumero)
                        throw new Exception("Exclusão não permitida para impedir quebra de sequência da numeração!");
                }

                // Stock movements and every posting tied to the note are removed before the note
                // itself. The accounting record types are the note, its stock write-off and its
                // direct shipment.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Nota Fiscal de Saída", nota.Id);

                LancamentoContabilBO lancamento = repositorio.LancamentosContabeis.Consulta("Nota Fiscal de Saída", idNota);

                // Only the main note posting goes through ValidaAnoAgricola, so a closed crop year
                // blocks the deletion before anything is committed. The write-off and
                // direct-shipment postings are removed without that check.
                if (lancamento != null)
                {
                    lancamento.Repositorio = repositorio;

                    lancamento.ValidaAnoAgricola();
                    // Exclui by origin type and id removes the posting that was just validated.
                    repositorio.LancamentosContabeis.Exclui("Nota Fiscal de Saída", idNota);
                }

                repositorio.LancamentosContabeis.Exclui("Baixa de Estoque NF Saída", idNota);
                repositorio.LancamentosContabeis.Exclui("Embarque Direto NF Saída", idNota);

                repositorio.SubmitChanges();

                // Receivables created from the note's installments are removed by the ids stored
                // on each installment, before the note row is deleted.
                if (nota.Duplicatas.Any())
                {
                    // Here every receivable linked to an installment is removed, whether or not
                    // something was received. Cancellation, by contrast, keeps those that have
                    // payments.
                    List<int> idsPrevisoes = nota.Duplicatas.Select(d => d.IdContaAReceber).ToList();
                    repositorio.ContasAReceber.Exclui(idsPrevisoes);

                    repositorio.SubmitChanges();
                }

                // The note row goes last, after everything that points at it has been submitted.
                repositorio.NotasFiscaisDeSaida.Exclui(idNota);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "EXCLUSÃO", idNota);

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
        /// Reads a note as a DTO. Its XML is read through ConsultaArquivoXmlDeNotaFiscalDeSaida.
        /// </summary>
        public NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaida(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().Consulta(idNota);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the stored XML of one note as a string.
        /// </summary>
        public string ConsultaArquivoXmlDeNotaFiscalDeSaida(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().ConsultaArquivoXml(idNota);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the XML files of several notes wrapped in one DTO.
        /// </summary>
        public ArquivosXmlDeNotasFiscaisDeSaidaDTO ListaArquivosXmlDeNotasFiscaisDeSaida(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().ListArquivosXml(idsNotas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaidaPelaChaveOuNumero(string sessionId, string chaveDeAcesso, int idEmpresa, string numeroDaNota, string serieDaNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // All four criteria are passed together to the reader's Consulta overload.
                return new NotaFiscalDeSaidaReader().Consulta(chaveDeAcesso, idEmpresa, numeroDaNota, serieDaNota);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Finds a note by the SEFAZ receipt number of the kind stored by RegistraEnvioDeNFe.
        /// </summary>
        public NotaFiscalDeSaidaDTO ConsultaNotaFiscalDeSaidaPeloNumeroDoReciboSefaz(string sessionId, string numeroReciboSefaz)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().Consulta(numeroReciboSefaz);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks notes as not needing delivery confirmation. SalvaConfirmacaoDeEntrega turns the
        /// waiver off again for a single note.
        /// </summary>
        public void DispensaConfirmacaoDeEntrega(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.NotasFiscaisDeSaida.DispensaConfirmacaoDeEntrega(idsNotas);
                repositorio.SubmitChanges();

                // One audit call covers every note id in the request.
                new TransacaoRealizadaService().Salva(sessionId, "NOTAS FISCAIS DE SAÍDA", "ALTERAÇÃO", idsNotas, "Dispensa de confirmação de entrega");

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
        /// Returns a nullable id from the reader for the last accounting classification used with
        /// the CFOP.
        /// </summary>
        public int? ConsultaUltimaClassificacaoContabilDoCfop(string sessionId, int idCfop)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new NotaFiscalDeSaidaReader().ConsultaUltimaClassificacaoContabilDoCfop(idCfop);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds the weight data for a note from up to three sources: the note itself, its origin
        /// weighing ticket and its delivery confirmation. No transaction is opened.
        /// </summary>
        public PesoTransportadoDTO ConsultaPesoTransportadoDeNotaFiscalDeSaida(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                Repositorio repositorio = new Repositorio();

                NotaFiscalDeSaidaBO nota = repositorio.NotasFiscaisDeSaida.Consulta(idNota);

                if (nota == null)
                    throw new Exception("Nota fiscal de saída não encontada!");

                nota.Repositorio = repositorio;

                // Default result: the weights written on the note itself, tagged as the
                // output-note sync type. The later checks only raise this to ticket weights.
                var origem = nota.PesoTransportado;

                // For example, a note whose ticket is still open and that has no confirmation
                // returns the NFDeSaida type with only the note's own weights.
                PesoTransportadoDTO retorno = new PesoTransportadoDTO
                    {
                        TipoDeSincronizacao = TipoDeSincronizacaoDePesosVO.NFDeSaida.Codigo,
                        PesoOrigem = new PesoTransportadoDTO.Peso
                            {
                                PesoBruto = origem.PesoBruto,
                                PesoLiquido = origem.PesoLiquido,
                                Tara = origem.Tara
                            }
                    };
                
                // A closed, non-cancelled weighing ticket replaces the note's own weights as the
                // origin weight. PesoLiquido is read with .Value, so a closed ticket is expected
                // to carry a net weight.
                if (nota.Pesagem != null && !nota.Pesagem.IsCancelada && nota.Pesagem.IsEncerrada)
                {
                    retorno.TipoDeSincronizacao = TipoDeSincronizacaoDePesosVO.TicketDeOrigem.Codigo;

                    retorno.PesoOrigem.PesoBruto = nota.Pesagem.PesoBruto;
                    retorno.PesoOrigem.Tara = nota.Pesagem.Tara;
                    retorno.PesoOrigem.PesoLiquido = nota.Pesagem.PesoLiquido.Value;
                }

                // A delivery confirmation with a positive net total adds destination weights and
                // sets the sync type to the destination ticket. It runs after the ticket check, so
                // when both exist the destination type wins. The totals are cast to int, which
                // drops any fraction, so 1520.7 becomes 1520.
                if (nota.ConfirmacaoDeEntrega != null && nota.ConfirmacaoDeEntrega.PesoLiquidoTotal > 0)
                {
                    retorno.TipoDeSincronizacao = TipoDeSincronizacaoDePesosVO.TicketDeDestino.Codigo;
                    retorno.PesoDestino = new PesoTransportadoDTO.Peso
                        {
                            PesoBruto = (int)nota.ConfirmacaoDeEntrega.PesoBrutoTotal,
                            Tara = (int)nota.ConfirmacaoDeEntrega.TaraTotal,
                            PesoLiquido = (int)nota.ConfirmacaoDeEntrega.PesoLiquidoTotal
                        };
                }

                return retorno;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Writes an e-mail send audit row for each loaded note whose customer has an NFe address.
        /// Nothing is sent from here.
        /// </summary>
        public void RegistraEnvioDeNFesPorEmail(string sessionId, IEnumerable<int> idsNotas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // The session supplies the user name, IP and computer name that are copied into
                // every audit row.
                Session session = SessionController.GetSession(sessionId);

                DateTime dataInicial = DateTime.Now;

                List<NotaFiscalDeSaidaBO> notas = repositorio.NotasFiscaisDeSaida.Lista(idsNotas);

                // Fails only when no note loads at all. Notes that are not found are otherwise
                // skipped.
                if (!notas.Any())
                    throw new Exception("Falha ao recuperar notas!");

                repositorio.Associa(notas);

                // The audit records are built in bulk here, not through TransacaoRealizadaService,
                // and all carry the same session user, IP and machine name.
                List<TransacaoRealizadaBO> transacoes = new List<TransacaoRealizadaBO>();
                // Duracao covers the time from dataInicial, taken before the notes loaded, up to
                // this point. Every row gets the same value.
                TimeSpan duracao = DateTime.Now - dataInicial;
                foreach (NotaFiscalDeSaidaBO nota in notas)
                {
                    // Notes whose customer has no NFe e-mail get no send record.
                    if (string.IsNullOrWhiteSpace(nota.Cliente.EmailNFe))
                        continue;

                    transacoes.Add(new TransacaoRealizadaBO
                    {
                       Repositorio = repositorio,
                       DataEHora = System.DateTime.Now,
                       Descricao = nota.Cliente.EmailNFe,
                       Duracao = Convert.ToDateTime(duracao.ToString()),
                       IdOrigem = nota.Id,
                       Ip = session.EnderecoIpDoComputadorCliente,
                       NomeDoComputador = session.NomeDoComputadorCliente,
                       NomeDoUsuario = session.Usuario.Nome,
                       Tela = "NOTAS FISCAIS DE SAÍDA",
                       Transacao = "ENVIO POR E-MAIL"
                    });                  
                }

                // All the rows are saved in one call and one submit. If every customer lacks an
                // address, an empty list is saved.
                repositorio.TransacoesRealizadas.SalvaTransacoes(transacoes);

                repositorio.SubmitChanges();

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

        #region Inscrições Estaduais
        /// <summary>
        /// Lists state registrations as DTOs.
        /// </summary>
        public List<InscricaoEstadualDTO> ListaInscricoesEstaduais(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InscricaoEstadualReader().ListaInscricoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public InscricaoEstadualDTO ConsultaInscricaoEstadual(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InscricaoEstadualReader().ConsultaInscricao(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks a registration up by its number string instead of its id.
        /// </summary>
        public InscricaoEstadualDTO ConsultaInscricaoEstadualPeloNumero(string sessionId, string numero)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InscricaoEstadualReader().ConsultaInscricao(numero);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a state registration and returns its identifier after the commit.
        /// </summary>
        public IdentificadorDTO SalvaInscricaoEstadual(string sessionId, InscricaoEstadualDTO inscricaoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new registration. A non-zero Id that is not found aborts the
                // save.
                InscricaoEstadualBO inscricao = inscricaoDTO.Id == 0 ? new InscricaoEstadualBO() : repositorio.InscricoesEstaduais.Consulta(inscricaoDTO.Id);

                if (inscricao == null)
                    throw new Exception("Inscrição não encontrada!");

                inscricao.Atualiza(inscricaoDTO);

                repositorio.InscricoesEstaduais.Salva(inscricao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "INSCRIÇÕES ESTADUAIS", inscricaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", inscricao.Id);

                WorkingUnit.CommitTransaction();

                return inscricao.Identificador;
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
        /// Deletes a registration by id and audits the deletion.
        /// </summary>
        public void ExcluiInscricaoEstadual(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.InscricoesEstaduais.Exclui(id);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "INSCRIÇÕES ESTADUAIS", "EXCLUSÃO", id);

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

        #region Inutilização de Numerações de NFes
        /// <summary>
        /// Lists the NFe number voiding records.
        /// </summary>
        public List<InutilizacaoDeNFesDTO> ListaInutilizacoesDeNFes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InutilizacaoDeNFesReader().ListaInutilizacoes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public InutilizacaoDeNFesDTO ConsultaInutilizacaoDeNFes(string sessionId, int idInutilizacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InutilizacaoDeNFesReader().ConsultaInutilizacao(idInutilizacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a voiding record from the DTO. Homologation and rejection are
        /// recorded through their own methods below.
        /// </summary>
        public IdentificadorDTO SalvaInutilizacaoDeNFes(string sessionId, InutilizacaoDeNFesDTO inutilizacaoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new voiding record. A non-zero Id that is not found aborts the
                // save.
                InutilizacaoDeNFesBO inutilizacao = inutilizacaoDTO.Id == 0 ? new InutilizacaoDeNFesBO() : repositorio.InutilizacoesDeNFes.ConsultaInutilizacao(inutilizacaoDTO.Id);

                if (inutilizacao == null)
                    throw new Exception("Registro da inutilização não encontrado!");

                inutilizacao.Atualiza(inutilizacaoDTO);

                repositorio.InutilizacoesDeNFes.SalvaInutilizacao(inutilizacao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "INUTILIZAÇÕES DE NFEs", inutilizacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", inutilizacao.Id);

                WorkingUnit.CommitTransaction();

                return inutilizacao.Identificador;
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

        public void ExcluiInutilizacaoDeNFes(string sessionId, int idInutilizacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.InutilizacoesDeNFes.ExcluiInutilizacao(idInutilizacao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "INUTILIZAÇÕES DE NFEs", "EXCLUSÃO", idInutilizacao);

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
        /// Marks a voiding record as homologated with the given XML and audits it as HOMOLOGAÇÃO.
        /// </summary>
        public IdentificadorDTO RegistraHomologacaoDeInutilizacaoDeNFes(string sessionId, int idInutilizacao, string arquivoXml)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                InutilizacaoDeNFesBO inutilizacao = repositorio.InutilizacoesDeNFes.ConsultaInutilizacao(idInutilizacao);

                if (inutilizacao == null)
                    throw new Exception("Registro da inutilização não encontrado!");

                // Stores the authorized XML on the number voiding record.
                inutilizacao.RegistraHomologacao(arquivoXml);

                repositorio.InutilizacoesDeNFes.SalvaInutilizacao(inutilizacao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "INUTILIZAÇÕES DE NFEs", "HOMOLOGAÇÃO", inutilizacao.Id);

                WorkingUnit.CommitTransaction();

                return inutilizacao.Identificador;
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
        /// Marks a voiding record as rejected and audits it under action INUTILIZAÇÃO, with the
        /// reason as text.
        /// </summary>
        public IdentificadorDTO RegistraRejeicaoDeInutilizacaoDeNFes(string sessionId, int idInutilizacao, string motivo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                InutilizacaoDeNFesBO inutilizacao = repositorio.InutilizacoesDeNFes.ConsultaInutilizacao(idInutilizacao);

                if (inutilizacao == null)
                    throw new Exception("Registro da inutilização não encontrado!");

                inutilizacao.RegistraRejeicao();

                repositorio.InutilizacoesDeNFes.SalvaInutilizacao(inutilizacao);

                repositorio.SubmitChanges();

                // The rejection reason goes only into the audit record. It is not stored on the
                // voiding record.
                new TransacaoRealizadaService().Salva(sessionId, "INUTILIZAÇÕES DE NFEs", "INUTILIZAÇÃO", inutilizacao.Id, motivo);

                WorkingUnit.CommitTransaction();

                return inutilizacao.Identificador;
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
        /// Returns the stored XML of a voiding record.
        /// </summary>
        public string ConsultaArquivoXmlDeInutilizacaoDeNFes(string sessionId, int idInutilizacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new InutilizacaoDeNFesReader().ConsultaArquivoXml(idInutilizacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Confirmação de Entrega
        /// <summary>
        /// Reads the confirmation by note id, not by the confirmation's own id.
        /// </summary>
        public ConfirmacaoDeEntregaDTO ConsultaConfirmacaoDeEntrega(string sessionId, int idNota)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ConfirmacaoDeEntregaReader().ConsultaConfirmacaoDaNota(idNota);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates the delivery confirmation of a note and returns its identifier.
        /// </summary>
        public IdentificadorDTO SalvaConfirmacaoDeEntrega(string sessionId, ConfirmacaoDeEntregaDTO confirmacaoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new confirmation. A non-zero Id that is not found aborts the
                // save.
                ConfirmacaoDeEntregaBO confirmacao = confirmacaoDTO.Id == 0 ? new ConfirmacaoDeEntregaBO() : repositorio.ConfirmacoesDeEntrega.ConsultaConfirmacao(confirmacaoDTO.Id);

                if (confirmacao == null)
                    throw new Exception("Confirmação de entrega não encontrada!");

                confirmacao.Repositorio = repositorio;

                confirmacao.Atualiza(confirmacaoDTO);

                repositorio.ConfirmacoesDeEntrega.SalvaConfirmacao(confirmacao);
                // Saving a delivery confirmation turns off any earlier waiver of confirmation for
                // the note.
                repositorio.NotasFiscaisDeSaida.CancelaDispensaDeConfirmacaoDeEntrega(confirmacaoDTO.IdNota);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONFIRMAÇÕES DE ENTREGA", confirmacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", confirmacao.Id);

                WorkingUnit.CommitTransaction();

                return confirmacao.Identificador;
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
        /// Deletes a confirmation by its own id. The note's waiver flag is not touched here.
        /// </summary>
        public void ExcluiConfirmacaoDeEntrega(string sessionId, int idConfirmacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.ConfirmacoesDeEntrega.ExcluiConfirmacao(idConfirmacao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONFIRMAÇÕES DE ENTREGA", "EXCLUSÃO", idConfirmacao);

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

        #region Condutores
        /// <summary>
        /// Lists drivers as DTOs.
        /// </summary>
        public List<CondutorDTO> ListaCondutores(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new CondutorReader().ListaCondutores();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public CondutorDTO ConsultaCondutor(string sessionId, int idCondutor)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new CondutorReader().ConsultaCondutor(idCondutor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks a driver up by name. A separate lookup by CPF follows.
        /// </summary>
        public CondutorDTO ConsultaCondutorPeloNome(string sessionId, string nome)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                return new CondutorReader().ConsultaCondutorPeloNome(nome);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public CondutorDTO ConsultaCondutorPeloCpf(string sessionId, string cpf)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new CondutorReader().ConsultaCondutorPeloCpf(cpf);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a driver and returns its identifier after the commit.
        /// </summary>
        public IdentificadorDTO SalvaCondutor(string sessionId, CondutorDTO condutorDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new driver. A non-zero Id that is not found aborts the save.
                CondutorBO condutor = condutorDTO.Id == 0 ? new CondutorBO() : repositorio.Condutores.ConsultaCondutor(condutorDTO.Id);

                if (condutor == null)
                    throw new Exception("Condutor não encontrado!");

                // A record loaded through the repository may already carry its own repository. One
                // is attached only when none is set, which covers new records.
                condutor.Repositorio = condutor.Repositorio ?? repositorio;
                condutor.Atualiza(condutorDTO);

                repositorio.Condutores.SalvaCondutor(condutor);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONDUTORES", condutorDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", condutor.Id);

                WorkingUnit.CommitTransaction();

                return condutor.Identificador;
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
        /// Deletes several drivers in one call, audited by one record covering all the ids.
        /// </summary>
        public void ExcluiCondutores(string sessionId, IEnumerable<int> idsCondutores)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.Condutores.ExcluiCondutores(idsCondutores);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "CONDUTORES", "EXCLUSÃO", idsCondutores);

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

        #region Proprietários de Veículos
        /// <summary>
        /// Lists vehicle owners as DTOs. The single lookups below go by id, name, CPF or CNPJ.
        /// </summary>
        public List<ProprietarioDeVeiculoDTO> ListaProprietariosDeVeiculos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ProprietarioDeVeiculoReader().ListaProprietarios();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculo(string sessionId, int idProprietario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ProprietarioDeVeiculoReader().ConsultaProprietario(idProprietario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloNome(string sessionId, string nome)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                
                return new ProprietarioDeVeiculoReader().ConsultaProprietarioPeloNome(nome);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloCpf(string sessionId, string cpf)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ProprietarioDeVeiculoReader().ConsultaProprietarioPeloCpf(cpf);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        public ProprietarioDeVeiculoDTO ConsultaProprietarioDeVeiculoPeloCnpj(string sessionId, string cnpj)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ProprietarioDeVeiculoReader().ConsultaProprietarioPeloCnpj(cnpj);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Same flow as SalvaCondutor, applied to vehicle owners.
        /// </summary>
        public IdentificadorDTO SalvaProprietarioDeVeiculo(string sessionId, ProprietarioDeVeiculoDTO proprietarioDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new owner. A non-zero Id that is not found aborts the save.
                ProprietarioDeVeiculoBO proprietario = proprietarioDTO.Id == 0 ? new ProprietarioDeVeiculoBO() : repositorio.ProprietariosDeVeiculos.ConsultaProprietario(proprietarioDTO.Id);

                if (proprietario == null)
                    throw new Exception("Proprietário não encontrado!");

                // As with drivers, a repository already attached to the loaded owner is kept.
                proprietario.Repositorio = proprietario.Repositorio ?? repositorio;
                proprietario.Atualiza(proprietarioDTO);

                repositorio.ProprietariosDeVeiculos.SalvaProprietario(proprietario);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PROPRIETÁRIOS DE VEÍCULOS", proprietarioDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", proprietario.Id);

                WorkingUnit.CommitTransaction();

                return proprietario.Identificador;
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
        /// Deletes several owners in one call with one audit record.
        /// </summary>
        public void ExcluiProprietariosDeVeiculos(string sessionId, IEnumerable<int> idsProprietarios)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.ProprietariosDeVeiculos.ExcluiProprietarios(idsProprietarios);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PROPRIETÁRIOS DE VEÍCULOS", "EXCLUSÃO", idsProprietarios);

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

        #region Veículos
        /// <summary>
        /// Lists vehicles as DTOs.
        /// </summary>
        public List<VeiculoDTO> ListaVeiculos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VeiculoReader().ListaVeiculos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public VeiculoDTO ConsultaVeiculo(string sessionId, int idVeiculo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VeiculoReader().ConsultaVeiculo(idVeiculo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Looks a vehicle up by plate and state id together.
        /// </summary>
        public VeiculoDTO ConsultaVeiculoPelaPlacaUF(string sessionId, string placa, int idUnidadeDaFederacao)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new VeiculoReader().ConsultaVeiculoPelaPlacaUF(placa, idUnidadeDaFederacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public VeiculoDTO ConsultaVeiculoPeloRenavam(string sessionId, string renavam)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new VeiculoReader().ConsultaVeiculoPeloRenavam(renavam);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same flow as SalvaCondutor, applied to vehicles.
        /// </summary>
        public IdentificadorDTO SalvaVeiculo(string sessionId, VeiculoDTO veiculoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new vehicle. A non-zero Id that is not found aborts the save.
                VeiculoBO veiculo = veiculoDTO.Id == 0 ? new VeiculoBO() : repositorio.Veiculos.ConsultaVeiculo(veiculoDTO.Id);

                if (veiculo == null)
                    throw new Exception("Veículo não encontrado!");

                veiculo.Repositorio = veiculo.Repositorio ?? repositorio;
                veiculo.Atualiza(veiculoDTO);

                repositorio.Veiculos.SalvaVeiculo(veiculo);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "VEÍCULOS", veiculoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", veiculo.Id);

                WorkingUnit.CommitTransaction();

                return veiculo.Identificador;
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
        /// Deletes several vehicles in one call with one audit record.
        /// </summary>
        public void ExcluiVeiculos(string sessionId, IEnumerable<int> idsVeiculos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                repositorio.Veiculos.ExcluiVeiculos(idsVeiculos);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "VEÍCULOS", "EXCLUSÃO", idsVeiculos);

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

        #region Pedidos de Venda
        /// <summary>
        /// Reads an order as a DTO by id. The next method finds it by company and order number.
        /// </summary>
        public PedidoDeVendaDTO ConsultaPedidoDeVenda(string sessionId, int idPedido)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PedidoDeVendaReader().ConsultaPedido(idPedido);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public PedidoDeVendaDTO ConsultaPedidoDeVendaDaEmpresaENumero(string sessionId, int idEmpresa, string numeroDoPedido)
        {
            SessionController.ValidateSession(sessionId);
            
            try
            {
                WorkingUnit.Init(sessionId);

                return new PedidoDeVendaReader().ConsultaPedido(idEmpresa, numeroDoPedido);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a sales order and writes off stock for its stored items. Its movements, stock
        /// cards, posting and events are rebuilt in one transaction.
        /// </summary>
        public IdentificadorDTO SalvaPedidoDeVenda(string sessionId, PedidoDeVendaDTO pedidoDTO)
        {
            SessionController.ValidateSession(sessionId);
            // Holds the unlock action while the stock cards are locked. The catch invokes it, so a
            // failure after locking still releases them, and it is reset to null once they are
            // unlocked.
            Action desbloqueiaFichas = null;

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Id 0 creates a new order. A non-zero Id that is not found aborts the save.
                PedidoDeVendaBO pedido = pedidoDTO.Id == 0 ? new PedidoDeVendaBO() : repositorio.PedidosDeVenda.ConsultaPedido(pedidoDTO.Id);

                if (pedido == null)
                    throw new Exception("Pedido não encontrado!");

                pedido.Repositorio = repositorio;

                // The stock cards are loaded from the earlier of the old and new issue dates.
                // Moving a sale back in time then also recomputes the cards from the older date.
                // For example, old 10/05 and new 02/05 load from 02/05. A new order simply uses
                // its own date.
                DateTime data = pedidoDTO.Id == 0 ? pedidoDTO.DataDeEmissao : pedido.DataDeEmissao.Min(pedidoDTO.DataDeEmissao);

                // For an existing order, its old stock movements and posting are removed before
                // the order is updated. The write-off that follows then recreates them and does
                // not add to them.
                if (pedidoDTO.Id > 0)
                {
                    // Movements are keyed by item id, with "Item de Pedido de Venda" as the origin
                    // type. The posting is keyed by the order id.
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Item de Pedido de Venda", pedido.Itens.Select(a => a.Id));
                    repositorio.LancamentosContabeis.Exclui("Pedido de Venda", pedido.Id);

                    repositorio.SubmitChanges();
                }

                pedido.Atualiza(pedidoDTO);

                repositorio.PedidosDeVenda.SalvaPedido(pedido);
                repositorio.SubmitChanges();

                List<Domain.Evento.EventoBO> eventos = null;
                // Stock is only written off for items that have a storage location. Items without
                // one create no card key and no stock event.
                if (pedido.Itens.Any(i => i.IdLocalDeArmazenagem.HasValue))
                {
                    FichaDeEstoqueLockControl lockControl = new FichaDeEstoqueLockControl();
                    // One stock card exists per pair of stock item and storage location. Items are
                    // grouped so each card is locked and loaded once, even when several order
                    // lines share it.
                    IEnumerable<FichaDeEstoqueBO.Chave> idsDasFichasB1 = (from item in pedido.Itens
                                                                          where item.IdLocalDeArmazenagem != null
                                                                          group item by new { item.IdItemDeEstoque, item.IdLocalDeArmazenagem }
                                                                          into grupo select new FichaDeEstoqueBO.Chave { IdItemDeEstoque = grupo.Key.IdItemDeEstoque, IdLocalDeArmazenagem = grupo.Key.IdLocalDeArmazenagem.Value });

                    // The cards are locked so that two concurrent saves cannot recompute the same
                    // balances. If the lock is not obtained, the save fails with a retry message.
                    if (!lockControl.BloqueiaFichas(idsDasFichasB1))
                        throw new Exception("Ficha(s) de estoque em uso. Aguarde alguns segundos e tente novamente!");
                    // The unlock is captured right after the lock, so any failure from here until
                    // the unlock below reaches the catch with it set.
                    desbloqueiaFichas = () => lockControl.DesbloqueiaFichas(idsDasFichasB1);

                    // The cards are loaded from the date chosen above, so their balances are
                    // recomputed from that point on.
                    List<FichaDeEstoqueBO> fichasDasNotas = repositorio.FichasDeEstoque.ListaFichas(idsDasFichasB1, data);
                    repositorio.Associa(fichasDasNotas);

                    // BaixaEstoques changes the loaded cards and returns the events raised by the
                    // write-off. The cards are then saved before the write-off posting is built.
                    eventos = pedido.BaixaEstoques(fichasDasNotas);

                    repositorio.FichasDeEstoque.SalvaFichas(fichasDasNotas);
                    repositorio.SubmitChanges();
                    // The cards are unlocked right after their submit, before the commit. Clearing
                    // the delegate keeps the catch from unlocking them a second time.
                    lockControl.DesbloqueiaFichas(idsDasFichasB1);
                    desbloqueiaFichas = null;

                    // The write-off posting is built only after the cards are saved.
                    LancamentoContabilBO lancamentoBaixa = pedido.ContabilizaBaixasDeEstoque();

                    repositorio.LancamentosContabeis.Salva(lancamentoBaixa);
                    repositorio.SubmitChanges();

                    if (eventos.Any())
                    {
                        repositorio.Eventos.SalvaEventos(eventos);
                        repositorio.SubmitChanges();
                    }
                }

                new TransacaoRealizadaService().Salva(sessionId, "PEDIDOS DE VENDA", pedidoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", pedido.Id);

                WorkingUnit.CommitTransaction();

                // Events are published only after the commit, so listeners never see events from a
                // rolled-back save. The connection's database name picks the tenant.
                if (eventos != null && eventos.Any())
                    EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                // Identificador is read after the commit and the event publishing.
                return pedido.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                desbloqueiaFichas?.Invoke();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes several orders with their stock movements and postings in one transaction.
        /// </summary>
        public void ExcluiPedidosDeVenda(string sessionId, IEnumerable<int> idsPedidos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                List<PedidoDeVendaBO> pedidos = repositorio.PedidosDeVenda.ListaPedidos(idsPedidos);
                // Every requested id must load. If any is missing, the whole deletion is rejected
                // rather than removing only part of the set.
                if (pedidos.Count != idsPedidos.Count())
                    throw new Exception("Falha na recuperação dos pedidos!");

                repositorio.Associa(pedidos);

                List<int> idsDosMovimentos = new List<int>();
                foreach (PedidoDeVendaBO pedido in pedidos)
                {
                    // Movements are keyed by order item id, so the item ids of each order are
                    // collected for ExcluiMovimentos.
                    idsDosMovimentos.AddRange(pedido.Itens.Select(i => i.Id));

                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Item de Pedido de Venda", idsDosMovimentos);
                }

                // Stock movements and postings are removed and submitted before the orders are
                // deleted. The dependent rows go first.
                repositorio.LancamentosContabeis.Exclui("Pedido de Venda", idsPedidos);

                repositorio.SubmitChanges();

                // The orders are removed only after their movements and postings have been
                // submitted.
                repositorio.PedidosDeVenda.ExcluiPedidos(idsPedidos);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PEDIDOS DE VENDA", "EXCLUSÃO", idsPedidos);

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
