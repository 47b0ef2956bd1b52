/*
 * Exposes the fleet operations (fuel refuelings, maintenance types, maintenance rules and the
 * maintenance schedule) as session-checked service calls. Every method validates the session,
 * calls WorkingUnit.Init before touching data, and calls WorkingUnit.FinalizeWork in a finally
 * block. Read methods hand off to a Reader class. Write methods open a transaction, load or create
 * a business object through a fresh Repositorio, call SubmitChanges after each group of changes,
 * record the operation through TransacaoRealizadaService, and commit; any exception rolls back and
 * is rethrown. Saving a refueling also replaces its stock movement, recalculates the stock card
 * under a lock and posts an accounting entry. Saving a rule, or recording a realized maintenance,
 * can generate the next scheduled maintenance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.entity;
using Domain.Estoques;
using Domain.Evento;
using Domain.Frota;
using BusinessObjects.service;


namespace VeldeVik.services
{
    public class FrotaService : IFrotaService
    {
        /// <summary>
        /// Returns the refuelings matching the filter, as read by AbastecimentoDeCombustivelReader,
        /// without opening a transaction.
        /// </summary>
        public AbastecimentosDeCombustiveisDTO ListaAbastecimentosDeCombustivel(string sessionId, FiltroAbastecimentosDeCombustiveisDTO filtro)
        {
            // Runs before the try block, so a rejected session throws without Init and without
            // FinalizeWork running.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new AbastecimentoDeCombustivelReader().ListaAbastecimentos(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the refueling with the given id, as read by AbastecimentoDeCombustivelReader.
        /// </summary>
        public AbastecimentoDeCombustivelDTO ConsultaAbastecimentoDeCombustivel(string sessionId, int idAbastecimento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new AbastecimentoDeCombustivelReader().ConsultaAbastecimento(idAbastecimento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a refueling and returns the same DTO, now holding the stored Id,
        /// TimeStamp, average cost and total value. Any previous stock movement and accounting
        /// entry for the refueling are removed and rebuilt. The stock card is recalculated, the
        /// accounting entry is posted, and any events returned by the recalculation are saved
        /// before the commit and passed to EventosService after it.
        /// </summary>
        public AbastecimentoDeCombustivelDTO SalvaAbastecimentoDeCombustivel(string sessionId,
                                                                             AbastecimentoDeCombustivelDTO abastecimentoDTO)
        {
            SessionController.ValidateSession(sessionId);

            // Stays null until the stock card lock is taken, and is reset to null once the lock is
            // released normally. The finally block therefore releases the lock only when it is
            // still held, for example when recalculation or saving the card throws.
            Action desbloqueiaFicha = null;

            try
            {
                WorkingUnit.Init(sessionId);
                // Every write from here until CommitTransaction belongs to one transaction, so a
                // failure at any step undoes the refueling, the stock card and the accounting
                // entry together.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                var fichaDeEstoqueLock = new FichaDeEstoqueLockControl();

                // An Id of 0 means a new refueling. Any other Id is loaded, and a null result
                // means it does not exist, which raises the exception below.
                var abastecimento = abastecimentoDTO.Id == 0 ? new AbastecimentoDeCombustivelBO() : repositorio.AbastecimentosDeCombustiveis.ConsultaAbastecimento(abastecimentoDTO.Id);

                if (abastecimento == null) throw new Exception("Abastecimento não encontrado!");

                abastecimento.Repositorio = repositorio;
                // Atualiza copies the DTO onto the business object, and Valida runs before
                // anything is saved. A validation exception therefore rolls back with nothing
                // written.
                abastecimento.Atualiza(abastecimentoDTO);
                abastecimento.Valida();

                repositorio.AbastecimentosDeCombustiveis.SalvaAbastecimento(abastecimento);

                // Submitting here lets a new refueling receive its Id, which later steps read for
                // the audit record and for the returned DTO.
                repositorio.SubmitChanges();

                // Looks up a stock movement previously recorded under the source name
                // "AbastecimentoDeCombustivel" and the Id sent by the caller. If one exists, it is
                // deleted together with its accounting entry, so that the movement and entry built
                // below replace them.
                var movInformado = abastecimento.Id == 0
                                    ? null
                                    : repositorio.MovimentosDeEstoque.Consulta("AbastecimentoDeCombustivel", abastecimentoDTO.Id);

                if (movInformado != null)
                {
                    repositorio.MovimentosDeEstoque.ExcluiMovimento(movInformado.Id);
                    repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", movInformado.Id);
                    repositorio.SubmitChanges();
                }

                // The stock card for this storage place and item is locked before it is read and
                // recalculated. This keeps concurrent saves from recalculating the same card at
                // once. The lock is released after the recalculated card has been submitted, or
                // when the save fails.
                if (!fichaDeEstoqueLock.BloqueiaFicha(abastecimento.IdLocalDeArmazenagem, abastecimento.IdItemDeEstoque, null))
                    throw new Exception("Ficha de estoque em uso. Aguarde alguns segundos e tente novamente!");

                // The closure captures abastecimento, so it unlocks the same storage place and
                // item that were locked.
                desbloqueiaFicha = () => fichaDeEstoqueLock.DesbloqueiaFicha(abastecimento.IdLocalDeArmazenagem, abastecimento.IdItemDeEstoque, null);

                // The card is read only after the lock is held, by storage place, item and the
                // refueling's DataReferencia.
                var fichaDeEstoque = repositorio.FichasDeEstoque.ConsultaFicha(abastecimento.IdLocalDeArmazenagem, abastecimento.IdItemDeEstoque, null, abastecimento.DataReferencia);
                fichaDeEstoque.Repositorio = repositorio;

                // BaixaEstoque produces the stock item for this refueling, which is added to the
                // card before recalculation. Recalcula returns the events that are saved at the
                // end of the method and passed to EventosService.
                var itemFicha = abastecimento.BaixaEstoque();

                fichaDeEstoque.Itens.Add(itemFicha);

                var eventos = fichaDeEstoque.Recalcula();

                repositorio.FichasDeEstoque.SalvaFicha(fichaDeEstoque);

                repositorio.SubmitChanges();

                // The lock is released as soon as the recalculated card is submitted, so it is not
                // held during accounting. Clearing the delegate stops the finally block from
                // releasing it a second time.
                fichaDeEstoqueLock.DesbloqueiaFicha(abastecimento.IdLocalDeArmazenagem, abastecimento.IdItemDeEstoque, null);
                desbloqueiaFicha = null;

                // Uses the item after recalculation, so the entry reflects the card's computed
                // values, together with the debit account and cost center from the DTO.
                var lancamentoContabil = abastecimento.Contabiliza(itemFicha, abastecimentoDTO.IdContaDebito, abastecimentoDTO.IdCentroDeCusto);

                repositorio.LancamentosContabeis.Salva(lancamentoContabil);

                repositorio.SubmitChanges();

                // Events are saved only when the recalculation returned at least one.
                if (eventos.Any())
                {
                    repositorio.Eventos.SalvaEventos(eventos);
                    repositorio.SubmitChanges();
                }

                // The operation is chosen from the DTO's Id before it is overwritten below. If the
                // assignment at the Id copy came first, a new refueling would be logged as
                // ALTERAÇÃO.
                var operacao = abastecimentoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "ABASTECIMENTOS", operacao, abastecimento.Id);

                abastecimentoDTO.Id = abastecimento.Id;
                abastecimentoDTO.TimeStamp = abastecimento.TimeStamp;
                // Average cost and movement value come from the recalculated stock item, not from
                // the DTO the caller sent.
                abastecimentoDTO.CustoMedio = itemFicha.CustoMedio;
                abastecimentoDTO.ValorTotal = itemFicha.ValorMovimento;

                WorkingUnit.CommitTransaction();

                // Runs only after a successful commit and receives the current connection's
                // database name along with the events.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                return abastecimentoDTO;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                if (desbloqueiaFicha != null) desbloqueiaFicha();
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a refueling in this order: its stock movement, then its accounting entry, then
        /// the refueling itself. If no stock movement is recorded for it, the call throws and
        /// nothing is deleted.
        /// </summary>
        public void ExcluiAbastecimentoDeCombustivel(string sessionId, int idAbastecimento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The movement is found and deleted through MovimentoDeEstoqueDAO, not through the
                // repository used for the remaining steps.
                var movimento = new MovimentoDeEstoqueDAO().Consulta("AbastecimentoDeCombustivel", idAbastecimento);

                if (movimento == null) throw new Exception("Movimento de estoque não encontrado!");

                new MovimentoDeEstoqueDAO().Exclui(movimento);

                var lancamentoContabil = repositorio.LancamentosContabeis.Consulta("MovimentoDeEstoque", movimento.Id);

                if (lancamentoContabil != null)
                {
                    lancamentoContabil.Repositorio = repositorio;
                    // ValidaAnoAgricola runs before the entry is deleted. If it throws, the whole
                    // deletion, including the stock movement, is rolled back.
                    lancamentoContabil.ValidaAnoAgricola();
                    repositorio.LancamentosContabeis.Exclui("MovimentoDeEstoque", movimento.Id);
                    repositorio.SubmitChanges();
                }

                // The refueling is removed last, after the records that point to it.
                repositorio.AbastecimentosDeCombustiveis.ExcluiAbastecimento(idAbastecimento);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ABASTECIMENTOS", "EXCLUSÃO", idAbastecimento);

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
        /// Returns the fuel consumption report rows for the given date range, as read by
        /// RelatorioDeConsumoDeCombustivelReader.
        /// </summary>
        public IEnumerable<ConsumoDeCombustivelDTO> ListaConsumosDeCombustivel(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RelatorioDeConsumoDeCombustivelReader().ConsultaRelatorio(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns every maintenance type through TipoDeManutencaoReader.
        /// </summary>
        public List<TipoDeManutencaoDTO> ListaTiposDeManutencoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TipoDeManutencaoReader().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns a single maintenance type by id.
        /// </summary>
        public TipoDeManutencaoDTO ConsultaTipoDeManutencao(string sessionId, int idTipo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TipoDeManutencaoReader().Consulta(idTipo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates a maintenance type when the DTO Id is 0 and otherwise updates the stored one; an
        /// unknown Id throws and rolls back. Returns the saved type's Identificador.
        /// </summary>
        public IdentificadorDTO SalvaTipoDeManutencao(string sessionId, TipoDeManutencaoDTO tipoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var tipo = tipoDTO.Id == 0 ? new TipoDeManutencaoBO() : repositorio.TiposDeManutencoes.Consulta(tipoDTO.Id);

                if (tipo == null) throw new Exception("Tipo de manutenção não encontrado!");

                tipo.Atualiza(tipoDTO);

                repositorio.TiposDeManutencoes.Salva(tipo);

                repositorio.SubmitChanges();

                // The operation label is read from the incoming DTO Id, while the audit record
                // takes the saved type's Id, so a new type is logged with its new Id.
                new TransacaoRealizadaService().Salva(sessionId, "TIPOS DE MANUTENÇÕES", tipoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", tipo.Id);

                WorkingUnit.CommitTransaction();

                return tipo.Identificador;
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
        /// Deletes a maintenance type by id and records the deletion for audit, all in one
        /// transaction.
        /// </summary>
        public void ExcluiTipoDeManutencao(string sessionId, int idTipo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                repositorio.TiposDeManutencoes.Exclui(idTipo);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "TIPOS DE MANUTENÇÕES", "EXCLUSÃO", idTipo);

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
        /// Returns the maintenance rules matching the filter.
        /// </summary>
        public RegrasDeManutencaoDTO ConsultaRegrasDeManutencao(string sessionId, FiltroDasRegrasDeManutencaoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RegrasDeManutencaoReader().Consulta(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one maintenance rule through RegraDeManutencaoReader; the id is passed to the
        /// reader unchanged.
        /// </summary>
        public RegraDeManutencaoDTO ConsultaRegraDeManutencao(string sessionId, int idTipo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new RegraDeManutencaoReader().Consulta(idTipo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a maintenance rule, then asks AgendaDeManutencoesService for the
        /// rule's next scheduled maintenance and stores it if one is produced.
        /// </summary>
        public IdentificadorDTO SalvaRegraDeManutencao(string sessionId, RegraDeManutencaoDTO regraDeManutencaoDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var regraDeManutencao = regraDeManutencaoDTO.Id == 0
                                ? new RegraDeManutencaoBO()
                                : repositorio.RegrasDeManutencao.Consulta(regraDeManutencaoDTO.Id);

                if (regraDeManutencao == null) throw new Exception("Regra de manutenção não encontrada!");

                regraDeManutencao.Repositorio = repositorio;

                regraDeManutencao.Atualiza(regraDeManutencaoDTO);

                repositorio.RegrasDeManutencao.Salva(regraDeManutencao);

                // Submitting first gives a new rule its Id, which ListaManutencoesFuturas needs to
                // find the rule's future maintenances.
                repositorio.SubmitChanges();

                var agenda = new AgendaDeManutencoesService(repositorio);

                var manutencoes = repositorio.ManutencoesAgendadas.ListaManutencoesFuturas(regraDeManutencao.Id);

                // The generator receives the rule and its existing future maintenances. A null
                // result means nothing new is scheduled, and the code below skips saving.
                var manutencaoAgendada = agenda.GeraProximaManutencao(regraDeManutencao, manutencoes);
                
                if (manutencaoAgendada != null)
                {
                    repositorio.ManutencoesAgendadas.SalvaManutencao(manutencaoAgendada);
                    repositorio.SubmitChanges();
                }

                new TransacaoRealizadaService().Salva(sessionId, "REGRAS DE MANUTENÇÃO", regraDeManutencaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", regraDeManutencao.Id);

                // When a maintenance was generated, a second audit record with the same module,
                // operation and rule Id is written.
                if (manutencaoAgendada != null)
                    new TransacaoRealizadaService().Salva(sessionId, "REGRAS DE MANUTENÇÃO", regraDeManutencaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", regraDeManutencao.Id);

                WorkingUnit.CommitTransaction();

                return regraDeManutencao.Identificador;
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
        /// Deletes all rules in the given ids in one transaction. The same collection is passed to
        /// the audit record, so it is enumerated twice.
        /// </summary>
        public void ExcluiRegrasDeManutencao(string sessionId, IEnumerable<int> idsManutencoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                repositorio.RegrasDeManutencao.Exclui(idsManutencoes);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "REGRAS DE MANUTENÇÃO", "EXCLUSÃO", idsManutencoes);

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
        /// Returns the maintenance schedule matching the filter, as read by
        /// AgendaDeManutencoesReader.
        /// </summary>
        public AgendaDeManutencoesDTO ConsultaAgenda(string sessionId, FiltroDaAgendaDeManutencoesDTO filtro)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new AgendaDeManutencoesReader().ConsultaAgenda(filtro);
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
        /// Returns one scheduled maintenance by id.
        /// </summary>
        public ManutencaoAgendadaDTO ConsultaManutencaoAgendada(string sessionId, int idManutencao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ManutencaoAgendadaReader().ConsultaManutencaoAgendada(idManutencao);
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
        /// Creates or updates a scheduled maintenance. When its realized date, hour meter or km
        /// changes and it belongs to a rule, the rule is updated from it and the next maintenance
        /// is generated.
        /// </summary>
        public IdentificadorDTO SalvaManutencaoAgendada(string sessionId, ManutencaoAgendadaDTO manutencaoAgendadaDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var manutencao = manutencaoAgendadaDTO.Id == 0
                                    ? new ManutencaoAgendadaBO()
                                    : repositorio.ManutencoesAgendadas.ConsultaManutencao(manutencaoAgendadaDTO.Id);

                if (manutencao == null) throw new Exception("Manutenção não encontrada!");

                manutencao.Repositorio = repositorio;

                // Compared before Atualiza, because Atualiza overwrites these fields. Example: a
                // stored DataRealizada that is empty and a DTO carrying a date give true, which
                // triggers the rule update below; resaving the same values gives false.
                var manutencaoRealizada = manutencao.DataRealizada != manutencaoAgendadaDTO.DataRealizada ||
                    manutencao.HorimetroRealizado != manutencaoAgendadaDTO.HorimetroRealizado ||
                    manutencao.KmRealizado != manutencaoAgendadaDTO.KmRealizado;

                manutencao.Atualiza(manutencaoAgendadaDTO);

                repositorio.ManutencoesAgendadas.SalvaManutencao(manutencao);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AGENDA DE MANUTENÇÕES", manutencaoAgendadaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO",
                                                      manutencao.Id);

                // Runs only for maintenances created from a rule. If the rule is no longer found,
                // this step is skipped without error.
                if (manutencaoRealizada && manutencao.IdRegra.HasValue)
                {
                    var regraDeManutencao = repositorio.RegrasDeManutencao.Consulta(manutencao.IdRegra.Value);

                    if (regraDeManutencao != null)
                    {
                        regraDeManutencao.Repositorio = repositorio;

                        // The rule is updated from the saved maintenance and submitted, so the
                        // generator below works from the rule's new state.
                        regraDeManutencao.Atualiza(manutencao);

                        repositorio.RegrasDeManutencao.Salva(regraDeManutencao);

                        repositorio.SubmitChanges();

                        new TransacaoRealizadaService().Salva(sessionId, "AGENDA DE MANUTENÇÕES", "ALTERAÇÃO", regraDeManutencao.Id);

                        var agenda = new AgendaDeManutencoesService(repositorio);

                        var manutencoes = repositorio.ManutencoesAgendadas.ListaManutencoesFuturas(regraDeManutencao.Id);

                        var proximaManutencao = agenda.GeraProximaManutencao(regraDeManutencao, manutencoes);

                        if (proximaManutencao != null)
                        {
                            repositorio.ManutencoesAgendadas.SalvaManutencao(proximaManutencao);
                            repositorio.SubmitChanges();
                            new TransacaoRealizadaService().Salva(sessionId, "AGENDA DE MANUTENÇÕES", "ALTERAÇÃO", regraDeManutencao.Id);
                        }
                    }
                }

                WorkingUnit.CommitTransaction();

                return manutencao.Identificador;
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
        /// Deletes the scheduled maintenances with the given ids and records them for audit in the
        /// same transaction.
        /// </summary>
        public void ExcluiManutencoesAgendadas(string sessionId, IEnumerable<int> idsManutencoes)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                repositorio.ManutencoesAgendadas.ExcluiManutencoes(idsManutencoes);

                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "AGENDA DE MANUTENÇÕES", "EXCLUSÃO", idsManutencoes);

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
