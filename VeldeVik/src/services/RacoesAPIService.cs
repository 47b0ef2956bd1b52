/*
 * Serves the feed (ração) module's API operations, from farm inventories, orders, formulas,
 * prescriptions and sensitivity grids to daily production plans, batch production, loading orders
 * and the production workflow. Each public method validates the session id, opens a WorkingUnit
 * for it, reads input from string arguments or a JSON request body, and answers with an
 * ApiResponseDTO: on success Dados holds the result serialized as JSON, and on failure Mensagem
 * holds the exception text. Read methods hand the work to a reader class. Write methods start a
 * transaction, load or create a business object through a Repositorio, apply the DTO, save and
 * submit, record an audit entry through TransacaoRealizadaService, and commit; an exception in
 * their try block rolls back and becomes a failed response. Several writes also stamp or clear
 * workflow steps as a production day moves through planning, ingredient checks, weighings and
 * mixing, and some clear per-database caches after commit.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Text;
using BusinessObjects.service;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.Racoes;
using DataTransfer.DTO;
using Infra.TypeExtension;
using Newtonsoft.Json;
using Domain.Estoques;

namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields, so no state carries over between calls on an instance. Each method
    /// builds its own Repositorio and ends its unit of work in a finally block. Methods differ only
    /// in whether ValidateSession sits before the try block or inside it. Before the try, a
    /// throwing session check leaves the method as an exception and skips the finally. Inside, it
    /// comes back as a failed ApiResponseDTO.
    /// </summary>
    public class RacoesAPIService : IRacoesAPIService
    {
        #region INVENTÁRIO DE RAÇÕES EM GRANJA
        /// <summary>
        /// Creates a farm feed inventory from the posted JSON. It never looks up an existing
        /// inventory, posts no stock consumption and no accounting entry, unlike
        /// SalvaInventarioEmGranja. The result is the new inventory's Identificador serialized into
        /// Dados, and the audit record is always labelled INCLUSÃO.
        /// </summary>
        public ApiResponseDTO CriaInventarioEmGranja(string sessionId, Stream inputStream)
        {
            // ValidateSession runs before the try block. If it throws, the caller gets the
            // exception itself rather than a failed response, and no WorkingUnit was started that
            // FinalizeWork would need to end.
            SessionController.ValidateSession(sessionId);

            try
            {
                // The transaction starts right after Init. Every SubmitChanges that follows then
                // becomes permanent only at CommitTransaction, and the RollbackTransaction in the
                // catch undoes all of them if any later step throws.
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // The whole body is read as text before Json.NET parses it. Malformed JSON makes
                // DeserializeObject throw, and that message is what the caller receives in
                // Mensagem.
                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var inventarioDeRacoesEmGranjaDTO = JsonConvert.DeserializeObject<InventarioDeRacoesEmGranjaDTO>(json);

                InventarioDeRacoesEmGranjaBO inventariosDeRacoesEmGranjaBO = new InventarioDeRacoesEmGranjaBO();

                if (inventariosDeRacoesEmGranjaBO == null)
                    throw new Exception("Inventário não encontrado!");

                // The repository is attached before Atualiza and Valida run. Both then work with
                // the same Repositorio that saves the object a few lines below.
                inventariosDeRacoesEmGranjaBO.Repositorio = repositorio;
                inventariosDeRacoesEmGranjaBO.Atualiza(inventarioDeRacoesEmGranjaDTO);
                // Valida runs after the DTO has been applied and before anything is saved, so a
                // validation failure leaves no submitted change from this request to undo.
                inventariosDeRacoesEmGranjaBO.Valida();

                repositorio.InventariosDeRacoesEmGranjas.Salva(inventariosDeRacoesEmGranjaBO);
                repositorio.SubmitChanges();

                // The audit record is written after SubmitChanges. The Id it logs is therefore the
                // one the save produced for the new inventory.
                new TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIOS DE RAÇÕES EM GRANJA", "INCLUSÃO", inventariosDeRacoesEmGranjaBO.Id);

                WorkingUnit.CommitTransaction();
                // Only the Identificador is returned, serialized as a JSON string inside Dados.
                // The client therefore receives JSON nested within the response DTO's own JSON.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(inventariosDeRacoesEmGranjaBO.Identificador) };
            }
            catch (Exception ex)
            {
                // The rollback undoes every change this request already submitted. The exception
                // is not rethrown: its message becomes Mensagem, and IsSucesso is false.
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // FinalizeWork runs on success and on failure, so the unit of work opened by Init
                // is ended on both paths.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an inventory and rebuilds its feed consumption. Earlier consumption
        /// movements and accounting entries for the inventory are deleted. The stock cards of
        /// consumed items are locked, loaded as of the inventory's DataFinal, lowered, saved and
        /// unlocked. A new accounting entry is then posted, the transaction commits, and the stock
        /// events are published. It returns the inventory's Identificador.
        /// </summary>
        public ApiResponseDTO SalvaInventarioEmGranja(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            // The lock controller and the list of held keys are declared outside the try so the
            // catch can still reach them. fichasBloqueadas stays null until BloqueiaFichas
            // succeeds and is set back to null once the cards are released, so the catch unlocks
            // only cards this request still holds.
            FichaDeEstoqueLockControl fichaDeEstoqueLockControl = null;
            List<FichaDeEstoqueBO.Chave> fichasBloqueadas = null;

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var inventarioDeRacoesEmGranjaDTO = JsonConvert.DeserializeObject<InventarioDeRacoesEmGranjaDTO>(json);

                // An Id of 0 means a new inventory. Any other Id must already exist.
                var inventariosDeRacoesEmGranjaBO = inventarioDeRacoesEmGranjaDTO.Id == 0 ? 
                    new InventarioDeRacoesEmGranjaBO() :
                    repositorio.InventariosDeRacoesEmGranjas.Consulta(inventarioDeRacoesEmGranjaDTO.Id);

                // A null here happens only for a non-zero Id that the lookup did not find. A new
                // inventory is never null.
                if (inventariosDeRacoesEmGranjaBO == null)
                    throw new Exception("Inventário não encontrado!");

                inventariosDeRacoesEmGranjaBO.Repositorio = repositorio;
                inventariosDeRacoesEmGranjaBO.Atualiza(inventarioDeRacoesEmGranjaDTO);
                inventariosDeRacoesEmGranjaBO.Valida();

                repositorio.InventariosDeRacoesEmGranjas.Salva(inventariosDeRacoesEmGranjaBO);
                // The inventory is submitted before the deletions below. A new inventory then has
                // the Id that keys its ConsumoDeRacao movements and entries.
                repositorio.SubmitChanges();

                //Exclui os movimentos e lançamentos contábeis de consumo deste inventário
                repositorio.LancamentosContabeis.Exclui("ConsumoDeRacao", inventariosDeRacoesEmGranjaBO.Id);
                // Removing the earlier consumption before it is recomputed makes a second save
                // replace the first one's stock and accounting effects rather than add to them.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("ConsumoDeRacao", inventariosDeRacoesEmGranjaBO.Id);
                // The deletions are submitted inside the same transaction before any card is
                // locked or loaded. A later failure rolls them back together with everything else.
                repositorio.SubmitChanges();

                // One lock key per stock item consumed at the inventory's storage location. Items
                // with zero consumption are left out, so they are never locked or lowered.
                // Grouping merges repeated items into one key. For example, two lines of item 7
                // become a single key for item 7.
                var fichasParaBloquear = inventariosDeRacoesEmGranjaBO.Itens
                                            .Where(item => item.Consumo > 0)
                                            .GroupBy(item => new { item.IdItemDeEstoque, inventariosDeRacoesEmGranjaBO.IdLocalDeArmazenagem })
                                            .Select(grupo => new FichaDeEstoqueBO.Chave { IdItemDeEstoque = grupo.Key.IdItemDeEstoque, IdLocalDeArmazenagem = grupo.Key.IdLocalDeArmazenagem });
                // Materialized once, so the same key list is used for locking, for loading and for
                // unlocking.
                var listaFichasParaBloquear = fichasParaBloquear.ToList();

                // A new lock controller is created for each request. The key list it locks is the
                // same list passed to DesbloqueiaFichas on success or in the catch.
                fichaDeEstoqueLockControl = new FichaDeEstoqueLockControl();
                // If another request holds any of these cards, the save fails as a whole, and the
                // caller is asked to retry after a few seconds.
                if (!fichaDeEstoqueLockControl.BloqueiaFichas(listaFichasParaBloquear))
                    throw new Exception("Ficha(s) de estoque em uso. Aguarde alguns segundos e tente novamente!");
                // The held keys are recorded only after BloqueiaFichas returned true. A failed
                // lock attempt throws before this line, so the catch never tries to release cards
                // another request holds.
                fichasBloqueadas = listaFichasParaBloquear;

                // With nothing to lock there is nothing to lower, so the card query is skipped.
                List<FichaDeEstoqueBO> fichasDeEstoque = listaFichasParaBloquear.Any() ? repositorio.FichasDeEstoque.ListaFichas(listaFichasParaBloquear, inventariosDeRacoesEmGranjaBO.DataFinal) : new List<FichaDeEstoqueBO>();

                // The cards must be attached to this repository before BaixaEstoques changes them,
                // so that SubmitChanges persists those changes.
                repositorio.Associa(fichasDeEstoque);
                // The events produced by the stock lowering are kept until after commit.
                List<Domain.Evento.EventoBO> eventos = fichasDeEstoque.Any() ? inventariosDeRacoesEmGranjaBO.BaixaEstoques(fichasDeEstoque) : new List<Domain.Evento.EventoBO>();

                // The lowered cards are saved and submitted while they are still locked, so their
                // new balances are in the transaction before the lock is released.
                repositorio.FichasDeEstoque.SalvaFichas(fichasDeEstoque);
                repositorio.SubmitChanges();

                // Releases the cards only after their new balances are submitted. Another request
                // then reads the updated values.
                fichaDeEstoqueLockControl.DesbloqueiaFichas(listaFichasParaBloquear);
                // The keys are cleared right after the cards are released. An exception in the
                // accounting or audit steps below then does not make the catch release them a
                // second time.
                fichasBloqueadas = null;

                // An entry is posted only when some item has consumption. This matches the entries
                // removed above.
                if (inventariosDeRacoesEmGranjaBO.Itens.Any(i => i.Consumo > 0))
                {
                    // Contabiliza builds the accounting entry from the inventory's items. The
                    // entry gets this request's repository before it is saved and submitted.
                    LancamentoContabilBO lancamentoContabil = inventariosDeRacoesEmGranjaBO.Contabiliza();
                    lancamentoContabil.Repositorio = repositorio;
                    repositorio.LancamentosContabeis.Salva(lancamentoContabil);
                    repositorio.SubmitChanges();
                }

                // The action depends on whether the incoming DTO had no Id.
                new TransacaoRealizadaService().Salva(sessionId, "INVENTÁRIOS DE RAÇÕES EM GRANJA", inventarioDeRacoesEmGranjaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", inventariosDeRacoesEmGranjaBO.Id);

                // The audit record, the submitted card balances and the new accounting entry
                // become permanent together at this commit.
                WorkingUnit.CommitTransaction();
                // Events are published only after the commit, so listeners never see data that
                // might still be rolled back.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(inventariosDeRacoesEmGranjaBO.Identificador) };
            }
            catch (Exception ex)
            {
                // The rollback comes before the unlock. Any balance changes this request submitted
                // are undone before other requests may lock and read those cards again.
                WorkingUnit.RollbackTransaction();
                if (fichasBloqueadas != null)
                    fichaDeEstoqueLockControl.DesbloqueiaFichas(fichasBloqueadas);
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region PEDIDOS DE RAÇÃO

        /// <summary>
        /// Returns the feed items listed by ItemDeEstoqueReader as JSON. No transaction is opened
        /// because nothing is written. The session check is inside the try here, so an invalid
        /// session comes back as a failed response and FinalizeWork still runs.
        /// </summary>
        public ApiResponseDTO ListaRacoes(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var racoes = new ItemDeEstoqueReader().ListaRacoes();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(racoes) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same flow as ListaRacoes, but for the medicated feed items that
        /// ItemDeEstoqueReader.ListaRacoesMedicadas returns. Only a Repositorio-free reader is
        /// used, and no transaction is opened.
        /// </summary>
        public ApiResponseDTO ListaRacoesMedicadas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var racoesMedicadas = new ItemDeEstoqueReader().ListaRacoesMedicadas();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(racoesMedicadas) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists feed orders for a period posted as a BasicPeriodoDTO. Only its DataInicial and
        /// DataFinal are passed on to PedidosDeRacaoReader, in that order.
        /// </summary>
        public ApiResponseDTO ListaPedidos(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                // A body holding JSON null makes Json.NET return null here. Reading the dates on
                // the next line then throws, and the catch turns that into a failed response.
                var periodoDTO = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);

                var pedidos = new PedidosDeRacaoReader().ListaPedidos(periodoDTO.DataInicial, periodoDTO.DataFinal);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(pedidos) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one order as JSON. The id arrives as a string and is converted with the ToInt
        /// extension before PedidoDeRacaoReader looks it up. The session check is outside the try,
        /// as in the write methods.
        /// </summary>
        public ApiResponseDTO ConsultaPedido(string sessionId, string idPedido)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                var pedidoDTO = new PedidoDeRacaoReader().ConsultaPedido(idPedido.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(pedidoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the order items returned by ItensDePedidosDeRacaoAProgramarReader. No input other
        /// than the session is needed, and nothing is written.
        /// </summary>
        public ApiResponseDTO ListaItensDePedidosAProgramar(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var itensDePedidos = new ItensDePedidosDeRacaoAProgramarReader().Lista();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(itensDePedidos) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Cancels an order whose id is the whole request body, a bare JSON number such as 42. A
        /// missing order and an order already cancelled are both rejected before anything changes.
        /// On success no data is returned, and the cancellation is audited under the requested id.
        /// </summary>
        public ApiResponseDTO CancelaPedido(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                // DeserializeObject<int> needs a bare JSON number. Any other body throws, and the
                // message is returned as a failed response.
                var idPedido = JsonConvert.DeserializeObject<int>(json);

                var pedido = repositorio.PedidosDeRacoes.ConsultaPedido(idPedido);

                if (pedido == null)
                    throw new Exception("Pedido não encontrado!");

                // The repository is attached before the cancellation check and the date change, so
                // SalvaPedido below saves through the same instance.
                pedido.Repositorio = repositorio;

                if (pedido.DataDeCancelamento != null)
                    throw new Exception(string.Format("Pedido já cancelado em {0:dd/MM/yyyy}!", pedido.DataDeCancelamento));

                // The cancellation date is today's date, without a time. An order already
                // cancelled keeps its original date, and the request is rejected.
                pedido.DataDeCancelamento = DateTime.Today;

                // The new cancellation date is written by this save and submit. The audit record
                // then uses the id from the request, which is the id of the order just loaded.
                repositorio.PedidosDeRacoes.SalvaPedido(pedido);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PEDIDOS DE RAÇÕES", "CANCELAMENTO", idPedido);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region REGISTRO DE PRODUÇÃO

        /// <summary>
        /// Lists the batches of one production date. The string is converted with ToDateTime, and
        /// .Value reads the result. If the conversion yields no value, .Value throws and the catch
        /// returns a failed response.
        /// </summary>
        public ApiResponseDTO ListaBateladas(string sessionId, string dataDeProducao)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var bateladasDTO = new BateladasDeRacaoReader().Lista(dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bateladasDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Registers production for a list of batch ids in one transaction. Each batch updates its
        /// produced quantity. It then deducts its ingredients from the parameterized feed store
        /// against shared balances, enters its product at the ingredients' total cost, and builds
        /// its accounting entry. All movements and entries are then saved together, the deducted
        /// balances are validated, and one audit record lists all the ids.
        /// </summary>
        public ApiResponseDTO RegistraProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The user id is read once from the session. It is passed to every deduction and
                // product entry that the batches generate below.
                var idUsuario= SessionController.GetSession(sessionId).Usuario.Id;
                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                // The body is a JSON array of batch ids, for example [12, 15]. The 20-batch cap is
                // checked on the number of ids sent.
                var idBatelada = JsonConvert.DeserializeObject<List<int>>(json);

                // Caps the work done in one transaction at 20 batches.
                if (idBatelada.Count > 20)
                    throw new Exception("Máximo de 20 bateladas por operação!");
                
                // The batches are attached to this repository, so the quantity changes made in the
                // loop below are persisted by the later SubmitChanges.
                var bateladas = repositorio.BateladasDeRacao.ListaBateladas(idBatelada);
                repositorio.Associa(bateladas);

                // The ingredient store comes from a system parameter. A value of 0 means it was
                // never set.
                var idLocal = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_LOCAL_DE_ARMAZENAGEM");
                if (idLocal == 0)
                    throw new Exception("Local de armazenagem de rações não parametrizado!");

                // The whole location is loaded, not just its id. The loop needs local.Id for the
                // movements and local.IdEmpresa for the accounting entries.
                var local = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocal);

                if (local == null)
                    throw new Exception("Local de armazenagem não encontrado!");

                // Collects every ingredient of every batch. Balances are then loaded in one query,
                // not once per batch.
                var idsProdutos = new List<int>();
                // Ingredient ids of all batches are gathered before any deduction is computed. The
                // balances for the whole request can then be loaded and attached once.
                foreach (var batelada in bateladas)
                {
                    idsProdutos.AddRange(batelada.Ingredientes.Select(i => i.IdProduto));
                }
                // Duplicates are removed because batches often share ingredients.
                idsProdutos = idsProdutos.Distinct().ToList();
                // One set of balances is shared by all the batches in the loop. A batch's
                // deductions reduce what later batches can consume from the same product.
                var saldos = repositorio.SaldosDeEstoque.ListaSaldosAtuais(idLocal, idsProdutos);
                repositorio.Associa(saldos);
                // CarregaPool gets the same distinct product ids, and it is called before the loop
                // that generates the deductions.
                repositorio.LotesDeEstoque.CarregaPool(idsProdutos);

                // movimentos collects entries and deductions to save, and lancamentos collects one
                // accounting entry per batch. baixamDeEstoque keeps only the deductions, whose
                // balances are rechecked after saving.
                var baixamDeEstoque = new List<MovimentoDeEstoqueBO>();
                var movimentos = new List<MovimentoDeEstoqueBO>();
                var lancamentos = new List<LancamentoContabilBO>();
                // Each batch first updates its produced quantity. Then its ingredient deductions
                // are computed from that quantity.
                foreach (var batelada in bateladas)
                {
                    // The produced quantity is updated first, because the deductions generated
                    // next are computed from it.
                    batelada.AtualizaQuantidadeProduzida();

                    var baixas = batelada.GeraBaixasDeEstoqueDosIngredientes(idUsuario, local.Id, saldos);
                    var valorTotalDasBaixas = baixas.Sum(b => b.Valor);
                    // The product entry is valued at the total cost of the ingredients it
                    // consumed. For example, deductions of 120.00 and 30.00 give an entry of
                    // 150.00.
                    var entrada = batelada.GeraEntradaDeEstoqueDeProduto(idUsuario, local.Id, valorTotalDasBaixas);
                    // The accounting entry pairs this batch's deductions with its entry, under the
                    // storage location's company.
                    var lancamento = batelada.GeraLancamentoContabil(local.IdEmpresa, baixas, entrada);

                    // Nothing is submitted inside the loop. Each batch's entry, deductions,
                    // accounting entry and saved state wait for the single SubmitChanges after it.
                    movimentos.Add(entrada);
                    movimentos.AddRange(baixas);
                    baixamDeEstoque.AddRange(baixas);
                    lancamentos.Add(lancamento);

                    repositorio.BateladasDeRacao.SalvaBatelada(batelada);
                }

                // All movements and accounting entries of the request go out in one SubmitChanges,
                // together with the batches saved in the loop.
                repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                repositorio.LancamentosContabeis.Salva(lancamentos);
                repositorio.SubmitChanges();

                // Runs after SubmitChanges, so the check sees balances that include all the new
                // deductions. A failure rolls back every batch.
                repositorio.SaldosDeEstoque.Valida(baixamDeEstoque);

                // One audit record covers all the batch ids in the request.
                new TransacaoRealizadaService().Salva(sessionId, "PLANEJAMENTO E PRODUÇÃO DE RAÇÕES", "REGISTRO DE PRODUÇÃO", idBatelada.ToArray());

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Undoes the registered production of several batches in one transaction. Their produced
        /// quantity is zeroed, their ProducaoDeRacao movements are read and deleted, and the
        /// affected balances are rechecked. The earliest production date is then checked by the
        /// accounting validator, their BateladaDeRacao entries are deleted, and one audit record
        /// lists all the ids.
        /// </summary>
        public ApiResponseDTO ExcluiRegistrosDeProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                // The body is a JSON array of batch ids, for example [3, 4]. The same list keys
                // the movement lookup, the deletions and the audit record.
                var idsDasBateladas = JsonConvert.DeserializeObject<List<int>>(json);

                var bateladas = repositorio.BateladasDeRacao.ListaBateladas(idsDasBateladas);
                // Any unknown id aborts the request before anything is changed.
                if (bateladas.Count < idsDasBateladas.Count)
                    throw new Exception("(Batelada(s) não encontradas!");
                // The batches are attached only after the count check passes, so the zeroed
                // quantities set in the loop are tracked for SubmitChanges.
                repositorio.Associa(bateladas);

                foreach (var batelada in bateladas)
                {
                    // Zeroing the produced quantity marks the batch as not produced. Its stock
                    // movements and entries are removed below.
                    batelada.QuantidadeProduzida = 0;
                    repositorio.BateladasDeRacao.SalvaBatelada(batelada);
                }
                // The zeroed quantities are submitted before the movements are read and deleted,
                // in the same transaction.
                repositorio.SubmitChanges();

                // The movements are read before deletion, so the balances they touched can still
                // be rechecked afterwards.
                var movimentos = repositorio.MovimentosDeEstoque.ListaMovimentos("ProducaoDeRacao", idsDasBateladas);
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("ProducaoDeRacao", idsDasBateladas);
                repositorio.SubmitChanges();

                // Removing a production entry lowers the product balance. This check rejects the
                // request if that leaves stock already consumed elsewhere.
                repositorio.SaldosDeEstoque.Valida(movimentos);

                // The earliest production date among the batches is checked against the accounting
                // validator before any entries are removed.
                var dataMenor = bateladas.Min(b => b.DataDeProducao.Value);
                // If the validator throws for that date, the catch rolls back the quantities and
                // the movement deletions already submitted above, and no entry is removed.
                var lancamentoContabilValidator = new LancamentoContabilValidator(repositorio);
                lancamentoContabilValidator.Valida(dataMenor);

                // The entries of all the batches are removed in one call, keyed by the entity name
                // and the batch ids.
                repositorio.LancamentosContabeis.Exclui("BateladaDeRacao", idsDasBateladas);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PLANEJAMENTO E PRODUÇÃO DE RAÇÕES", "EXCLUSÃO", idsDasBateladas.ToArray());

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region RELATÓRIO: CUSTOS DE PRODUÇÃO POR FÓRMULA
        /// <summary>
        /// Passes the posted FiltroCustosPorFormulaDTO to CustosPorFormulaReader unchanged and
        /// returns its cost list as JSON. Nothing is written, so no transaction is opened.
        /// </summary>
        public ApiResponseDTO ListaCustosPorFormula(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var filtroDTO = JsonConvert.DeserializeObject<FiltroCustosPorFormulaDTO>(json);

                var custos = new CustosPorFormulaReader().ListaCustos(filtroDTO);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(custos) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region RELATÓRIO: PRODUÇÃO DE RAÇÕES

        /// <summary>
        /// Reports feed production for the posted period. Unlike ListaPedidos, the whole
        /// BasicPeriodoDTO is handed to the reader rather than its two dates.
        /// </summary>
        public ApiResponseDTO ListaRelatorioDeProducaoDeRacoes(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var periodoDTO = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);

                var producao = new RelatorioDeProducaoDeRacoesReader().ListaProducao(periodoDTO);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(producao) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region RELATÓRIO: CONSUMO DE INGREDIENTES

        /// <summary>
        /// Lists ingredient consumption between two dates given as strings. Each is converted with
        /// ToDateTime and read with .Value, so either one yielding no value throws and returns a
        /// failed response.
        /// </summary>
        public ApiResponseDTO ListaConsumoDeIngredientesDeRacoes(string sessionId, string dataInicial, string dataFinal)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                // The dates are passed as initial then final. No check here compares them.
                var resultado = new ConsumoDeIngredientesDeRacoesReader().ListaConsumo(dataInicial.ToDateTime().Value, dataFinal.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(resultado) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region PARÂMETROS DE PRODUÇÃO

        #region Granjas

        /// <summary>
        /// Lists the farms returned by GranjasReader.ListaGranjasAtivasPermitidas. No filter is
        /// passed from here, and no transaction is opened.
        /// </summary>
        public ApiResponseDTO ListaGranjasAtivasPermitidas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var granjas = new GranjasReader().ListaGranjasAtivasPermitidas();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(granjas) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Categorias
        /// <summary>
        /// Lists all feed categories through CategoriaDeRacaoReader, while ListaCategoriasAtivas
        /// below asks the same reader for the active ones only.
        /// </summary>
        public ApiResponseDTO ListaCategorias(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var categorias = new CategoriaDeRacaoReader().ListaCategorias();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(categorias) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the active categories, the same set that CriaGradeDeSensibilidade loads through
        /// the repository to build a new grid.
        /// </summary>
        public ApiResponseDTO ListaCategoriasAtivas(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var categorias = new CategoriaDeRacaoReader().ListaCategoriasAtivas();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(categorias) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region Grades de Sensibilidade

        /// <summary>
        /// Lists the sensitivity grids returned by GradesDeSensibilidadeReader.ListaGrades. This is
        /// a read only, with the session check inside the try.
        /// </summary>
        public ApiResponseDTO ListaGradesDeSensibilidade(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var listaGrades = new GradesDeSensibilidadeReader().ListaGrades();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(listaGrades) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one grid by its id. The id string is converted with ToInt before the reader's
        /// lookup, and the session check is outside the try.
        /// </summary>
        public ApiResponseDTO ConsultaGradeDeSensibilidade(string sessionId, string idGrade)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var gradeDTO = new GradeDeSensibilidadeReader().ConsultaGrade(idGrade.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(gradeDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the grid that GradeDeSensibilidadeReader reports as current. No id is needed,
        /// and nothing is written.
        /// </summary>
        public ApiResponseDTO ConsultaGradeDeSensibilidadeVigente(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var gradeDTO = new GradeDeSensibilidadeReader().ConsultaGradeVigente();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(gradeDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Assembles a proposed grid without saving it. A transaction is started, but nothing is
        /// saved, submitted or committed, so the database is unchanged. The assembled DTO is
        /// returned to the client.
        /// </summary>
        public ApiResponseDTO CriaGradeDeSensibilidade(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                // Only active categories take part in the grid. They are attached to this
                // repository before the assembler reads them.
                var categorias = repositorio.CategoriasDeRacoes.ListaCategoriasAtivas();
                repositorio.Associa(categorias);

                var ultimaGrade = repositorio.GradesDeSensibilidade.ConsultaUltimaGrade();
                // When no grid exists yet, ultimaGrade is null, and the assembler gets only the
                // categories and the user's name.
                if (ultimaGrade != null)
                    ultimaGrade.Repositorio = repositorio;

                var assembler = new GradeDeSensibilidadeAssembler();

                // The user's name comes from the session and is passed to both Assemble overloads.
                var nomeUsuario = SessionController.GetSession(sessionId).Usuario.Nome;

                // The grid is built from the active categories. When a previous grid exists, it
                // also serves as the starting point.
                var gradeDTO = ultimaGrade == null ? assembler.Assemble(categorias,nomeUsuario) : assembler.Assemble(categorias, ultimaGrade, nomeUsuario);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(gradeDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a grid from the posted DTO. Id 0 inserts a new grid and first marks the latest
        /// existing grid inactive. Any other Id updates that grid in place, and the other grids
        /// stay untouched. The new or updated grid's Identificador is returned.
        /// </summary>
        public ApiResponseDTO SalvaGradeDeSensibilidade(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var gradeDTO = JsonConvert.DeserializeObject<GradeDeSensibilidadeDTO>(json);

                // A new grid replaces the latest one, which is marked inactive in the same
                // transaction.
                if (gradeDTO.Id == 0)
                {
                    // The old grid's deactivation is only queued here. The same SubmitChanges that
                    // saves the new grid writes it, so both changes commit or roll back together.
                    var ultimaGrade = repositorio.GradesDeSensibilidade.ConsultaUltimaGrade();
                    if(ultimaGrade != null)
                    {
                        ultimaGrade.Repositorio = repositorio;
                        ultimaGrade.IsAtiva = false;
                        repositorio.GradesDeSensibilidade.SalvaGrade(ultimaGrade);
                    }
                }

                // Id 0 creates a new grid. Any other Id must already exist.
                var gradeDeSensibilidadeBO = gradeDTO.Id == 0 ?
                    new GradeDeSensibilidadeBO() :
                    repositorio.GradesDeSensibilidade.ConsultaGrade(gradeDTO.Id);

                if (gradeDeSensibilidadeBO == null)
                    throw new Exception("Grade não encontrada!");

                gradeDeSensibilidadeBO.Repositorio = repositorio;
                gradeDeSensibilidadeBO.Atualiza(gradeDTO);

                repositorio.GradesDeSensibilidade.SalvaGrade(gradeDeSensibilidadeBO);
                repositorio.SubmitChanges();

                // The action label is taken from the incoming DTO's Id, because after the save the
                // business object already has a non-zero Id.
                var acao = gradeDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "GRADES DE SENSIBILIDADE", acao, gradeDeSensibilidadeBO.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(gradeDeSensibilidadeBO.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
        #endregion

        #region FÓRMULAS DE RAÇÕES

        /// <summary>
        /// Lists formulas filtered by two flag strings, the first for active formulas and the
        /// second for inactive ones. Each is converted with ToBool and passed to the reader in that
        /// order.
        /// </summary>
        public ApiResponseDTO ListaFormulasDeRacoes(string sessionId, string isIncluirAtivas, string isIncluirInativas)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var formulas = new FormulasDeRacoesReader().ListaFormulas(isIncluirAtivas.ToBool(), isIncluirInativas.ToBool());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(formulas) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one formula by its id, converted with ToInt. FormulaDeRacaoReader builds the
        /// DTO, and nothing is written.
        /// </summary>
        public ApiResponseDTO ConsultaFormulaDeRacao(string sessionId, string idFormula)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var formulaDTO = new FormulaDeRacaoReader().ConsultaFormula(idFormula.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(formulaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the current formula of a product. The id given is the product's id, not a
        /// formula id, as the parameter name idProduto and the call show.
        /// </summary>
        public ApiResponseDTO ConsultaFormulaDeRacaoVigente(string sessionId, string idProduto)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var formulaDTO = new FormulaDeRacaoReader().ConsultaFormulaVigente(idProduto.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(formulaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a formula version. When the DTO's version is 0, the next version
        /// number of the product is assigned before Atualiza copies the DTO. After commit the saved
        /// version is returned inside the Identificador's Dados field.
        /// </summary>
        public ApiResponseDTO SalvaFormulaDeRacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var formulaDTO = JsonConvert.DeserializeObject<FormulaDeRacaoDTO>(json);

                var formulaDeRacaoBO = formulaDTO.Id == 0 ?
                    new FormulaDeRacaoBO() :
                    repositorio.FormulasDeRacoes.ConsultaFormula(formulaDTO.Id);

                if (formulaDeRacaoBO == null)
                    throw new Exception("Fórmula não encontrada!");

                formulaDeRacaoBO.Repositorio = repositorio;

                // Version 0 asks for the next version of the product. For example, existing
                // versions 1, 2 and 3 give 4. A product with no formulas starts at 1.
                if (formulaDTO.Versao == 0)
                {
                    var formulasDoProduto = repositorio.FormulasDeRacoes.ListaFormulasDoProduto(formulaDTO.IdProduto);
                    formulaDTO.Versao = formulasDoProduto.Any() ? formulasDoProduto.Max(v => v.Versao) + 1 : 1;
                }

                // Atualiza runs after the version is filled in, so the business object receives
                // the computed number rather than 0.
                formulaDeRacaoBO.Atualiza(formulaDTO);

                repositorio.FormulasDeRacoes.SalvaFormula(formulaDeRacaoBO);
                repositorio.SubmitChanges();

                // The action label is chosen from the DTO's Id as received, before the save
                // assigns one to a new formula.
                var acao = formulaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "FÓRMULAS DE RAÇÕES", acao, formulaDeRacaoBO.Id);

                WorkingUnit.CommitTransaction();

                // The Identificador is read after commit. Its Dados field is overwritten with the
                // version as text, for example "4" when versions 1 to 3 already existed.
                var identificadorDTO = formulaDeRacaoBO.Identificador;
                // The response carries the saved version, so the client learns the number that was
                // assigned.
                identificadorDTO.Dados = formulaDeRacaoBO.Versao.ToString();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(identificadorDTO)};
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a formula whose id is the whole request body as a bare JSON number, audits the
        /// deletion under that id, and returns no data on success.
        /// </summary>
        public ApiResponseDTO ExcluiFormulaDeRacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idFormula = JsonConvert.DeserializeObject<int>(json);

                // Only the id is handed to ExcluiFormula. No lookup in this method loads the
                // formula first.
                repositorio.FormulasDeRacoes.ExcluiFormula(idFormula);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "FÓRMULAS DE RAÇÕES", "EXCLUSÃO", idFormula);

                WorkingUnit.CommitTransaction();
                // The accounting account cache for this database is cleared only after commit. A
                // rollback therefore leaves the cache unchanged.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ContasContabeis = null;
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Activates one formula version. It rejects a version that is already active and sets the
        /// activation date to today. Every other active version of the same product is inactivated
        /// today, and the product's stock item is reactivated if it was inactive. Two audit records
        /// are written, for the activation and for the deactivated ids.
        /// </summary>
        public ApiResponseDTO AtivaFormulaDeRacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idFormula = JsonConvert.DeserializeObject<int>(json);

                // The formula is looked up by the id sent as a bare JSON number, and a missing one
                // aborts before any change.
                var formulaDeRacaoBO = repositorio.FormulasDeRacoes.ConsultaFormula(idFormula);

                if (formulaDeRacaoBO == null)
                    throw new Exception("Fórmula não encontrada!");

                formulaDeRacaoBO.Repositorio = repositorio;

                // A formula counts as active when it has an activation date and no inactivation
                // date.
                if (formulaDeRacaoBO.DataDaAtivacao != null && formulaDeRacaoBO.DataDaInativacao == null)
                    throw new Exception("A fórmula já está ativa!");

                // Reactivating clears any earlier inactivation and restarts the activation at
                // today.
                formulaDeRacaoBO.DataDaAtivacao = DateTime.Today;
                formulaDeRacaoBO.DataDaInativacao = null;

                repositorio.FormulasDeRacoes.SalvaFormula(formulaDeRacaoBO);
                // The activated formula is submitted first. The product's versions are listed
                // next, and the loop skips this one by its version number.
                repositorio.SubmitChanges();

                var formulasDoProduto = repositorio.FormulasDeRacoes.ListaFormulasDoProduto(formulaDeRacaoBO.IdProduto);
                // The listed versions are attached, so the inactivation dates set in the loop are
                // written by the SubmitChanges after it.
                repositorio.Associa(formulasDoProduto);

                var idsDesativados = new List<int>();
                // Any other active version of the same product is inactivated today. This leaves
                // at most one active version per product.
                foreach (var formula in formulasDoProduto)
                {
                    // The version number is compared, not the Id, to skip the formula being
                    // activated.
                    if (formula.Versao == formulaDeRacaoBO.Versao) continue;

                    // A version counts as active when it has an activation date and no
                    // inactivation date. This is the same test that rejects activating a formula
                    // that is already active.
                    if (formula.DataDaAtivacao != null && formula.DataDaInativacao == null)
                    {
                        formula.DataDaInativacao = DateTime.Today;
                        repositorio.FormulasDeRacoes.SalvaFormula(formula);
                        idsDesativados.Add(formula.Id);
                    }
                }
                // One submit covers every version inactivated in the loop. When none was changed,
                // the submit has nothing of theirs to write.
                repositorio.SubmitChanges();

                var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(formulaDeRacaoBO.IdProduto);
                // Activating a formula also reactivates its product as a stock item. The item
                // cache is then dropped so lists show it again.
                if(itemDeEstoque != null && !itemDeEstoque.Ativo)
                {
                    // The item keeps any repository it already carries. Only when it has none is
                    // this request's repository used.
                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    itemDeEstoque.Ativo = true;
                    repositorio.ItensDeEstoque.Salva(itemDeEstoque);
                    repositorio.SubmitChanges();

                    // The cache is found by the database name of the current connection, so only
                    // this database's cached stock items are dropped.
                    var cacheContext = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                    if (cacheContext.ItensDeEstoque != null) cacheContext.ItensDeEstoque = null;
                }

                // ATIVAÇÃO is logged under the single activated formula's id, while the
                // DESATIVAÇÃO record that follows takes the whole list of inactivated ids.
                new TransacaoRealizadaService().Salva(sessionId, "FÓRMULAS DE RAÇÕES", "ATIVAÇÃO", formulaDeRacaoBO.Id);
                // The deactivated ids are logged as one record, even when the list is empty.
                new TransacaoRealizadaService().Salva(sessionId, "FÓRMULAS DE RAÇÕES", "DESATIVAÇÃO", idsDesativados);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Inactivates a formula by setting today as its inactivation date. If the product is left
        /// with no current formula, its stock item is deactivated when active, and this database's
        /// stock item cache is dropped. One DESATIVAÇÃO audit record is written under the formula's
        /// id.
        /// </summary>
        public ApiResponseDTO InativaFormulaDeRacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idFormula = JsonConvert.DeserializeObject<int>(json);

                var formulaDeRacaoBO = repositorio.FormulasDeRacoes.ConsultaFormula(idFormula);

                if (formulaDeRacaoBO == null)
                    throw new Exception("Fórmula não encontrada!");

                formulaDeRacaoBO.Repositorio = repositorio;

                // A formula with no activation date is treated as already inactive.
                if (formulaDeRacaoBO.DataDaAtivacao == null)
                    throw new Exception("Fórmula já inativada anteriormente!");

                // Only the inactivation date changes. DateTime.Today gives today's date with no
                // time, and the activation date is kept.
                formulaDeRacaoBO.DataDaInativacao = DateTime.Today;

                repositorio.FormulasDeRacoes.SalvaFormula(formulaDeRacaoBO);
                // The inactivation is submitted before ConsultaFormulaVigente runs, so that query
                // runs against the saved change.
                repositorio.SubmitChanges();

                // The product's stock item is deactivated only when no formula of the product
                // remains current.
                var formula = repositorio.FormulasDeRacoes.ConsultaFormulaVigente(formulaDeRacaoBO.IdProduto);
                // A product that still has a current formula keeps its stock item as it is.
                if (formula == null)
                {
                    var itemDeEstoque = repositorio.ItensDeEstoque.Consulta(formulaDeRacaoBO.IdProduto);
                    if (itemDeEstoque != null && itemDeEstoque.Ativo)
                    {
                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                        itemDeEstoque.Ativo = false;
                        repositorio.ItensDeEstoque.Salva(itemDeEstoque);
                        repositorio.SubmitChanges();

                        var cacheContext = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);
                        // The cached stock items are dropped, so the change in the item's active
                        // flag is seen on the next read.
                        if (cacheContext.ItensDeEstoque != null) cacheContext.ItensDeEstoque = null;
                    }
                }

                new TransacaoRealizadaService().Salva(sessionId, "FÓRMULAS DE RAÇÕES", "DESATIVAÇÃO", formulaDeRacaoBO.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region PLANO DIÁRIO DE PRODUÇÃO

        /// <summary>
        /// Returns the tree of daily production plans built by
        /// PlanoDiarioDeProducaoDeRacoesReader.ListaArvore, serialized into Dados.
        /// </summary>
        public ApiResponseDTO ListaArvoreDePlanosDiariosDeProducao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var arvoreDTO = new PlanoDiarioDeProducaoDeRacoesReader().ListaArvore();

                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(arvoreDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists plan summaries for the posted period. The whole BasicPeriodoDTO goes to the
        /// reader, and the session check sits inside the try.
        /// </summary>
        public ApiResponseDTO ListaSumariosDePlanosDiariosDeProducao(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var periodoDTO = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);

                var sumarios = new PlanoDiarioDeProducaoDeRacoesReader().ListaSumarios(periodoDTO);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(sumarios) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the plan of one production date. It is looked up by date, not by id.
        /// </summary>
        public ApiResponseDTO ConsultaPlanoDiarioDeProducao(string sessionId, Stream inputStream)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                // The body is a JSON date string, which Json.NET converts to a DateTime before the
                // reader looks up the plan.
                var dataDeProducao = JsonConvert.DeserializeObject<DateTime>(json);

                var planoDTO = new PlanoDiarioDeProducaoDeRacoesReader().ConsultaPlano(dataDeProducao);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(planoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a daily plan and keeps its batches in step with it. Produced items may not be
        /// dropped. The plan is saved, and its workflow's planning step is stamped. Each item's
        /// batches are then topped up or trimmed to its planned quantity, and all batches are
        /// renumbered across the plan and saved. The response is the plan as reread inside the
        /// transaction.
        /// </summary>
        public ApiResponseDTO SalvaPlanoDiarioDeProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var planoDTO = JsonConvert.DeserializeObject<PlanoDiarioDeProducaoDeRacoesDTO>(json);

                var planoBO = planoDTO.Id == 0 ?
                    new PlanoDiarioDeProducaoDeRacoesBO() :
                    repositorio.PlanosDiariosDeProducaoDeRacoes.ConsultaPlano(planoDTO.Id);

                if (planoBO == null)
                    throw new Exception("Plano não encontrado!");

                planoBO.Repositorio = repositorio;

                // One line is collected per offending item, so the user sees every blocked item in
                // a single message.
                var sb = new StringBuilder();
                // Items already produced may not be dropped from the plan. Each produced item
                // missing from the incoming DTO is listed, and all of them are reported in one
                // error.
                foreach (var item in planoBO.Itens)
                {
                    // Items with nothing produced may be removed freely.
                    if (item.QuantidadeProduzida == 0) continue;

                    var itemDTO = planoDTO.Itens.FirstOrDefault(i => i.Id == item.Id);
                    // Items are matched by Id. The farm name uses null-conditional access, and
                    // concatenating null gives an empty string, so an item with no order or farm
                    // prints nothing after "da granja".
                    if (itemDTO == null) sb.AppendLine(item.ItemDeEstoque.Nome + " da granja " + item.Pedido?.Granja?.Nome);
                }
                if (sb.Length > 0)
                {
                    // The heading is inserted at the start only after the loop, so it appears only
                    // when at least one item was listed.
                    sb.Insert(0, "Os seguintes itens não podem ser excluídos porque já foram produzidos:\r\n");
                    throw new Exception(sb.ToString());
                }

                // Atualiza runs only after the check has passed, so the stored items are compared
                // with the DTO before they are replaced.
                planoBO.Atualiza(planoDTO);
                repositorio.PlanosDiariosDeProducaoDeRacoes.SalvaPlano(planoBO);
                repositorio.SubmitChanges();

                // Saving the plan marks the planning step of its workflow as done, by the current
                // user, at the current time.
                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(planoBO.IdWorkflow);
                // A plan with no workflow, or a workflow with no planning step, is still saved,
                // just without stamping.
                if(workflow != null)
                {
                    workflow.Repositorio = repositorio;
                    var etapa = workflow.EtapaDePlanejamentoDaProducao;
                    if(etapa != null)
                    {
                        etapa.DataEHoraRealizacao = DateTime.Now;
                        etapa.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                        repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                        repositorio.SubmitChanges();
                    }
                }

                var bateladas = repositorio.BateladasDeRacao.ListaBateladasDoPlano(planoBO.Id);
                repositorio.Associa(bateladas);
                // The lookup is built once from the batches the plan had before this save. Items
                // that add or remove batches below do not change it.
                var lookupBateladasPorItem = bateladas.ToLookup(b => b.IdItemDePlanoDeProducao);

                // Loads the current formulas once. This is needed before new batches are created
                // for the items.
                repositorio.FormulasDeRacoes.CriaPoolDeFormulasVigentes();

                var bateladasAInserirOuExcluir = new List<BateladaDeRacaoBO>();
                foreach (var item in planoBO.Itens)
                {
                    // Batches for this item are added or removed until their planned quantities
                    // match the item's quantity. An item with no batches yet gets an empty group.
                    var bateladasDoItem = lookupBateladasPorItem[item.Id].ToList();
                    // The sum uses the batches' planned quantities, QuantidadeAProduzir, not
                    // produced ones. For example, two batches of 2000 against an item of 5000 add
                    // up to 4000, which falls short, so AcrescentaBateladas runs.
                    var quantidadeProduzidaNoItem = bateladasDoItem.Sum(b => b.QuantidadeAProduzir);

                    // Equal totals leave the item's batches untouched. The list given to
                    // AcrescentaBateladas or RemoveBateladas is the same list gathered into
                    // bateladasAInserirOuExcluir just below.
                    if (quantidadeProduzidaNoItem < item.QuantidadeAProduzir)
                        item.AcrescentaBateladas(bateladasDoItem, planoBO.DataDeProducao);
                    else if(quantidadeProduzidaNoItem > item.QuantidadeAProduzir)
                        item.RemoveBateladas(bateladasDoItem);

                    // Kept batches and new batches are gathered across all items. This lets the
                    // whole plan be renumbered below.
                    bateladasAInserirOuExcluir.AddRange(bateladasDoItem);
                }

                // Batch numbers run 1..n across the whole plan in item order, not per item. For
                // example, items with 2 and 3 batches give the numbers 1–5.
                for (int i = 0; i < bateladasAInserirOuExcluir.Count; i++)
                {
                    // Numbering happens only after all items are processed. A batch's number can
                    // therefore change when an earlier item gains or loses batches.
                    bateladasAInserirOuExcluir[i].NumeroDaBatelada = i + 1;
                }

                // SalvaBateladasDoPlano receives the plan id and the full renumbered list built
                // above.
                repositorio.BateladasDeRacao.SalvaBateladasDoPlano(planoBO.Id, bateladasAInserirOuExcluir);
                repositorio.SubmitChanges();

                // The action label follows the incoming DTO's Id, because planoBO has an Id by now
                // even when it was new.
                var acao = planoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "PLANOS DIÁRIOS DE PRODUÇÃO DE RAÇÕES", acao, planoBO.Id);

                // The plan is reread inside the transaction, so the response reflects generated
                // ids and batch numbers.
                planoDTO = new PlanoDiarioDeProducaoDeRacoesReader().ConsultaPlano(planoBO.Id);

                // The commit comes after the reread, so the returned DTO shows the same state that
                // was just committed.
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(planoDTO) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a plan whose id is the whole body as a bare JSON number. A missing plan or one
        /// with any produced item is rejected. Its batches are deleted, then the plan, each
        /// followed by its own submit, and the deletion is audited under the plan's id.
        /// </summary>
        public ApiResponseDTO ExcluiPlanoDiarioDeProducao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idPlano = JsonConvert.DeserializeObject<int>(json);

                var plano = repositorio.PlanosDiariosDeProducaoDeRacoes.ConsultaPlano(idPlano);

                if (plano == null)
                    throw new Exception("Plano não encontrado!");

                plano.Repositorio = repositorio;

                // A plan with any produced item cannot be deleted, because its stock and
                // accounting effects would remain.
                if (plano.Itens.Any(i => i.QuantidadeProduzida > 0))
                    throw new Exception("Operação não permitida para planos que contém itens já produzidos!");

                // The batches of the plan are found by the plan's Id, the same key ExcluiWorkflow
                // uses for its plan.
                var bateladas = repositorio.BateladasDeRacao.ListaBateladasDoPlano(plano.Id);
                // This is a lazy projection, consumed by ExcluiBateladas.
                var idsDasBateladas = bateladas.Select(b => b.Id);

                // Batches are deleted before the plan that owns them.
                repositorio.BateladasDeRacao.ExcluiBateladas(idsDasBateladas);
                // Submitting between the two deletions sends the batch deletions to the database
                // before the plan's deletion.
                repositorio.SubmitChanges();

                repositorio.PlanosDiariosDeProducaoDeRacoes.ExcluiPlano(idPlano);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PLANOS DIÁRIOS DE PRODUÇÃO DE RAÇÕES", "EXCLUSÃO", plano.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region PRESCRIÇÕES

        /// <summary>
        /// Returns the prescription tree built by
        /// PrescricaoDeMedicamentosParaRacaoReader.ListaArvore. This is a read only, so no
        /// transaction is opened.
        /// </summary>
        public ApiResponseDTO ListaArvoreDePrescricoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var arvoreDTO = new PrescricaoDeMedicamentosParaRacaoReader().ListaArvore();

                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(arvoreDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Receives the month and year whose prescription summaries are listed.
        /// </summary>
        public ApiResponseDTO ListaSumariosDePrescricoes(string sessionId, Stream inputStream)
        {
            try
            {
                // Here the session check is inside the try, so an invalid session returns a failed
                // response and FinalizeWork still runs.
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var mesEAno = JsonConvert.DeserializeObject<MesEAnoDTO>(json);

                var sumarios = new PrescricaoDeMedicamentosParaRacaoReader().ListaSumarios(mesEAno);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(sumarios) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one prescription by its id, converted from the string argument with ToInt.
        /// PrescricaoDeMedicamentosParaRacaoReader builds the DTO.
        /// </summary>
        public ApiResponseDTO ConsultaPrescricao(string sessionId, string idPrescricao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var prescricaoDTO = new PrescricaoDeMedicamentosParaRacaoReader().ConsultaPrescricao(idPrescricao.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(prescricaoDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a medicine prescription for feed. Unlike most saves here, it returns
        /// the full prescription as reread by the reader, not just its Identificador.
        /// </summary>
        public ApiResponseDTO SalvaPrescricao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var prescricaoDTO = JsonConvert.DeserializeObject<PrescricaoDeMedicamentosParaRacaoDTO>(json);

                var prescricaoBO = prescricaoDTO.Id == 0 ?
                    new PrescricaoDeMedicamentosParaRacaoBO() :
                    repositorio.PrescricoesDeMedicamentosParaRacoes.ConsultaPrescricao(prescricaoDTO.Id);

                if (prescricaoBO == null)
                    throw new Exception("Prescrição não encontrada!");

                prescricaoBO.Repositorio = repositorio;
                prescricaoBO.Atualiza(prescricaoDTO);
                repositorio.PrescricoesDeMedicamentosParaRacoes.SalvaPrescricao(prescricaoBO);
                repositorio.SubmitChanges();

                var acao = prescricaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "PRESCRIÇÕES DE MEDICAMENTOS PARA RAÇÕES", acao, prescricaoBO.Id);

                // The reread happens before commit, inside the same transaction, so it already
                // sees the changes just submitted.
                prescricaoDTO = new PrescricaoDeMedicamentosParaRacaoReader().ConsultaPrescricao(prescricaoBO.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(prescricaoDTO) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a prescription whose id is the whole body as a bare JSON number, audits it under
        /// that id, and returns no data.
        /// </summary>
        public ApiResponseDTO ExcluiPrescricao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idPrescricao = JsonConvert.DeserializeObject<int>(json);

                repositorio.PrescricoesDeMedicamentosParaRacoes.ExcluiPrescricao(idPrescricao);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PRESCRIÇÕES DE MEDICAMENTOS PARA RAÇÕES", "EXCLUSÃO", idPrescricao);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        #region Pedidos x Medicamentos

        /// <summary>
        /// Lists the prescriptions available for one feed, farm and production date. The two ids
        /// are converted with ToInt and the date with ToDateTime, whose .Value throws if no date
        /// was parsed.
        /// </summary>
        public ApiResponseDTO ListaPrescricoesDisponiveis(string sessionId, string idRacao, string idGranja, string dataDeProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var listaDTO = new PrescricaoDeMedicamentosParaRacaoReader().ListaPrescricoesDisponiveis(idRacao.ToInt(), idGranja.ToInt(), dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(listaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the medicines that may be prescribed for one feed. Its id is converted with ToInt,
        /// and nothing is written.
        /// </summary>
        public ApiResponseDTO ListaMedicamentosAPrescrever(string sessionId, string idRacao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var listaDTO = new PrescricaoDeMedicamentosParaRacaoReader().ListaMedicamentosAPrescrever(idRacao.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(listaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
        #endregion

        #region ORDEM DE CARREGAMENTO

        /// <summary>
        /// Records the shipment of a loading order named by IdOrdem in the body. RegistraEmbarque
        /// applies the DTO, and the order is saved and audited. No stock movement or accounting
        /// entry is made here, unlike RegistraEntrega.
        /// </summary>
        public ApiResponseDTO RegistraEmbarque(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var embarqueDTO = JsonConvert.DeserializeObject<EmbarqueDeRacaoDTO>(json);

                var ordemBO = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(embarqueDTO.IdOrdem);
                if (ordemBO == null)
                    throw new Exception("Ordem de carregamento não encontrada!");
                ordemBO.Repositorio = repositorio;

                // The order must exist and have the repository attached before RegistraEmbarque
                // applies the shipment data.
                ordemBO.RegistraEmbarque(embarqueDTO);

                repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(ordemBO);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "EMBARQUE", embarqueDTO.IdOrdem);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Records the delivery of a loading order and moves its stock. The outgoing balances are
        /// checked, and transfer and revenue entries are posted. Three audit records are written:
        /// one for the delivery and one for each entry.
        /// </summary>
        public ApiResponseDTO RegistraEntrega(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var entregaDTO = JsonConvert.DeserializeObject<EntregaDeRacaoDTO>(json);

                var ordemBO = repositorio.OrdensDeCarregamentoDeRacoes.ConsultaOrdem(entregaDTO.IdOrdem);
                if (ordemBO == null)
                    throw new Exception("Ordem de carregamento não encontrada!");
                ordemBO.Repositorio = repositorio;

                // The delivery data is applied to the order loaded by the body's IdOrdem, and a
                // missing order aborts before any change.
                ordemBO.RegistraEntrega(entregaDTO);

                repositorio.OrdensDeCarregamentoDeRacoes.SalvaOrdem(ordemBO);
                // The order is submitted with its delivery before TransfereEstoque builds the
                // movements from it.
                repositorio.SubmitChanges();

                // The transfer movements are generated only after the delivery is saved.
                var movimentos = ordemBO.TransfereEstoque();

                repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentos);
                // The movements are submitted before the balance check, so the check sees them.
                repositorio.SubmitChanges();

                // Only outgoing movements are rechecked, because only they can drive a balance
                // below zero.
                var movimentosDeSaida = movimentos.Where(m => m.IsSaida).ToList();
                repositorio.SaldosDeEstoque.Valida(movimentosDeSaida);

                // Two entries are posted, one for the stock transfer and one for the revenue. Both
                // are built from the same movements.
                var lancamentoTransferencia = ordemBO.ContabilizaTransferenciaDeEstoque(movimentos);
                // Both entries are built from the full movement list, inflows and outflows alike,
                // not only from the outgoing movements that were checked.
                var lancamentoReceita = ordemBO.ContabilizaReceita(movimentos);

                repositorio.LancamentosContabeis.Salva(lancamentoTransferencia);
                repositorio.LancamentosContabeis.Salva(lancamentoReceita);
                // The entries are submitted before the audit records, because each audit record
                // logs its entry's Id.
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "ORDENS DE CARREGAMENTO DE RAÇÕES", "ENTREGA", entregaDTO.IdOrdem);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentoTransferencia.Id);
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", lancamentoReceita.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW DE PRODUÇÃO

        /// <summary>
        /// Returns the production workflow tree built by
        /// WorkflowDeProducaoDeRacoesReader.ListaArvore, serialized into Dados.
        /// </summary>
        public ApiResponseDTO ListaArvoreDeProducao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var arvoreDTO = new WorkflowDeProducaoDeRacoesReader().ListaArvore();

                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(arvoreDTO), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns one workflow by its id. WorkflowDeProducaoDeRacoesReader.ConsultaWorkflow
        /// receives the id converted with ToInt.
        /// </summary>
        public ApiResponseDTO ConsultaWorkflow(string sessionId, string idWorkflow)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var workflowDTO = new WorkflowDeProducaoDeRacoesReader().ConsultaWorkflow(idWorkflow.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(workflowDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the workflow of one production date. This overload of the reader's
        /// ConsultaWorkflow receives a DateTime rather than an id.
        /// </summary>
        public ApiResponseDTO ConsultaWorkflowPorDataDeProducao(string sessionId, string dataDeProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var workflowDTO = new WorkflowDeProducaoDeRacoesReader().ConsultaWorkflow(dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(workflowDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates a workflow from the posted DTO and an empty daily plan with the same production
        /// date, both in one transaction. Both are audited, and the workflow's Identificador is
        /// returned.
        /// </summary>
        public ApiResponseDTO SalvaNovoWorkflow(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var workflowDTO = JsonConvert.DeserializeObject<WorkflowDeProducaoDeRacoesDTO>(json);

                var workflowBO = new WorkflowDeProducaoDeRacoesBO();
                // The workflow is given its own repository instance. It is saved through the outer
                // repository.
                workflowBO.Repositorio = new Repositorio();

                // Atualiza copies the DTO into the new workflow, including the production date
                // that the plan below reuses.
                workflowBO.Atualiza(workflowDTO);

                // The workflow is submitted before the plan is built, because the plan needs the
                // workflow's generated Id.
                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflowBO);
                repositorio.SubmitChanges();

                // Each new workflow gets an empty daily plan with the same production date, linked
                // by the workflow's id.
                var planoBO = new PlanoDiarioDeProducaoDeRacoesBO()
                {
                    DataDeProducao = workflowBO.DataDeProducao,
                    IdWorkflow = workflowBO.Id
                };

                // The plan is attached to the outer repository, which also saves it.
                planoBO.Repositorio = repositorio;

                var plano = planoBO;
                repositorio.PlanosDiariosDeProducaoDeRacoes.SalvaPlano(plano);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "WORKFLOW DE PRODUÇÃO DE RAÇÕES", "INCLUSÃO", workflowBO.Id);
                // Two audit records are written, one for each object created.
                new TransacaoRealizadaService().Salva(sessionId, "PLANOS DIÁRIOS DE PRODUÇÃO DE RAÇÕES", "INCLUSÃO", plano.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO
                {
                    IsSucesso = true,
                    Dados = JsonConvert.SerializeObject(workflowBO.Identificador)
                };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a workflow together with its plan and the plan's batches, refusing if anything
        /// in the plan was produced. Both audit records carry the production date as extra text.
        /// </summary>
        public ApiResponseDTO ExcluiWorkflow(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idWorkflow = JsonConvert.DeserializeObject<int>(json);

                var workflowBO = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(idWorkflow);
                if (workflowBO == null)
                    throw new Exception("Workflow não encontrado!");
                workflowBO.Repositorio = repositorio;

                // The plan is found by the workflow's production date, not by an id.
                var planoBO = repositorio.PlanosDiariosDeProducaoDeRacoes.ConsultaPlano(workflowBO.DataDeProducao);
                // A workflow without a plan for its date cannot be deleted through this path, and
                // the whole request fails.
                if(planoBO == null)
                    throw new Exception("Plano não encontrado!");
                planoBO.Repositorio = repositorio;

                // The workflow cannot be deleted once anything in its plan has been produced.
                if (planoBO.Itens.Any(i => i.QuantidadeProduzida > 0))
                    throw new Exception("Operação não permitida para planos que contém itens já produzidos!");

                // The batches are found by the plan's Id. Their ids are projected lazily and
                // consumed by ExcluiBateladas.
                var bateladas = repositorio.BateladasDeRacao.ListaBateladasDoPlano(planoBO.Id);
                var idsDasBateladas = bateladas.Select(b => b.Id);

                // The deletion order is batches, then the plan, then the workflow, so that no
                // child is left pointing to a missing parent.
                repositorio.BateladasDeRacao.ExcluiBateladas(idsDasBateladas);
                repositorio.SubmitChanges();

                repositorio.PlanosDiariosDeProducaoDeRacoes.ExcluiPlano(planoBO.Id);
                repositorio.SubmitChanges();

                repositorio.WorkflowsDeProducaoDeRacoes.ExcluiWorkflow(idWorkflow);
                repositorio.SubmitChanges();

                // The detail text shows the production date in day/month/year form.
                new TransacaoRealizadaService().Salva(sessionId, "PLANOS DIÁRIOS DE PRODUÇÃO DE RAÇÕES", "EXCLUSÃO", planoBO.Id, string.Format("Data de produção: {0:dd/MM/yyyy}", planoBO.DataDeProducao));
                new TransacaoRealizadaService().Salva(sessionId, "WORKFLOW DE PRODUÇÃO DE RAÇÕES", "EXCLUSÃO", workflowBO.Id, string.Format("Data de produção: {0:dd/MM/yyyy}", workflowBO.DataDeProducao));

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Verificação de Ingredientes

        /// <summary>
        /// Lists the ingredient demand of one production date. Four flag strings, for macro, meso,
        /// micro and medicine ingredients, are each converted with ToBool and passed to the reader
        /// in that order.
        /// </summary>
        public ApiResponseDTO ListaDemandaDeIngredientes(string sessionId, string dataDaProducao, string isIncluirMacro, string isIncluirMeso, string isIncluirMicro, string isIncluirMedicamentos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var listaDTO = new DemandaDeIngredientesParaRacoesReader().ListaDemanda(
                    dataDaProducao.ToDateTime().Value,
                    isIncluirMacro.ToBool(),
                    isIncluirMeso.ToBool(),
                    isIncluirMicro.ToBool(),
                    isIncluirMedicamentos.ToBool());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(listaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks the workflow's ingredient verification step as done now, by the session's user.
        /// Unlike most writes, it writes no audit record.
        /// </summary>
        public ApiResponseDTO SalvaVerificacaoDeIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idWorkflow = JsonConvert.DeserializeObject<int>(json);

                var workflowBO = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(idWorkflow);
                if (workflowBO == null)
                    throw new Exception("Workflow não encontrado!");
                workflowBO.Repositorio = repositorio;

                // A workflow without this step cannot be marked, and the request fails before any
                // change.
                var etapa = workflowBO.EtapaDeVerificacaoDeIngredientes;
                if(etapa == null)
                    throw new Exception("Etapa de verificação de ingredientes não encontrada!");

                // DateTime.Now keeps the time of day, unlike the DateTime.Today used for order
                // cancellations and formula dates.
                etapa.DataEHoraRealizacao = DateTime.Now;
                etapa.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflowBO);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reopens the ingredient verification step. The workflow must exist and have that step. No
        /// audit record is written.
        /// </summary>
        public ApiResponseDTO CancelaVerificacaoDeIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idWorkflow = JsonConvert.DeserializeObject<int>(json);

                var workflowBO = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(idWorkflow);
                if (workflowBO == null)
                    throw new Exception("Workflow não encontrado!");
                workflowBO.Repositorio = repositorio;

                var etapa = workflowBO.EtapaDeVerificacaoDeIngredientes;
                if (etapa == null)
                    throw new Exception("Etapa de verificação de ingredientes não encontrada!");

                // Clearing the date and the user reopens the step.
                etapa.DataEHoraRealizacao = null;
                // Both fields are cleared together, so the step holds neither a time nor a user.
                etapa.IdUsuario = null;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflowBO);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Pesagem de Medicamentos

        /// <summary>
        /// Lists the medicine dosages of one production date. The date string is converted with
        /// ToDateTime and read with .Value.
        /// </summary>
        public ApiResponseDTO ListaDosagensDeMedicamentos(string sessionId, string dataDeProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var dosagensDTO = new DosagensDeMedicamentosParaRacoesReader().ListaDosagens(dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dosagensDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a medicine dosage. If a workflow exists for the batch's production
        /// date, the whole day is then rechecked, and the micro-ingredient weighing step is stamped
        /// once both the medicine dosages and the micro weighings are complete.
        /// </summary>
        public ApiResponseDTO SalvaDosagemDeMedicamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var dosagemDTO = JsonConvert.DeserializeObject<DosagemDeMedicamentosParaRacaoDTO>(json);

                var dosagemBO = dosagemDTO.Id == 0 ?
                    new DosagemDeMedicamentosParaRacaoBO() :
                    repositorio.DosagensDeMedicamentosParaRacoes.ConsultaDosagem(dosagemDTO.Id);

                if (dosagemBO == null)
                    throw new Exception("Dosagem não encontrada!");

                dosagemBO.Repositorio = repositorio;
                dosagemBO.Atualiza(dosagemDTO);
                repositorio.DosagensDeMedicamentosParaRacoes.SalvaDosagem(dosagemBO);
                repositorio.SubmitChanges();

                // The dosage's batch supplies the production date that finds the workflow and that
                // both readers below receive.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(dosagemBO.IdBatelada);

                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if(workflow != null)
                {
                    workflow.Repositorio = repositorio;

                    // Both readers run after SubmitChanges, so the dosage just saved is part of
                    // the check.
                    var dosagens = new DosagemDeMedicamentosParaRacaoReader().ListaDosagens(batelada.DataDeProducao.Value);
                    var pesagens = new PesagensDeMicroIngredientesParaRacoesReader().ListaPesagens(batelada.DataDeProducao.Value);

                    // Medicine weighing is complete when every dosed medicine has a positive total
                    // inclusion. Micro-ingredient weighing is complete when every batch that has
                    // ingredients to weigh has a saved weighing, with Id > 0. Batches with nothing
                    // to weigh are ignored.
                    var pesagemDeMedicamentosConcluida = dosagens.All(d => d.MedicamentosDosados.All(m => m.InclusaoEfetivaKgTotal > 0));
                    // All over an empty sequence returns true. For example, a day with no dosed
                    // medicines counts as complete for medicines, and a day with no batches left
                    // after the Where filter counts as complete for micro weighings.
                    var pesagemDeMicroIngredientesConcluida = pesagens.Bateladas.Where(b => b.Pesagem.Ingredientes.Any()).All(b => b.Pesagem.Id > 0);

                    // The micro-ingredient step is marked done only when both weighings are
                    // complete.
                    if (pesagemDeMedicamentosConcluida && pesagemDeMicroIngredientesConcluida)
                    {
                        // When either check fails, nothing is stamped, and the step keeps whatever
                        // state it had before.
                        workflow.EtapaDePesagemDeMicroIngredientes.DataEHoraRealizacao = DateTime.Now;
                        workflow.EtapaDePesagemDeMicroIngredientes.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                        repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                        repositorio.SubmitChanges();
                    }
                }

                // The action follows the incoming Id, which is 0 for a new dosage even though the
                // saved one now has an Id.
                var acao = dosagemDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TransacaoRealizadaService().Salva(sessionId, "DOSAGENS DE MEDICAMENTOS PARA RAÇÕES", acao, dosagemBO.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dosagemBO.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a dosage and reopens the medicine weighing step of its batch's production date.
        /// A missing batch, workflow or step throws, and the deletion is rolled back.
        /// </summary>
        public ApiResponseDTO ExcluiDosagemDeMedicamentos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idDosagem = JsonConvert.DeserializeObject<int>(json);

                var dosagem = repositorio.DosagensDeMedicamentosParaRacoes.ConsultaDosagem(idDosagem);

                if (dosagem == null)
                    throw new Exception("Dosagem não encontrada!");

                // Removing a dosage reopens the medicine weighing step of that production date's
                // workflow.
                repositorio.DosagensDeMedicamentosParaRacoes.ExcluiDosagem(idDosagem);

                // The dosage loaded before the deletion still holds IdBatelada in memory, so it
                // can still find the batch after the deletion call.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(dosagem.IdBatelada);
                if (batelada == null)
                    throw new Exception("Batelada não encontrada!");

                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if (workflow == null)
                    throw new Exception("Workflow não encontrado!");
                workflow.Repositorio = repositorio;

                var etapa = workflow.EtapaDePesagemDeMedicamentos;
                if (etapa == null)
                    throw new Exception("Etapa de pesagem de medicamentos não encontrada!");

                // The step is cleared whatever state the other dosages of the day are in. It is
                // not submitted until the SubmitChanges below, together with the deletion.
                etapa.DataEHoraRealizacao = null;
                etapa.IdUsuario = null;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Returns the modal dose of one medicine. The id string is converted with ToInt, and the
        /// prescription reader computes the value.
        /// </summary>
        public ApiResponseDTO ConsultaDoseModalDeMedicamento(string sessionId, string idMedicamento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var dose = new PrescricaoDeMedicamentosParaRacaoReader().ConsultaDoseModalDeMedicamento(idMedicamento.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dose) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Tolerâncias de Pesagem de Ingredientes

        /// <summary>
        /// Returns the weighing tolerances as a DTO. A Repositorio is used for the read, but no
        /// transaction is started, because nothing is written.
        /// </summary>
        public ApiResponseDTO ConsultaToleranciasPesagemIngredientes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                ToleranciasPesagemIngredientesParaRacoesDTO tolerancias;

                Repositorio repositorio = new Repositorio();
                // At most one tolerance record is expected. When none is stored, Consulta returns
                // null, and the defaults below are sent instead.
                var toleranciasBO = repositorio.ToleranciasPesagemIngredientesParaRacoes.Consulta();
                // With no saved tolerances, defaults are returned: the two classes "Medicamentos"
                // and "Micro Ingredientes", with no values set.
                if (toleranciasBO == null)
                {
                    tolerancias = new ToleranciasPesagemIngredientesParaRacoesDTO
                    {
                        Classes = new List<ToleranciasPesagemIngredientesParaRacoesDTO.ClasseDTO>()
                        {
                            new ToleranciasPesagemIngredientesParaRacoesDTO.ClasseDTO {Nome = "Medicamentos" },
                            new ToleranciasPesagemIngredientesParaRacoesDTO.ClasseDTO {Nome = "Micro Ingredientes" },
                        }
                    };
                }
                else
                {
                    toleranciasBO.Repositorio = repositorio;
                    // GeraDTO is called after the repository is attached, so it can use this
                    // request's repository.
                    tolerancias = toleranciasBO.GeraDTO();
                }

                return new ApiResponseDTO { Dados = JsonConvert.SerializeObject(tolerancias), IsSucesso = true };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Updates the single tolerance record, or creates it on the first save. The change is
        /// audited as a system parameter change, and this database's system parameter cache is
        /// cleared after commit.
        /// </summary>
        public ApiResponseDTO SalvaToleranciasPesagemIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var toleranciasDTO = JsonConvert.DeserializeObject<ToleranciasPesagemIngredientesParaRacoesDTO>(json);

                // A single tolerance record is kept. It is created on the first save.
                var toleranciasBO = repositorio.ToleranciasPesagemIngredientesParaRacoes.Consulta() ?? new ToleranciasPesagemIngredientesParaRacoesBO();

                // The same object is used whether it was loaded or just created. Atualiza then
                // copies the posted classes into it.
                toleranciasBO.Repositorio = repositorio;
                toleranciasBO.Atualiza(toleranciasDTO);

                repositorio.ToleranciasPesagemIngredientesParaRacoes.Salva(toleranciasBO);
                repositorio.SubmitChanges();

                // The parameter is looked up only to give the audit record an id. Its value is not
                // changed here.
                var parametro = repositorio.ParametrosDeSistema.ConsultaParametro("TOLERANCIAS_PESAGEM_INGREDIENTES_PARA_RACOES");

                // The audit record points to the system parameter's id, or to 0 when that
                // parameter does not exist.
                new TransacaoRealizadaService().Salva(sessionId, "PARÂMETROS DE SISTEMA", "ALTERAÇÃO", parametro?.Id ?? 0);

                WorkingUnit.CommitTransaction();
                // The parameter cache is cleared after commit, so later reads pick up the new
                // tolerances.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).ParametrosDeSistema = null;
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Pesagem de Micro Ingredientes

        /// <summary>
        /// Lists the micro-ingredient weighings of one production date through
        /// PesagensDeMicroIngredientesParaRacoesReader, the same reader the save methods use to
        /// decide completion.
        /// </summary>
        public ApiResponseDTO ListaPesagensDeMicroIngredientes(string sessionId, string dataDeProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var pesagensDTO = new PesagensDeMicroIngredientesParaRacoesReader().ListaPesagens(dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(pesagensDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an ingredient weighing. For micro weighings it stamps the workflow's
        /// micro-ingredient step once every batch of the day with ingredients has a saved weighing.
        /// No audit record is written.
        /// </summary>
        public ApiResponseDTO SalvaPesagemDeMicroIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var pesagemDTO = JsonConvert.DeserializeObject<PesagemDeIngredientesParaRacaoDTO>(json);

                // A weighing with Id 0 is created. Otherwise it is loaded by the DTO's Id before
                // Atualiza applies the posted values.
                var pesagemBO = pesagemDTO.Id == 0 ?
                    new PesagemDeIngredientesParaRacaoBO() :
                    repositorio.PesagensDeIngredientesParaRacoes.ConsultaPesagem(pesagemDTO.Id);

                pesagemBO.Repositorio = repositorio;
                pesagemBO.Atualiza(pesagemDTO);

                repositorio.PesagensDeIngredientesParaRacoes.SalvaPesagem(pesagemBO);
                repositorio.SubmitChanges();

                // The batch gives the production date that finds the workflow. With no workflow
                // for that date, the weighing is saved and nothing is stamped.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(pesagemBO.IdBatelada);
                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if (workflow != null)
                {
                    workflow.Repositorio = repositorio;

                    // Only micro weighings can complete the micro-ingredient step.
                    if (pesagemBO.IsMicroPesagem)
                    {
                        var pesagens = new PesagensDeMicroIngredientesParaRacoesReader().ListaPesagens(batelada.DataDeProducao.Value);
                        // The reader runs after SubmitChanges, so the weighing just saved has an
                        // Id above 0 and counts as done.
                        var pesagemDeMicroIngredientesConcluida = pesagens.Bateladas.Where(b => b.Pesagem.Ingredientes.Any()).All(b => b.Pesagem.Id > 0);

                        if (pesagemDeMicroIngredientesConcluida)
                        {
                            workflow.EtapaDePesagemDeMicroIngredientes.DataEHoraRealizacao = DateTime.Now;
                            workflow.EtapaDePesagemDeMicroIngredientes.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                            repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                            repositorio.SubmitChanges();
                        }
                    }
                }

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(pesagemBO.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes an ingredient weighing by the id in the body and reopens the micro-ingredient
        /// step for its batch's production date. A missing weighing, batch, workflow or step
        /// throws, and the change is rolled back.
        /// </summary>
        public ApiResponseDTO ExcluiPesagemDeMicroIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idDosagem = JsonConvert.DeserializeObject<int>(json);

                var pesagem = repositorio.PesagensDeIngredientesParaRacoes.ConsultaPesagem(idDosagem);

                if (pesagem == null)
                    throw new Exception("Pesagem não encontrada!");

                // Removing a weighing reopens the micro-ingredient step of that production date.
                repositorio.PesagensDeIngredientesParaRacoes.ExcluiPesagem(idDosagem);

                // The weighing loaded before deletion still holds IdBatelada in memory, and that
                // value finds the batch.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(pesagem.IdBatelada);
                if (batelada == null)
                    throw new Exception("Batelada não encontrada!");

                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if (workflow == null)
                    throw new Exception("Workflow não encontrado!");
                workflow.Repositorio = repositorio;

                var etapa = workflow.EtapaDePesagemDeMicroIngredientes;
                if (etapa == null)
                    throw new Exception("Etapa de pesagem de micro ingredientes não encontrada!");

                etapa.DataEHoraRealizacao = null;
                etapa.IdUsuario = null;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Conferência de Pesagens de Ingredientes

        /// <summary>
        /// Lists the weighing checks of one production date. The date string is converted with
        /// ToDateTime, and .Value throws if no date was parsed.
        /// </summary>
        public ApiResponseDTO ListaConferenciasDePesagensDeIngredientes(string sessionId, string dataDeProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var conferenciasDTO = new ConferenciasDePesagensDeIngredientesParaRacoesReader().ListaConferencias(dataDeProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(conferenciasDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates a weighing check. When every batch of the day has a logged check, it
        /// stamps the workflow's weighing-check step with this check's time and user. No audit
        /// record is written.
        /// </summary>
        public ApiResponseDTO SalvaConferenciaDePesagemDeIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var conferenciaDTO = JsonConvert.DeserializeObject<ConferenciaDePesagemDeIngredientesParaRacaoDTO>(json);

                var conferenciaBO = conferenciaDTO.Id == 0 ?
                    new ConferenciaDePesagemDeIngredientesParaRacaoBO() :
                    repositorio.ConferenciasDePesagensDeIngredientesParaRacoes.ConsultaConferencia(conferenciaDTO.Id);

                conferenciaBO.Repositorio = repositorio;
                conferenciaBO.Atualiza(conferenciaDTO);

                repositorio.ConferenciasDePesagensDeIngredientesParaRacoes.SalvaConferencia(conferenciaBO);
                repositorio.SubmitChanges();

                // The batch of the saved check supplies the production date used for the workflow
                // and for the day's list of checks.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(conferenciaBO.IdBatelada);
                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if (workflow != null)
                {
                    workflow.Repositorio = repositorio;

                    // The list is read after SubmitChanges, so the check just saved is included
                    // when deciding completion.
                    var conferencias = new ConferenciasDePesagensDeIngredientesParaRacoesReader().ListaConferencias(batelada.DataDeProducao.Value);
                    // The check step is done when every batch of the day has a logged check. It is
                    // stamped with the date and the user of the check just saved, not the current
                    // time.
                    var conferenciaDeIngredientesConcluida = conferencias.Bateladas.All(b => b.Conferencia.Log != null);

                    if (conferenciaDeIngredientesConcluida)
                    {
                        // The step takes the check's own DataEHora and IdUsuario, so the stamp
                        // matches the check that completed the day.
                        workflow.EtapaDeConferenciaDaPesagem.DataEHoraRealizacao = conferenciaBO.DataEHora;
                        workflow.EtapaDeConferenciaDaPesagem.IdUsuario = conferenciaBO.IdUsuario;

                        repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                        repositorio.SubmitChanges();
                    }
                }

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(conferenciaBO.Identificador) };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes a weighing check and reopens the workflow's weighing-check step for its batch's
        /// production date. Any missing object along the way throws, and the deletion is rolled
        /// back.
        /// </summary>
        public ApiResponseDTO ExcluiConferenciaDePesagemDeIngredientes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idConferencia = JsonConvert.DeserializeObject<int>(json);

                var conferencia = repositorio.ConferenciasDePesagensDeIngredientesParaRacoes.ConsultaConferencia(idConferencia);
                if (conferencia == null)
                    throw new Exception("Conferência não encontrada!");

                // Removing a check reopens the workflow's weighing-check step.
                repositorio.ConferenciasDePesagensDeIngredientesParaRacoes.ExcluiConferencia(idConferencia);

                // The check loaded before deletion still holds IdBatelada in memory, and that
                // value finds the batch.
                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(conferencia.IdBatelada);
                if (batelada == null)
                    throw new Exception("Batelada não encontrada!");

                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(batelada.DataDeProducao.Value);
                if (workflow == null)
                    throw new Exception("Workflow não encontrado!");
                workflow.Repositorio = repositorio;

                var etapa = workflow.EtapaDeConferenciaDaPesagem;
                if (etapa == null)
                    throw new Exception("Etapa de pesagem de conferência de pesagem não encontrada!");

                etapa.DataEHoraRealizacao = null;
                etapa.IdUsuario = null;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                repositorio.SubmitChanges();

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region WORKFLOW: Mistura e Armazenamento de Rações

        /// <summary>
        /// Lists the mixing and storage records of one production date through
        /// MisturasEArmazenagensDeRacoesReader. Nothing is written.
        /// </summary>
        public ApiResponseDTO ListaMisturasEArmazenagens(string sessionId, string dataDaProducao)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var misturasDTO = new MisturasEArmazenagensDeRacoesReader().ListaMisturas(dataDaProducao.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(misturasDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Registers one batch's production. The batch applies the DTO. Its ingredients are then
        /// deducted from the parameterized ingredient store against balances as of its production
        /// date, and the product enters the store named in the request. The deducted balances are
        /// checked, an accounting entry is posted, and the workflow's mixing step is stamped once
        /// every batch of the day's plan is produced.
        /// </summary>
        public ApiResponseDTO RegistraProducaoDeBatelada(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The user id is read once from the session and passed to both the deductions and
                // the product entry.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var registroDTO = JsonConvert.DeserializeObject<RegistroDeProducaoDeBateladaDeRacaoDTO>(json);

                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(registroDTO.IdBatelada);
                if (batelada == null)
                    throw new Exception("Batelada não encontrada!");
                batelada.Repositorio = repositorio;

                // The same system parameter that RegistraProducao uses names the ingredient store.
                // A value of 0 means it was never set.
                var idLocalDeOrigem = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("RACOES_ID_LOCAL_DE_ARMAZENAGEM");
                if (idLocalDeOrigem == 0)
                    throw new Exception("Local de armazenagem dos ingredientes não parametrizado!");

                var localDeArmazenagemDeOrigem = repositorio.LocaisDeArmazenagem.ConsultaLocal(idLocalDeOrigem);
                if (localDeArmazenagemDeOrigem == null)
                    throw new Exception("Local de armazenagem dos ingredientes não encontrado!");

                // The destination store comes from the request. Only the origin store is
                // parameterized.
                var localDeArmazenagemDeDestino = repositorio.LocaisDeArmazenagem.ConsultaLocal(registroDTO.IdLocalDeArmazenagem);
                if (localDeArmazenagemDeDestino == null)
                    throw new Exception("Local de armazenagem da batelada não encontrado!");

                // Product ids are not de-duplicated here. ListaSaldos receives them as they appear
                // among the batch's ingredients.
                var idsProdutos = batelada.Ingredientes.Select(i => i.IdProduto).ToList();
                // Ingredient balances are taken at the batch's production date in the ingredient
                // store.
                var saldos = repositorio.SaldosDeEstoque.ListaSaldos(idLocalDeOrigem, idsProdutos, batelada.DataDeProducao.Value);
                repositorio.Associa(saldos);

                batelada.Repositorio = repositorio;
                // RegistraProducao applies the posted registration. It is submitted before the
                // movements are generated from the batch.
                batelada.RegistraProducao(registroDTO);

                repositorio.BateladasDeRacao.SalvaBatelada(batelada);
                repositorio.SubmitChanges();

                // Ingredients leave the parameterized ingredient store. The product enters the
                // destination chosen in the request, at the summed cost of the ingredients.
                var movimentsDeSaida = batelada.GeraBaixasDeEstoqueDosIngredientes(idUsuario, localDeArmazenagemDeOrigem.Id, saldos);
                var valorTotalDasSaidas = movimentsDeSaida.Sum(b => b.Valor);
                
                // The product entry is valued at the summed value of the deductions. For example,
                // deductions of 80.00 and 20.00 give an entry of 100.00.
                var movimentoDeEntrada = batelada.GeraEntradaDeEstoqueDeProduto(idUsuario, localDeArmazenagemDeDestino.Id, valorTotalDasSaidas);

                repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentsDeSaida);
                repositorio.MovimentosDeEstoque.SalvaMovimento(movimentoDeEntrada);
                repositorio.SubmitChanges();

                // Runs after SubmitChanges, so the check includes these deductions.
                repositorio.SaldosDeEstoque.Valida(movimentsDeSaida);

                // The entry uses the company of the ingredient store, not of the destination
                // store.
                var lancamento = batelada.GeraLancamentoContabil(localDeArmazenagemDeOrigem.IdEmpresa, movimentsDeSaida, movimentoDeEntrada);

                repositorio.LancamentosContabeis.Salva(lancamento);
                repositorio.SubmitChanges();

                // The plan is found by the batch's production date. Its batches are listed after
                // this batch was submitted, so this batch's produced quantity is counted.
                var plano = repositorio.PlanosDiariosDeProducaoDeRacoes.ConsultaPlano(batelada.DataDeProducao.Value);
                var bateladasDoPlano = repositorio.BateladasDeRacao.ListaBateladasDoPlano(plano.Id);
                // The mixing and storage step is marked done only when every batch of the plan has
                // a produced quantity.
                if (bateladasDoPlano.All(b => b.QuantidadeProduzida > 0))
                {
                    var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(plano.IdWorkflow);
                    if (workflow == null)
                        throw new Exception("Workflow não encontrado!");
                    workflow.Repositorio = repositorio;

                    var etapa = workflow.EtapaDeMisturaEArmazenamento;
                    if (etapa == null)
                        throw new Exception("Etapa de verificação de ingredientes não encontrada!");

                    // The step is stamped with the current time and the session's user. If any
                    // batch of the plan still has a produced quantity of 0, this block is skipped.
                    etapa.DataEHoraRealizacao = DateTime.Now;
                    etapa.IdUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                    repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                    repositorio.SubmitChanges();
                }

                // One audit record is written under the batch's id.
                new TransacaoRealizadaService().Salva(sessionId, "PLANEJAMENTO E PRODUÇÃO DE RAÇÕES", "REGISTRO DE PRODUÇÃO", batelada.Id);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Undoes one batch's production. The batch's production date is validated first. The
        /// registration is then cleared, its ProducaoDeRacao movements are deleted and the product
        /// entry is rechecked, and its accounting entries are deleted. Finally the plan's mixing
        /// and storage step is reopened, and the undo is audited under the batch id.
        /// </summary>
        public ApiResponseDTO ExcluiRegistroDeProducaoDeBatelada(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var idBatelada = JsonConvert.DeserializeObject<int>(json);

                var batelada = repositorio.BateladasDeRacao.ConsultaBatelada(idBatelada);
                if (batelada == null)
                    throw new Exception("(Batelada não encontradas!");
                batelada.Repositorio = repositorio;

                // The accounting validator checks the batch's production date before anything is
                // undone.
                new LancamentoContabilValidator(repositorio).Valida(batelada.DataDeProducao.Value);

                // The cleared registration is submitted before the movements are read and deleted.
                batelada.LimpaRegistroDaProducao();
                repositorio.BateladasDeRacao.SalvaBatelada(batelada);
                repositorio.SubmitChanges();

                // The movements are read before they are deleted, so the entry among them can
                // still be rechecked.
                var movimentos = repositorio.MovimentosDeEstoque.ListaMovimentos("ProducaoDeRacao", idBatelada);
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("ProducaoDeRacao", idBatelada);
                repositorio.SubmitChanges();

                // Only the product entry is rechecked. Removing it lowers the product balance,
                // which may already have been consumed.
                var movimentoDeEntrada = movimentos.FirstOrDefault(m => m.Natureza == "ENTRADA");
                // FirstOrDefault takes the first movement whose Natureza equals "ENTRADA" exactly,
                // comparing case-sensitively, or null when there is none.
                repositorio.SaldosDeEstoque.Valida(movimentoDeEntrada);

                // The accounting entries are removed after the balance check. A failed check
                // therefore leaves them in place through the rollback.
                repositorio.LancamentosContabeis.Exclui("BateladaDeRacao", idBatelada);
                repositorio.SubmitChanges();

                // The plan is found by the batch's production date, and its IdWorkflow finds the
                // workflow whose step is reopened.
                var plano = repositorio.PlanosDiariosDeProducaoDeRacoes.ConsultaPlano(batelada.DataDeProducao.Value);
                var workflow = repositorio.WorkflowsDeProducaoDeRacoes.ConsultaWorkflow(plano.IdWorkflow);
                if (workflow == null)
                    throw new Exception("Workflow não encontrado!");
                workflow.Repositorio = repositorio;

                var etapa = workflow.EtapaDeMisturaEArmazenamento;
                if (etapa == null)
                    throw new Exception("Etapa de verificação de ingredientes não encontrada!");

                // Undoing any batch reopens the mixing and storage step of the whole plan.
                etapa.DataEHoraRealizacao = null;
                etapa.IdUsuario = null;

                repositorio.WorkflowsDeProducaoDeRacoes.SalvaWorkflow(workflow);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "PLANEJAMENTO E PRODUÇÃO DE RAÇÕES", "EXCLUSÃO", idBatelada);

                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion

        #region RELATÓRIO: CUSTOS ADMINISTRATIVOS RAÇÕES

        /// <summary>
        /// Lists the plant costs of one farm for one year. Both strings are converted with ToInt
        /// and passed to CustosFabrisReader.
        /// </summary>
        public ApiResponseDTO ListaCustosFabris(string sessionId, string idGranja, string ano)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var listaDTO = new CustosFabrisReader().ListaCustos(idGranja.ToInt(), ano.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(listaDTO) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves the monthly plant costs of one farm and year. The incoming months are merged into
        /// those already stored, keyed by Mes, and the merged set is passed to SalvaCustosFabris.
        /// The audit record uses id 0 with the year as its detail text.
        /// </summary>
        public ApiResponseDTO SalvaCustosFabris(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                StreamReader sr = new StreamReader(inputStream);
                var json = sr.ReadToEnd();
                var custosDaGranja = JsonConvert.DeserializeObject<CustosFabrisRacoesDTO>(json);

                // The farm and year are taken from the first cost line. All the lines are assumed
                // to share them. An empty list throws here.
                var idGranja = custosDaGranja.Custos.First().IdGranja;
                // The year comes from the same first cost line as the farm id.
                var ano = custosDaGranja.Custos.First().Ano;
                // The existing costs are indexed by month. A month already stored is updated in
                // place, and a new month is added once.
                var dicionarioDeCustos = repositorio.CustosFabrisRacoes.ListaCustosFabrisDaGranjaEAno(idGranja, ano).ToDictionary(c => c.Mes);

                // ToDictionary above throws if the stored rows repeat a month. For example, with
                // months 1 and 2 stored and months 2 and 3 sent, month 2 is updated, month 3 is
                // new, and month 1 stays unchanged, so all three reach the save.
                foreach (var custoFabril in custosDaGranja.Custos)
                {
                    var custoFabrilRacoesBO = dicionarioDeCustos.ContainsKey(custoFabril.Mes) ? 
                        dicionarioDeCustos[custoFabril.Mes] : new CustoFabrilRacoesBO();
                    custoFabrilRacoesBO.Repositorio = repositorio;
                    // The check that follows reads Mes from the business object after Atualiza, so
                    // the key is the month that Atualiza stored.
                    custoFabrilRacoesBO.Atualiza(custoFabril);

                    // Registers a new month, so a repeated month later in the same request updates
                    // that object rather than creating another.
                    if (!dicionarioDeCustos.ContainsKey(custoFabrilRacoesBO.Mes)) dicionarioDeCustos.Add(custoFabrilRacoesBO.Mes, custoFabrilRacoesBO);
                }

                // The whole month set of the farm and year is saved at once.
                repositorio.CustosFabrisRacoes.SalvaCustosFabris(idGranja, ano, dicionarioDeCustos.Values);

                repositorio.SubmitChanges();

                // No single record stands for the whole save, so the audit id is 0, and the detail
                // text names the year.
                new TransacaoRealizadaService().Salva(sessionId, "CUSTOS FABRIS RAÇÕES", "ATUALIZAÇÃO", 0, $"Ano {ano}");
                
                WorkingUnit.CommitTransaction();
                return new ApiResponseDTO { IsSucesso = true };
            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        #endregion
    }
}
