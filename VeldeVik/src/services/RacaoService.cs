/*
 * Exposes session-checked operations for feed management: farms, feed orders, feed load orders,
 * on-farm feed inventories, cost and demand reports, daily feed consumption and corn quality
 * analyses. Each method validates the session id through SessionController, opens WorkingUnit for
 * that session and closes it in a finally block. Read methods hand the call to a manager, reader
 * or repository and return its result. Write methods also start a transaction and apply changes
 * through managers or a Repositorio, whose SubmitChanges flushes them. They then record an audit
 * entry through TransacaoRealizadaService and commit, and any exception rolls back and is rethrown
 * unchanged.
 */
using BusinessObjects.manager;
using BusinessObjects.service;
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.Repository;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.entity;
using Domain.view;
using Domain;
using Domain.dto;
using Domain.Racoes;
using System.Data;
using Domain.Estoques;
using Domain.ContabilidadeGerencial;
using Domain.Graos;

namespace VeldeVik.services
{
    /// <summary>
    /// The class holds no fields. Each call builds fresh managers, readers and repositories, so
    /// nothing carries over between calls except what WorkingUnit and SessionController keep.
    /// </summary>
    public class RacaoService : IRacaoService
    {
        /// <summary>
        /// Both flags go straight to GranjaManager.Lista, which decides which farms come back for
        /// each combination of active and inactive.
        /// </summary>
        public IEnumerable<Granja> ListaGranjas(String sessionId, Boolean ativas, Boolean inativas)
        {
            // Validation runs before the try, so a rejected session throws without Init or
            // FinalizeWork being called. The same order holds in every method below.
            SessionController.ValidateSession(sessionId);
            try
            {
                // Init is inside the try, so FinalizeWork in the finally runs even when Init
                // itself or the delegated call throws.
                WorkingUnit.Init(sessionId);
                return new GranjaManager().Lista(ativas, inativas);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns whatever GranjaManager.Consulta gives for the id. No not-found check is made
        /// here.
        /// </summary>
        public Granja ConsultaGranja(String sessionId, Int32 idGranja)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new GranjaManager().Consulta(idGranja);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a farm in one transaction together with its audit entry, and returns
        /// the object that GranjaManager.Salva returns.
        /// </summary>
        public Granja SalvaGranja(String sessionId, Granja granja)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The action label is taken from the incoming Id before Salva replaces granja. Id
                // 0 is logged as INCLUSÃO and any other Id as ALTERAÇÃO.
                String acao = granja.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                granja = new GranjaManager().Salva(granja);
                // The audit entry is written inside the same transaction, after the save, so it
                // carries the Id of the saved farm. If writing it fails, the catch rolls back the
                // farm change too.
                new TransacaoRealizadaService().Salva(sessionId, "GRANJAS", acao, granja.Id);
                WorkingUnit.CommitTransaction();
                return granja;
            }
            catch (Exception)
            {
                // Rolling back and then rethrowing keeps the original exception for the caller,
                // and FinalizeWork still runs afterwards from the finally block.
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a farm and logs EXCLUSÃO with the Id read from the farm object the caller
        /// passed.
        /// </summary>
        public void ExcluiGranja(String sessionId, Granja granja)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                new GranjaManager().Exclui(granja);
                new TransacaoRealizadaService().Salva(sessionId, "GRANJAS", "EXCLUSÃO", granja.Id);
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
        /// Delegates to GranjaRepository with no filtering or transaction here.
        /// </summary>
        public List<CentroDeCustoDTO> ListaCentrosDeCustosAtivosRelacionadosAGranjas(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new GranjaRepository().ListaCentrosDeCustosAtivosRelacionandosAGranjas();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagemRelacionadosAGranjas(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new LocalDeArmazenagemReader().ListaLocaisRelacionadosAGranjas();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        #region Pedidos de Ração

        /// <summary>
        /// PedidoDeRacaoManager is used through static members, unlike GranjaManager, so no manager
        /// instance is created per call.
        /// </summary>
        public IEnumerable<ItemDePedidoDeRacao> ListaItensDoPedido(String sessionId, Int32 idPedido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return PedidoDeRacaoManager.ListaItens(idPedido);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public PedidoDeRacao ConsultaPedido(String sessionId, Int32 idPedido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return PedidoDeRacaoManager.Consulta(idPedido);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Follows the same flow as SalvaGranja. The action is chosen from the incoming Id, pedido
        /// is replaced by what Salva returns, and the audit goes under PEDIDOS DE RAÇÕES in the
        /// same transaction.
        /// </summary>
        public PedidoDeRacao SalvaPedido(String sessionId, PedidoDeRacao pedido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                String acao = pedido.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                pedido = PedidoDeRacaoManager.Salva(pedido);
                new TransacaoRealizadaService().Salva(sessionId, "PEDIDOS DE RAÇÕES", acao, pedido.Id);
                WorkingUnit.CommitTransaction();
                return pedido;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes the order and logs its Id as EXCLUSÃO, and both steps are undone together if
        /// either throws.
        /// </summary>
        public void ExcluiPedido(String sessionId, PedidoDeRacao pedido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                PedidoDeRacaoManager.Exclui(pedido);
                new TransacaoRealizadaService().Salva(sessionId, "PEDIDOS DE RAÇÕES", "EXCLUSÃO", pedido.Id);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        #endregion

        #region Ordens de Carregamento de Ração

        public PedidosComSaldoAEmbarcarDTO ListaPedidosComSaldoAEmbarcar(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new PedidosComSaldoAEmbarcarReader().ListaPedidos();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public BateladaDeRacaoDTO ConsultaBatelada(string sessionId, int idBatelada)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new BateladaDeRacaoReader().Consulta(idBatelada);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Changes only the Observacoes of an existing feed batch, and logs the new text in the
        /// audit entry.
        /// </summary>
        public void AtualizaObservacoesDeBatelada(string sessionId, int idBatelada, string observacoes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(idBatelada);
                // A missing batch throws before any change, and the catch rolls back the
                // transaction that was just started.
                if (batelada == null) throw new Exception("Batelada não encontrada!");
                batelada.Observacoes = observacoes;
                repositorio.BateladasDeRacao.SalvaBatelada(batelada);
                // SubmitChanges flushes the repository's pending changes before the audit is
                // written, so both end up in the transaction committed below.
                repositorio.SubmitChanges();
                // The audit detail concatenates the new text. A null observacoes becomes an empty
                // string in C# concatenation, which leaves just the prefix.
                new TransacaoRealizadaService().Salva(sessionId, "PLANEJAMENTO E PRODUÇÃO DE RAÇÕES", "ALTERAÇÃO", idBatelada, "Alterou observações para: " + observacoes);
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
        /// Filtering is left entirely to the reader.
        /// </summary>
        public OrdensDeCarregamentoDeRacoesDTO ListaOrdensDeCarregamento(string sessionId, FiltroDeOrdensDeCarregamentoDeRacoesDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OrdensDeCarregamentoDeRacoesReader().ListaOrdens(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        /// <summary>
        /// Deletes a load order only while it has neither a delivery date nor a shipping date.
        /// </summary>
        public void ExcluiOrdemDeCarregamento(string sessionId, int idOrdem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                var ordem = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(idOrdem);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                ordem.Repositorio = repositorio;
                // Delivery is checked first, so an order with both dates set reports the delivered
                // message. Either exception leaves nothing deleted, because ExcluiOrdem has not
                // run yet.
                if (ordem.DataDeEntrega != null) throw new Exception("Operação não permitida para ordem já entregue!");
                if (ordem.DataDeEmbarque != null) throw new Exception("Operação não permitida para ordem já embarcada!");
                // The delete is made by id through the repository, and SubmitChanges then flushes
                // it before the audit entry is written.
                repositorio.OrdensDeCarregamentoDeRacoes.ExcluiOrdem(idOrdem);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "EXCLUSÃO", idOrdem);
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
        /// Returns a read-only list of driver names from the reader. No transaction is started on
        /// the normal path.
        /// </summary>
        public IEnumerable<String> ListaMotoristasQueEntregamRacoes(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OrdensDeCarregamentoDeRacoesReader().ListaMotoristas();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public IEnumerable<String> ListaPlacasDeVeiculosQueEntregamRacoes(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OrdensDeCarregamentoDeRacoesReader().ListaPlacasDeVeiculos();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Returns the reader's DTOs for the given ids. Nothing here checks that every id was
        /// found.
        /// </summary>
        public List<OrdemDeCarregamentoDeRacaoDTO> ListaOrdensDeCarregamentoIdentificadas(string sessionId, IEnumerable<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OrdemDeCarregamentoDeRacaoReader().ListaOrdens(idsOrdens);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public OrdemDeCarregamentoDeRacaoDTO ConsultaOrdemDeCarregamentoDeRacao(String sessionId, Int32 idOrdem)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new OrdemDeCarregamentoDeRacaoReader().ConsultaOrdem(idOrdem);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates one load order per order in pedidosACarregar and saves them all in one
        /// transaction. Before that, it attaches to every item the batches already destined to it.
        /// </summary>
        public void GeraOrdensDeCarregamento(string sessionId, PedidosDeRacaoACarregarDTO pedidosACarregar)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The current user's id comes from the session and is passed to the factory for
                // each new order.
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                Repositorio repositorio = new Repositorio();

                // One reader call fetches destined batches for all item ids at once, and ToLookup
                // groups them by IdItemDePedido. For example, batches for items 7, 7 and 9 become
                // two groups, holding two batches and one.
                var bateladasDestinadasPorItem = new DestinoDeBateladaDeRacaoReader().ListaBateladasDestinadas(pedidosACarregar.IdsItens())
                    .ToLookup(b => b.IdItemDePedido);
                foreach (var pedido in pedidosACarregar.Pedidos)
                {
                    foreach (var item in pedido.Itens)
                    {
                        // Indexing a lookup with a key it lacks yields an empty sequence, so an
                        // item with no destined batches gets an empty list rather than null.
                        item.BateladasDestinadas = bateladasDestinadasPorItem[item.Id].ToList();
                    }
                }

                // The attaching pass above must finish before this loop, because the factory
                // builds each order from a pedido whose items now carry their batches.
                List<OrdemDeCarregamentoDeRacaoBO> ordens = new List<OrdemDeCarregamentoDeRacaoBO>();
                foreach (var pedido in pedidosACarregar.Pedidos)
                {
                    OrdemDeCarregamentoDeRacaoBO ordem = new OrdemDeCarregamentoDeRacaoFactory().CriaOrdem(pedido, idUsuario);
                    ordens.Add(ordem);
                    // A single SubmitChanges after the loop flushes every order saved here
                    // together.
                    repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(ordem);
                }

                repositorio.SubmitChanges();
                // Select is lazy, so the order Ids are read when the audit service enumerates
                // them, after SubmitChanges. The ordens list keeps the order objects for this.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "INCLUSÃO", ordens.Select(o => o.Id));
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
        /// Updates an existing load order from a DTO and returns the order's Identificador. An Id
        /// with no stored order throws "Ordem não encontrada!", so new orders come only from
        /// GeraOrdensDeCarregamento.
        /// </summary>
        public IdentificadorDTO SalvaOrdemDeCarregamento(string sessionId, OrdemDeCarregamentoDeRacaoDTO ordemDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                var ordem = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(ordemDTO.Id);
                if (ordem == null) throw new Exception("Ordem não encontrada!");
                // Atualiza applies the DTO to the loaded order before it is saved and flushed. An
                // exception from it rolls back the transaction.
                ordem.Atualiza(ordemDTO);
                repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(ordem);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "ALTERAÇÃO", ordem.Id);
                WorkingUnit.CommitTransaction();
                return ordem.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Reverts the shipment on every listed order in one transaction, or on none of them.
        /// </summary>
        public void DesfazEmbarques(string sessionId, IEnumerable<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                var ordens = repositorio.OrdensDeCarregamentoDeRacoes.ListaOrdens(idsOrdens);
                // The count check rejects the whole batch when any id lacks an order. For example,
                // three ids with only two orders found throws before any DesfazEmbarque runs.
                if (ordens.Count != idsOrdens.Count()) throw new Exception("Uma ou mais ordens não foram encontradas!");
                foreach (var o in ordens)
                {
                    // Each order reverts its own shipment state. An exception from any of them
                    // rolls back the orders already processed.
                    o.DesfazEmbarque();
                    repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(o);
                }
                repositorio.SubmitChanges();
                // idsOrdens is enumerated again here, after ListaOrdens and Count, so it must
                // yield the same ids each time.
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "REVERSÃO DE EMBARQUE", idsOrdens);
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
        /// Reverts delivery on the listed orders. It also removes the stock movements and
        /// accounting entries whose origin is OrdemDeCarregamentoDeRacao for those ids.
        /// </summary>
        public void DesfazEntregas(string sessionId, IEnumerable<int> idsOrdens)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                List<OrdemDeCarregamentoDeRacaoBO> ordens = repositorio.OrdensDeCarregamentoDeRacoes.ListaOrdens(idsOrdens);
                // As in DesfazEmbarques, any id without a stored order aborts the whole batch
                // before any state changes.
                if (ordens.Count != idsOrdens.Count()) throw new Exception("Uma ou mais ordens não foram encontradas!");
                foreach (OrdemDeCarregamentoDeRacaoBO o in ordens)
                {
                    o.DesfazEntrega();
                    repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(o);
                }
                // Movements and entries are matched by origin name and order ids. The reversal
                // therefore drops the delivery's stock and accounting effects within the same
                // SubmitChanges and transaction as the order changes.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("OrdemDeCarregamentoDeRacao", idsOrdens);
                repositorio.LancamentosContabeis.Exclui("OrdemDeCarregamentoDeRacao", idsOrdens);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "REVERSÃO DE ENTREGA", idsOrdens);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        #endregion

        #region Inventários de Ração em Granja
        /// <summary>
        /// Lists inventories for the given year and month as the reader selects them.
        /// </summary>
        public List<InventarioDeRacoesEmGranjaDTO> ListaInventarios(String sessionId, Int32 ano, Int32 mes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new InventarioDeRacoesEmGranjaReader().ListaInventarios(ano, mes);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Takes farm ids plus year and month, and the reader builds the result from them.
        /// </summary>
        public List<InventarioDeRacoesEmGranjaDTO> ListaInventariosVazios(String sessionId, List<int> idsGranjas, Int32 ano, Int32 mes)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new InventarioDeRacoesEmGranjaReader().ListaInventariosVazios(idsGranjas, ano, mes);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public InventarioDeRacoesEmGranjaDTO ConsultaInventario(String sessionId, int idInventario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new InventarioDeRacoesEmGranjaReader().ConsultaInventario(idInventario);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public List<MesEAnoDTO> ListaMesesDeInventarios(String sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new InventarioDeRacoesEmGranjaReader().ListaMeses();
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes a feed inventory together with the stock movements and accounting entries
        /// recorded under origin ConsumoDeRacao for its id.
        /// </summary>
        public void ExcluiInventario(string sessionId, int idInventario)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                InventarioDeRacoesEmGranjaBO inventarioBO = repositorio.InventariosDeRacoesEmGranjas.Consulta(idInventario);
                if (inventarioBO == null) throw new Exception("Inventário não encontrado!");
                inventarioBO.Repositorio = repositorio;
                // The accounting validator checks the inventory's DataFinal before anything is
                // deleted. If it throws, the catch rolls back and nothing is removed.
                new LancamentoContabilValidator(repositorio).Valida(inventarioBO.DataFinal);
                repositorio.InventariosDeRacoesEmGranjas.Exclui(idInventario);
                // inventarioBO.Id equals idInventario here, because the inventory was loaded by
                // that id. The origin name ConsumoDeRacao must match the one used when these
                // records were created, or they stay behind.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("ConsumoDeRacao", inventarioBO.Id);
                repositorio.LancamentosContabeis.Exclui("ConsumoDeRacao", inventarioBO.Id);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIOS DE RAÇÕES EM GRANJA", "EXCLUSÃO", idInventario);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion

        #region Relatorios
        /// <summary>
        /// The report rows for the date range come straight from the reader.
        /// </summary>
        public IEnumerable<ViewIngredienteDePedido> ListaDemandaDeIngredientesParaRacoes(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDeDemandaDeIngredientesReader().MontaRelatorio(dataInicial, dataFinal);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public List<CustoComRacaoDTO> ListaCustosComRacoes(String sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The reader receives the caller's user id from the session along with the date
                // range.
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                return new CustosComRacoesReader().ListaCustos(idUsuario, dataInicial, dataFinal);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion

        #region Consumo diário de ração
        /// <summary>
        /// The consumption report for the date range is assembled by the reader, and no transaction
        /// is opened.
        /// </summary>
        public RelatorioDeConsumoDeRacoesDTO ConsultaRelatorioDeConsumoDeRacoes(string sessionId, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new RelatorioDeConsumoDeRacoesReader().MontaRelatorio(dataInicial, dataFinal);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Reads through ConsumoDeRacaoRepository rather than Repositorio, and no transaction is
        /// opened.
        /// </summary>
        public List<ConsumoDeRacaoDTO> ListaConsumosDeRacoesDoCentroDeCustosEDataDeReferencia(string sessionId, int idCentroDeCusto, DateTime dataDeReferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ConsumoDeRacaoRepository().ListaConsumos(idCentroDeCusto, dataDeReferencia);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public ConsumoDeRacaoDTO ConsultaConsumoDeRacao(string sessionId, int idConsumo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new ConsumoDeRacaoRepository().ConsultaConsumo(idConsumo);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves a daily consumption and rebuilds its stock exit movement and accounting entry. On
        /// update, the old movement and entry are removed first, so the edit replaces the previous
        /// exit rather than adding a second one.
        /// </summary>
        public IdentificadorDTO SalvaConsumoDeRacao(string sessionId, ConsumoDeRacaoDTO consumo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Id 0 means a new consumption. The label is fixed here, before SalvaConsumo runs.
                string acao = consumo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                if (consumo.Id > 0)
                {
                    // Existing movements for this consumption are removed so that the balance read
                    // below does not include the old exit.
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("ConsumoDiarioDeRacao", consumo.Id);
                    LancamentoContabilBO lancamentoEsistente = repositorio.LancamentosContabeis.Consulta("ConsumoDiarioDeRacao", consumo.Id);
                    if (lancamentoEsistente != null)
                    {
                        lancamentoEsistente.Repositorio = repositorio;
                        // ValidaAnoAgricola runs on the existing entry before it is deleted. An
                        // exception here rolls back the movement deletion too.
                        lancamentoEsistente.ValidaAnoAgricola();
                        repositorio.LancamentosContabeis.Exclui("ConsumoDiarioDeRacao", consumo.Id);
                    }
                    // Flushing the deletions before SaldoDeEstoqueRepository reads the balance
                    // lets that separate repository see the stock without the old exit.
                    repositorio.SubmitChanges();
                }
                // The movement's IdOrigem and the returned identifier read consumo.Id and
                // consumo.TimeStamp after this call.
                new ConsumoDeRacaoRepository().SalvaConsumo(consumo);
                // The balance is read after the consumption is saved and before the new exit is
                // written. It supplies the quantity, value and average cost used to price the
                // exit.
                SaldoDeEstoqueDTO saldoDeEstoque = new SaldoDeEstoqueRepository().ConsultaSaldoAtualDTO(consumo.IdLocalDeArmazenagem, consumo.IdItemDeEstoque, null);
                // The item's IdUnidade is used as both the measure unit and the volume unit of the
                // exit, with Multiplo 1 and one volume per unit consumed.
                ItemDeEstoqueBO itemDeEstoque = repositorio.ItensDeEstoque.Consulta(consumo.IdItemDeEstoque);
                if (itemDeEstoque == null) throw new Exception("Item de estoque não encontrado!");
                int idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                // Valor takes the whole stock value when the consumption uses up or exceeds the
                // balance; otherwise it is quantity times average cost, rounded to 2 places. With
                // a balance of 1000 valued at 1500.00 and an average cost of 1.50, consuming 200
                // gives 300.00. Consuming 1000 or 1200 gives 1500.00, so emptying the stock
                // removes its exact remaining value. DataEHora is the moment of saving, and
                // DataReferencia is the consumption date.
                MovimentoDeEstoqueBO movimentoDeReducao = new MovimentoDeEstoqueBO
                {
                    CustoMedio = saldoDeEstoque.CustoMedio,
                    DataEHora = DateTime.Now,
                    DataReferencia = consumo.DataDeReferencia,
                    Historico = "CONSUMO DE " + consumo.NomeDoItemDeEstoque + " EM " + consumo.NomeDoCentroDeCusto + " NESTA DATA",
                    IdItem = consumo.IdItemDeEstoque,
                    IdLocal = consumo.IdLocalDeArmazenagem,
                    IdOrigem = consumo.Id,
                    IdUnidadeDeMedida = itemDeEstoque.IdUnidade,
                    IdUnidadeDeVolume = itemDeEstoque.IdUnidade,
                    IdUsuario = idUsuario,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = consumo.Quantidade,
                    Origem = "ConsumoDiarioDeRacao",
                    Quantidade = consumo.Quantidade,
                    Valor = (consumo.Quantidade >= saldoDeEstoque.Quantidade) ? saldoDeEstoque.Valor : decimal.Round((consumo.Quantidade * saldoDeEstoque.CustoMedio), 2)
                };
                movimentoDeReducao.Repositorio = repositorio;
                new MovimentoDeEstoqueRepository().SalvaMovimento(movimentoDeReducao);
                // The balance check runs after the movement is saved. If it throws, the catch
                // rolls back the consumption, the movement and any earlier deletions.
                new SaldoDeEstoqueRepository().Valida(movimentoDeReducao);
                CentroDeCustoBO centroDeCusto = repositorio.CentrosDeCustos.Consulta(consumo.IdCentroDeCusto);
                // The accounting entry is built from the consumption, the exit movement with its
                // Valor, and the cost center. It is then validated before it is saved.
                LancamentoContabilBO lancamentoDeReducao = new LancamentoContabilFactory().Cria(consumo, movimentoDeReducao, centroDeCusto);
                lancamentoDeReducao.Repositorio = repositorio;
                lancamentoDeReducao.Valida();
                repositorio.LancamentosContabeis.Salva(lancamentoDeReducao);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "CONSUMOS DE RAÇÕES", acao, consumo.Id);
                WorkingUnit.CommitTransaction();
                return new IdentificadorDTO(consumo.Id, consumo.TimeStamp);
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes several consumptions together with their stock movements and accounting entries
        /// in one transaction.
        /// </summary>
        public void ExcluiConsumosDeRacoes(string sessionId, List<int> idsConsumos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Dependent movements and entries are removed and flushed first. The consumption
                // rows are removed only afterwards, through ConsumoDeRacaoRepository.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("ConsumoDiarioDeRacao", idsConsumos);
                repositorio.LancamentosContabeis.Exclui("ConsumoDiarioDeRacao", idsConsumos);
                repositorio.SubmitChanges();
                new ConsumoDeRacaoRepository().ExcluiConsumos(idsConsumos);
                // The id list is copied to an array for the audit call.
                new TransacaoRealizadaService().Salva(sessionId, "CONSUMOS DE RAÇÕES", "EXCLUSÃO", idsConsumos.ToArray());
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion

        #region Análises de qualidade de milho
        /// <summary>
        /// Filter handling is left to the reader.
        /// </summary>
        public AnalisesDeMilhoDTO ListaAnalisesDeQualidadeDeMilho(String sessionId, FiltroDeAnalisesDeMilhoDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AnalisesDeMilhoReader().ListaAnalises(filtro);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        public AnaliseDeMilhoDTO ConsultaAnaliseQualidadeDeMilho(string sessionId, int idAnalise)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                return new AnaliseDeMilhoReader().ConsultaAnalise(idAnalise);
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Creates or updates a corn quality analysis from a DTO and returns its Identificador.
        /// </summary>
        public IdentificadorDTO SalvaAnaliseDeQualidadeDeMilho(string sessionId, AnaliseDeMilhoDTO analiseDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                // Id 0 yields a fresh BO, and any other Id is loaded. The null check below can
                // only trip for a loaded Id that has no stored analysis.
                var analise = analiseDTO.Id == 0 ? new AnaliseDeMilhoBO() : repositorio.AnalisesDeMilho.ConsultaAnalise(analiseDTO.Id);
                if(analise == null) throw new Exception("Análise não encontrada!");
                // The repository is attached before Atualiza, so the BO has it available while
                // applying the DTO.
                analise.Repositorio = repositorio;
                analise.Atualiza(analiseDTO);
                repositorio.AnalisesDeMilho.SalvaAnalise(analise);
                repositorio.SubmitChanges();
                // The action label reads analiseDTO.Id, which keeps the incoming value. The logged
                // record id is analise.Id, read after SubmitChanges.
                new TransacaoRealizadaService().Salva(sessionId, "ANÁLISES DE QUALIDADE DE MILHO", analiseDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", analise.Id);
                WorkingUnit.CommitTransaction();
                return analise.Identificador;
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Deletes the analyses by id in one transaction. Unlike the order reversals, no count or
        /// existence check is made here.
        /// </summary>
        public void ExcluiAnalisesDeQualidadeDeMilho(string sessionId, IEnumerable<int> idsAnalises)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                Repositorio repositorio = new Repositorio();
                repositorio.AnalisesDeMilho.ExcluiAnalises(idsAnalises);
                repositorio.SubmitChanges();
                new TransacaoRealizadaService().Salva(sessionId, "ANÁLISES DE QUALIDADE DE MILHO", "EXCLUSÃO", idsAnalises);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally { WorkingUnit.FinalizeWork(); }
        }
        #endregion
    }
}
