/*
 * Exposes the agricultural-control operations (operators, service orders and their stock and
 * accounting effects, reports, input application sheets, fields, rain gauges and soil analyses)
 * through one repeated call pattern. Every public method validates the session id first, then
 * calls WorkingUnit.Init with it, and runs WorkingUnit.FinalizeWork in a finally block. Read
 * methods hand off to a reader or repository and return its result. Write methods also open a
 * transaction, apply the change, record an audit entry through TransacaoRealizadaService with an
 * entity label and an action label, and commit; any exception rolls back and is rethrown. The
 * service-order methods chain stock movements, stock balance checks, accounting entries and IRPF
 * entries inside that single transaction, so a failure at any step undoes them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.dto;
using Domain.Estoques;
using Domain.IRPF;
using Domain.normalizer;
using Domain.view;

namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields. Each call creates its own readers, repositories and Repositorio, so
    /// calls share nothing except what SessionController and WorkingUnit hold.
    /// </summary>
    public class ControleAgricolaService : IControleAgricolaService
    {
        #region Operadores

        public IEnumerable<OperadorDTO> ListaOperadores(string sessionId)
        {
            // ValidateSession sits before the try, so if it throws, neither Init nor FinalizeWork
            // runs; there is nothing to finalize yet. Every method below follows this layout.
            SessionController.ValidateSession(sessionId);
            try
            {
                // Init runs before any reader is constructed, so the reader does its work inside
                // the unit bound to this session.
                WorkingUnit.Init(sessionId);

                // The return happens inside the try, but the finally block still calls
                // FinalizeWork before the caller gets the list.
                return new OperadorReader().ListaOperadores();
            }
            finally
            {
                // Read-only methods have no catch and start no transaction, so an exception
                // reaches the caller unchanged after FinalizeWork runs.
                WorkingUnit.FinalizeWork();
            }
        }

        public OperadorDTO ConsultaOperador(string sessionId, int idOperador)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // A pure lookup by id that returns the reader's DTO as is.
                return new OperadorReader().ConsultaOperador(idOperador);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an operator from the DTO and returns the saved record's
        /// Identificador. For example, Id 7 loads operator 7 and updates it, while Id 0 builds a
        /// new OperadorBO.
        /// </summary>
        public IdentificadorDTO SalvaOperador(string sessionId, OperadorDTO operadorDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // StartTransaction makes the save and the audit entry one atomic unit:
                // CommitTransaction confirms both, and the catch rolls back both.
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();
                var operador = operadorDTO.Id > 0 ? repos.Operadores.ConsultaOperador(operadorDTO.Id) : new OperadorBO();
                // This check can only fail on the Id > 0 branch, when the lookup returns nothing;
                // a new OperadorBO is never null.
                if (operador == null)
                    throw new Exception("OperadorEntity não encontrado!");

                // The same repos instance is attached to the business object and later used to
                // save and submit it, so the whole change goes through one repository.
                operador.Repositorio = repos;
                operador.Atualiza(operadorDTO);

                repos.Operadores.SalvaOperador(operador);
                // The audit entry and the returned Identificador are read after SubmitChanges, so
                // they reflect the persisted record rather than the incoming DTO.
                repos.SubmitChanges();

                // The action label comes from the incoming DTO's Id, not from the saved object: 0
                // gives "INCLUSÃO", and any other value gives "ALTERAÇÃO".
                var formaAcessoAlteraTransacao = (operadorDTO.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "OPERADORES", formaAcessoAlteraTransacao, operador.Id);

                WorkingUnit.CommitTransaction();
                return operador.Identificador;
            }
            catch (Exception)
            {
                // Rolls back the transaction, then rethrows with `throw;` to keep the original
                // stack trace. The finally block still calls FinalizeWork afterwards.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiOperadores(string sessionId, IEnumerable<int> idsOperadores)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();
                // The ids go straight to the repository without an existence check. The same
                // sequence is then passed to the audit entry.
                repos.Operadores.ExcluiOperadores(idsOperadores);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "OPERADORES", "EXCLUSÃO", idsOperadores);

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

        #endregion Operadores

        #region Ordens de serviço

        public List<OrdemDeServicoDTO> ListaOrdensDeServicoIdentificadas(string sessionId, List<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns the orders for the given ids, read outside any transaction.
                return new OrdemDeServicoReader().ListaOrdens(idsOrdens);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes whole service orders, but only when none of them has stock movements. Fuel
        /// entries in their labour records first pass the accounting-period check, and their linked
        /// movements and entries are removed.
        /// </summary>
        public void ExcluiOrdensDeServico(string sessionId, List<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordens = repos.OrdensDeServicos.ListaOrdens(idsOrdens);
                // A single order with movements aborts the whole batch before anything is removed.
                // For ids [3, 4], where 4 has movements, nothing is deleted and the transaction
                // rolls back.
                if (ordens.Any(o => o.ContemMovimentacoes))
                    throw new Exception("Operação não permitida para ordens com movimentação de estoque!");

                // Gathers the labour records with a fuel quantity above zero from all listed
                // orders. Only these ids are used to remove rows under the "Apontamento de OS"
                // origin.
                var apontamentos = new List<OrdemDeServicoBO.ApontamentoBO>();
                foreach (var ordem in ordens)
                    apontamentos.AddRange(ordem.Apontamentos.Where(a => a.QuantidadeDeCombustivel > 0));
                if (apontamentos.Any())
                {
                    // Takes the earliest termination date, keeping only the date part. If one
                    // record ended on day 10 at 18:00 and another on day 3 at 07:00, the validator
                    // gets day 3 at midnight. A fuel record with no termination time makes .Value
                    // throw.
                    var menorDataDosApontamentos = apontamentos.Min(a => a.DataEHoraTermino.Value.Date);
                    // The validator is called once, with the earliest date, rather than once per
                    // record.
                    new LancamentoContabilValidator(repos).Valida(menorDataDosApontamentos);

                    var idsApontamentos = apontamentos.Select(a => a.Id).ToList();
                    // Stock movements and accounting entries are removed with the same origin
                    // label and id list, so the two stay consistent.
                    repos.MovimentosDeEstoque.ExcluiMovimentos("Apontamento de OS", idsApontamentos);
                    repos.LancamentosContabeis.Exclui("Apontamento de OS", idsApontamentos);
                }

                // The orders are removed after their dependent movements and entries, and a single
                // SubmitChanges persists all of it.
                repos.OrdensDeServicos.ExcluiOrdens(idsOrdens);
                repos.SubmitChanges();

                // The List is converted to an array for the audit call.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "EXCLUSÃO", idsOrdens.ToArray());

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
        /// Reopens an order and returns its TimeStamp after saving, so the caller holds the current
        /// version for its next change.
        /// </summary>
        public byte[] ReabreOrdemDeServico(string sessionId, int idOrdem, byte[] timeStamp)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(idOrdem);
                if (ordem == null)
                    throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repos;
                ordem.Reabre();

                // The accounting entry under "Ordem de serviço" is looked up only for orders
                // linked to a purchase order. If no entry is found, the reopen still goes ahead.
                if (ordem.IdOrdemDeCompra.HasValue)
                {
                    var lancamentoContabil = repos.LancamentosContabeis.Consulta("Ordem de serviço", ordem.Id);
                    if (lancamentoContabil != null)
                    {
                        lancamentoContabil.Repositorio = repos;
                        // ValidaAnoAgricola runs before Exclui, so when it throws, the entry stays
                        // and the whole reopen rolls back.
                        lancamentoContabil.ValidaAnoAgricola();
                        repos.LancamentosContabeis.Exclui("Ordem de serviço", ordem.Id);
                        // This SubmitChanges removes the entry before the order itself is saved.
                        // Both happen in the same transaction, so a later failure restores the
                        // entry too.
                        repos.SubmitChanges();
                    }
                }

                // The client's TimeStamp is placed on the order after Reabre and before the save.
                // The value returned below is read after the submit.
                ordem.TimeStamp = timeStamp;

                repos.OrdensDeServicos.SalvaOrdem(ordem);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "REABERTURA", idOrdem);

                WorkingUnit.CommitTransaction();
                return ordem.TimeStamp;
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
        /// Withdraws inputs from stock for an order. It saves the movements, checks the balances,
        /// books the accounting entries and updates IRPF, with two submits in one transaction.
        /// </summary>
        public void RetiraInsumos(string sessionId, MovimentacaoDeInsumosDTO retirada)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(retirada.IdOrdemDeServico);
                if (ordem == null)
                    throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repos;

                // The order builds the movement list from the DTO. That same list feeds the
                // balance check, the accounting entries and the audit entry.
                var movimentos = ordem.BaixaEstoques(retirada);
                repos.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                // The movements are submitted before the balance check, so Valida sees them. If a
                // balance fails, the exception rolls back the saved movements.
                repos.SubmitChanges();

                repos.SaldosDeEstoque.Valida(movimentos);

                // The accounting entries are built from both the request and the saved movements,
                // so this step must follow the first SubmitChanges.
                var lancamentosContabeis = ordem.ContabilizaRetiradasDeEstoque(retirada, movimentos);
                repos.LancamentosContabeis.Salva(lancamentosContabeis);
                repos.SubmitChanges();

                // IRPF is updated from the just-submitted entries, using the same repos.
                new LancamentoIRPFService(repos).AtualizaLancamentoIRPF(lancamentosContabeis);

                // The audit entry lists each movement's IdOrigem, not the movement ids.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "RETIRADA", movimentos.Select(m => m.IdOrigem));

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
        /// Mirrors RetiraInsumos for returns of inputs to stock. Unlike the withdrawal, it has no
        /// SaldosDeEstoque.Valida step between the two submits.
        /// </summary>
        public void DevolveInsumos(string sessionId, MovimentacaoDeInsumosDTO devolucao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(devolucao.IdOrdemDeServico);
                if (ordem == null)
                    throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repos;

                var movimentos = ordem.DevolveEstoques(devolucao);
                repos.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                repos.SubmitChanges();

                // The return's accounting entries depend on the movements saved just above, so
                // their order cannot be swapped.
                var lancamentosContabeis = ordem.ContabilizaDevolucaoDeEstoque(devolucao, movimentos);
                repos.LancamentosContabeis.Salva(lancamentosContabeis);
                repos.SubmitChanges();

                new LancamentoIRPFService(repos).AtualizaLancamentoIRPF(lancamentosContabeis);

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "DEVOLUÇÃO", movimentos.Select(m => m.IdOrigem));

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
        /// Read-only: no transaction is opened. The order gets the repository before Balanco is
        /// read, and Balanco is computed from the order's data.
        /// </summary>
        public BalancoDeOrdemDeServicoDTO ConsultaBalancoDeOrdemDeServico(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(idOrdem);
                ordem.Repositorio = repos;
                return ordem.Balanco;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiMovimentosDeOrdemDeServico(string sessionId, int idOrdemDeServico, IEnumerable<int> idsMovimentos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                // The movements are read before they are deleted, because once ExcluiMovimentos is
                // submitted they can no longer be listed. This copy feeds the balance check.
                var movimentos = new MovimentoDeEstoqueReader().Lista(idsMovimentos);

                repos.MovimentosDeEstoque.ExcluiMovimentos(idsMovimentos);
                repos.SubmitChanges();

                // Balances are checked after the deletion is submitted. A negative result throws
                // and rolls back the deletion.
                repos.SaldosDeEstoque.Valida(movimentos);

                // Accounting entries under the "MovimentoDeEstoque" origin, with the same ids, are
                // removed only after the balance check passes.
                repos.LancamentosContabeis.Exclui("MovimentoDeEstoque", idsMovimentos);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "EXCLUSÃO DE MOVIMENTOS", idsMovimentos);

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
        /// Cancels an order using the data in the DTO. It returns the order's TimeStamp after the
        /// submit.
        /// </summary>
        public byte[] CancelaOrdemDeServico(string sessionId, CancelamentoDeOrdemDeServicoDTO cancelamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(cancelamento.IdOrdem);
                if (ordem == null)
                    throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repos;
                // Cancela receives the whole cancellation DTO, and the order applies the change
                // itself before being saved.
                ordem.Cancela(cancelamento);

                repos.OrdensDeServicos.SalvaOrdem(ordem);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "CANCELAMENTO", cancelamento.IdOrdem);

                WorkingUnit.CommitTransaction();
                return ordem.TimeStamp;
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
        /// Reverses a cancellation. Unlike ReabreOrdemDeServico, the client's TimeStamp goes into
        /// DesfazCancelamento rather than being assigned directly.
        /// </summary>
        public byte[] DesfazCancelamentoDeOrdemDeServico(string sessionId, int idOrdem, byte[] timeStamp)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                var ordem = repos.OrdensDeServicos.ConsultaOrdem(idOrdem);
                if (ordem == null)
                    throw new Exception("Ordem de serviço não encontrada!");
                ordem.Repositorio = repos;
                ordem.DesfazCancelamento(timeStamp);

                repos.OrdensDeServicos.SalvaOrdem(ordem);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE SERVIÇO", "REVERSÃO DE CANCELAMENTO", idOrdem);

                WorkingUnit.CommitTransaction();
                return ordem.TimeStamp;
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

        public void ExcluiApontamentosDeOrdemDeServico(string sessionId, int idOrdemDeServico, IEnumerable<int> idsApontamentos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();

                // The stock movements and accounting entries tied to the labour records are
                // removed together with the records in one submit. As in the order deletion, the
                // accounting period is checked first.
                var ordem = repos.OrdensDeServicos.ConsultaOrdem(idOrdemDeServico);
                // If the order is not found, the period check is skipped, but the deletion below
                // still runs for the given ids.
                if (ordem != null)
                {
                    // Only ids that belong to this order and carry fuel are checked against the
                    // accounting period. For example, ids [5, 9], where only 9 is on the order
                    // with fuel, validate 9's termination date.
                    var apontamentosComCombustivel = ordem.Apontamentos.Where(a => idsApontamentos.Contains(a.Id) && a.QuantidadeDeCombustivel > 0).ToList();
                    if (apontamentosComCombustivel.Any())
                        new LancamentoContabilValidator(repos).Valida(apontamentosComCombustivel.Min(a => a.DataEHoraTermino.Value.Date));
                }
                // These deletions use the ids exactly as passed, whether or not they belong to the
                // order.
                repos.MovimentosDeEstoque.ExcluiMovimentos("Apontamento de OS", idsApontamentos);
                repos.LancamentosContabeis.Exclui("Apontamento de OS", idsApontamentos);
                repos.OrdensDeServicos.ExcluiApontamentos(idsApontamentos);
                repos.SubmitChanges();

                // The audit entry records the order id, not the deleted labour record ids.
                new TransacaoRealizadaService().Salva(sessionId, "APONTAMENTOS EM ORDENS DE SERVIÇOS", "EXCLUSÃO", idOrdemDeServico);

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

        public ApontamentoDeMaoDeObraDTO ConsultaApontamentoDeMaoDeObra(string sessionId, int idApontamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns one labour record DTO by id, straight from its reader.
                return new ApontamentoDeMaoDeObraReader().ConsultaApontamento(idApontamento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public FiltroDeAcompanhamentoDeOrdensDeServicosDTO ConsultaFiltroDeAcompanhamentoDeOrdensDeServicos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Takes no parameters apart from the session and returns the filter data built by
                // the reader.
                return new FiltroDeAcompanhamentoDeOrdensDeServicosReader().Consulta();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public AcompanhamentoDeOrdensDeServicosDTO ConsultaAcompanhamentoDeOrdensdeServicos(string sessionId, FiltroDeAcompanhamentoDeOrdensDeServicosDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // The filter is passed to the reader unchanged, and the reader produces the whole
                // tracking result.
                return new AcompanhamentoDeOrdensDeServicosReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Ordens de serviço

        #region Relatórios

        public List<ViewInsumoUtilizadoPorLavoura> ConsultaRelatorioDeUtilizacaoDeInsumosPorTalhao(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // All three reports take an agricultural-year id and a crop-season string, and
                // pass them straight to their readers.
                return new RelatorioDeUtilizacaoDeInsumosPorTalhaoReader().Consulta(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<InsumoUtilizadoPorCulturaDTO> ConsultaUtilizacaoDeInsumosPorCultura(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                return new UtilizacaoDeInsumosPorCulturaReader().MontaRelatorio(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public OperacoesAgricolasSinteticasDTO ListaOperacoesAgricolasSinteticas(string sessionId, int idAnoAgricola, string safra)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns the summary of agricultural operations for the given agricultural year
                // and crop season.
                return new OperacoesAgricolasSinteticasReader().Lista(idAnoAgricola, safra);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Relatórios

        #region Fichas de aplicação de insumos

        public List<FichaDeAplicacaoDeInsumosProxy> ListaFichasDeAplicacaoDeInsumosProxy(string sessionId, int idAnoAgricola, int idFazenda)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns the Proxy form of the sheets for a single year and farm. The method
                // below returns full DTOs for sets of years and farms.
                return new FichaDeAplicacaoDeInsumosReader().ListaFichas(idAnoAgricola, idFazenda);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<FichaDeAplicacaoDeInsumosDTO> ListaFichasDeAplicacaoDeInsumos(string sessionId, int[] idsAnosAgricolas, int[] idsFazendas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // The arrays of years and farms go straight to the reader.
                return new FichaDeAplicacaoDeInsumosReader().Lista(idsAnosAgricolas, idsFazendas);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public FichaDeAplicacaoDeInsumosDTO ConsultaFichaDeAplicacaoDeInsumos(string sessionId, int idFicha)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                return new FichaDeAplicacaoDeInsumosReader().ConsultaFicha(idFicha);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<GrupoDeFichasDeAplicacaoDeInsumosDTO> ListaGruposDeFichasDeAplicacaoDeInsumos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Lists the groups of sheets, with no filter.
                return new FichaDeAplicacaoDeInsumosReader().ListaGrupos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiFichaDeAplicacaoDeInsumos(string sessionId, int idFicha)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The sheet is loaded by the reader inside the transaction, and the same DTO is
                // handed to the repository for deletion.
                var ficha = new FichaDeAplicacaoDeInsumosReader().ConsultaFicha(idFicha);
                if (ficha == null)
                    throw new Exception("Ficha não encontrada!");

                // The repository takes a list, so the single sheet is wrapped in a one-item list.
                // No Repositorio or SubmitChanges is used here; the repository does the
                // persisting.
                new FichaDeAplicacaoDeInsumosRepository().Exclui(new List<FichaDeAplicacaoDeInsumosDTO> { ficha });

                new TransacaoRealizadaService().Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", "EXCLUSÃO", idFicha);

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

        public List<string> ListaAutoresDeFichasDeAplicacaoDeInsumos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns the sheet authors as plain strings.
                return new FichaDeAplicacaoDeInsumosReader().ListaAutores();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Fichas de aplicação de insumos

        #region Lavouras

        public ArvoreDeLavourasDTO ConsultaArvoreDeLavouras(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Builds the field tree without parameters beyond the session.
                return new ArvoreDeLavourasReader().Cria();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public HistoricoDeLavouraDTO ConsultaHistoricoDeLavoura(string sessionId, int idLavoura)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Builds the history of a single field, by id.
                return new HistoricoDeLavouraReader().Cria(idLavoura);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Lavouras

        #region Pluviometros

        public PluviometrosDTO ListaPluviometros(string sessionId)
        {
            SessionController.ValidateSession(sessionId);            try
            {
                WorkingUnit.Init(sessionId);

                // The repository returns the rain gauges, and the normalizer then changes that
                // same DTO in place before it is returned.
                PluviometrosDTO pluviometrosDTO = new PluviometroRepository().ListaPluviometros();
                PluviometrosNormalizer.Normalize(pluviometrosDTO);

                return pluviometrosDTO;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public PluviometroDTO ConsultaPluviometro(string sessionId, int idPluviometro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns a single rain gauge by id, straight from the repository.
                return new PluviometroRepository().ConsultaPluviometro(idPluviometro);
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

        public IdentificadorDTO SalvaPluviometro(string sessionId, PluviometroDTO pluviometro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The label is read from the DTO before the save. Id and TimeStamp are read from
                // the same DTO afterwards, so the returned identifier relies on the repository
                // writing those values back into it.
                var formaAcessoAlteraTransacao = (pluviometro.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";

                new PluviometroRepository().SalvaPluviometro(pluviometro);

                new TransacaoRealizadaService().Salva(sessionId, "PLUVIOMETROS", formaAcessoAlteraTransacao, pluviometro.Id);

                WorkingUnit.CommitTransaction();
                return new IdentificadorDTO(pluviometro.Id, pluviometro.TimeStamp);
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

        public void ExcluiPluviometro(string sessionId, int idPluviometro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The deletion goes straight to the repository by id, with no prior lookup.
                new PluviometroRepository().ExcluiPluviometro(idPluviometro);

                new TransacaoRealizadaService().Salva(sessionId, "PLUVIOMETROS", "EXCLUSÃO", idPluviometro);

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

        public RelatorioDeChuvasDTO ConsultaRelatorioDeChuvas(string sessionId, DateTime dataFinal, string frequencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // The final date and frequency string go unchanged to the reader that assembles
                // the report.
                return new RelatorioDeChuvasReader().MontaRelatorio(dataFinal, frequencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public LancamentoDeChuvasDTO ConsultaLancamentoDeChuvas(string sessionId, int idFazenda, DateTime data)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // The entry is looked up by farm and date.
                return new LancamentoDeChuvasRepository().ConsultaLancamento(idFazenda, data);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaLancamentoDeChuvas(string sessionId, LancamentoDeChuvasDTO lancamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new LancamentoDeChuvasRepository().SalvaLancamento(lancamento);

                // The item ids are read after SalvaLancamento, so the audit entry holds whatever
                // ids the items carry once the save has run.
                var idsItensLancamento = lancamento.Itens.Select(i => i.Id).ToArray();
                new TransacaoRealizadaService().Salva(sessionId, "CHUVAS", "LANÇAMENTO", idsItensLancamento);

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

        #endregion Pluviometros

        #region Função auxiliar

        public InsumosDoEstoqueDTO ConsultaInsumosDoEstoque(string sessionId, FiltroDeInsumosDoEstoqueDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // The filter goes unchanged to the reader of inputs in stock.
                return new InsumosDoEstoqueReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #endregion Função auxiliar

        #region Analises de solo

        public AnalisesDeSoloMacroDTO ListaAnalisesDeSoloMacro(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Lists the macro soil analyses, with no filter.
                return new AnalisesDeSoloMacroReader().ListaAnalises();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public AnaliseDeSoloMacroDTO ConsultaAnaliseDeSoloMacro(string sessionId, int idAnalise)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Returns one analysis by id, straight from its reader.
                return new AnaliseDeSoloMacroReader().ConsultaAnalise(idAnalise);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaAnaliseDeSoloMacro(string sessionId, AnaliseDeSoloMacroDTO analiseDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();
                // Id 0 builds a new AnaliseDeSoloMacroBO; any other Id loads the saved analysis.
                // For example, Id 12 loads analysis 12.
                var analise = analiseDTO.Id == 0 ? new AnaliseDeSoloMacroBO() : repos.AnalisesDeSoloMacro.ConsultaAnalise(analiseDTO.Id);
                // This check can only fail on the lookup branch, when no analysis has that Id.
                if (analise == null)
                    throw new Exception("Análise não encontrada!");

                analise.Repositorio = repos;
                // The repository is attached before Atualiza, and the same repos then saves and
                // submits the analysis.
                analise.Atualiza(analiseDTO);

                repos.AnalisesDeSoloMacro.SalvaAnalise(analise);
                repos.SubmitChanges();

                // The action label comes from the incoming DTO's Id, while the logged id is the
                // analysis Id read after the submit.
                new TransacaoRealizadaService().Salva(sessionId, "PLUVIOMETROS", (analiseDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO"), analise.Id);

                WorkingUnit.CommitTransaction();
                // Returns the Identificador after the commit.
                return analise.Identificador;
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

        public void ExcluiAnaliseDeSoloMacro(string sessionId, int idAnalise)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repos = new Repositorio();
                // Deletes by id with no prior lookup, then submits inside the transaction, so an
                // audit failure rolls back the deletion.
                repos.AnalisesDeSoloMacro.ExcluiAnalise(idAnalise);
                repos.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PLUVIOMETROS", "EXCLUSÃO", idAnalise);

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

        #endregion Analises de solo
    }
}
