/*
 * Exposes agricultural-operation endpoints, and each one first validates the session through
 * SessionController and opens a WorkingUnit for it. Each endpoint returns an ApiResponseDTO whose
 * Dados holds its result as a JSON string. Query methods pass text arguments, or a JSON filter
 * read from the request body, to a reader class. Save, delete and close methods deserialize a DTO,
 * load or create a business object on one shared Repositorio, call SubmitChanges after each stage,
 * log the action through TransacaoRealizadaService and commit a single transaction. Stock-moving
 * saves lock stock cards through FichaDeEstoqueLockControl around the stock write, and every
 * method calls WorkingUnit.FinalizeWork in its finally block.
 */
using System;
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Infra.TypeExtension;
using Newtonsoft.Json;
using BusinessObjects.service;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Domain.Estoques;
using Domain.Evento;
using Domain.ControleAgricola;
using DataTransfer.Proxy;
using Domain.ContabilidadeGerencial;
using System.IO;

namespace VeldeVik.services
{
    /// <summary>
    /// Has no fields, so each call builds its own readers and Repositorio and keeps nothing between
    /// requests; per-session state is reached through SessionController and WorkingUnit, both
    /// called through the type.
    /// </summary>
    public class ControleAgricolaAPIService : IControleAgricolaAPIService
    {
        /// <summary>
        /// Returns the detailed operations report for a crop year and season; idAnoAgricola arrives
        /// as text and is converted with ToInt before it reaches the reader.
        /// </summary>
        public ApiResponseDTO GeraRelatorioDetalhadoDeOperacoesAgricolas(string sessionId, string idAnoAgricola, string safra)
        {
            try
            {
                // Validation sits inside the try here, so a rejected session comes back as a
                // failure response carrying its message.
                SessionController.ValidateSession(sessionId);
                // Init comes before any reader runs; the finally block's FinalizeWork closes the
                // unit on every path, success or failure.
                WorkingUnit.Init(sessionId);

                var lista = new RelatorioDetalhadoDeOperacoesAgricolasReader().Lista(idAnoAgricola.ToInt(), safra);

                // Dados carries a JSON string inside the response, so the client parses the
                // payload a second time.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e)
            {
                // The exception is reduced to its Message; nothing else about it reaches the
                // client.
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Follows the same flow as the report above, but lists insumo applications for the crop
        /// year and season.
        /// </summary>
        public ApiResponseDTO ListaAplicacoesDeInsumos(string sessionId, string idAnoAgricola, string safra)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var lista = new AplicacoesDeInsumosReader().ListaAplicacoes(idAnoAgricola.ToInt(), safra);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(lista) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Has no catch, so exceptions from validation or the reader propagate to the caller after
        /// FinalizeWork runs, instead of producing an IsSucesso false response.
        /// </summary>
        public ApiResponseDTO ConsultaOrdemDeServico(string sessionId, string idOrdem)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var os = new OrdemDeServicoReader().ConsultaOrdem(idOrdem.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(os) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Passes five filters to the reader, four of them converted from text with ToInt;
        /// exceptions propagate just as in ConsultaOrdemDeServico.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicos(string sessionId, string idAnoAgricola, string safra, string idFazenda, string idCultura, string idOperacao)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var ordens = new OrdemDeServicoProxyReader().ListaOrdens(idAnoAgricola.ToInt(), safra, idFazenda.ToInt(), idCultura.ToInt(), idOperacao.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ordens) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Takes only the session; which orders are selected is decided entirely inside
        /// ListaOrdensSemRequisicao.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicosSemRequisicao(string sessionId)
        {

            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var ordens = new OrdemDeServicoProxyReader().ListaOrdensSemRequisicao();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ordens) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Expects the request body to be a JSON array of integers, such as [3, 7], and hands it to
        /// the reader as the location ids.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicosDeDefensivos(string sessionId, Stream inputStream)
        {
            // Validated before the try, so a rejected session throws out of the method without a
            // failure response and without reaching FinalizeWork.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                // Reads the whole body into one string before deserializing it.
                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var idsDosLocais = JsonConvert.DeserializeObject<IEnumerable<int>>(jsonResponse);

                var ordens = new OrdensDeServicosDeDefensivosReader().ListaOrdens(idsDosLocais);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ordens) };

            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Same flow as the defensive-products list, except that the integer array is used as crop
        /// ids.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicosDeFertirrigacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var idsDasCulturas = JsonConvert.DeserializeObject<IEnumerable<int>>(jsonResponse);

                var ordens = new OrdensDeServicosDeFertirrigacaoReader().ListaOrdens(idsDasCulturas);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ordens) };

            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Creates or updates a service order from a JSON OrdemDeServicoDTO in one transaction. It
        /// rejects the removal of insumos that have already moved, applies the DTO, optionally
        /// checks stock, then saves, logs and commits. Any failure rolls back and returns the
        /// message.
        /// </summary>
        public ApiResponseDTO SalvaOrdemDeServico(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction opened here spans the SubmitChanges below, so the order and its
                // changes commit or roll back together.
                WorkingUnit.StartTransaction();

                // One Repositorio is shared by the order and by every query below.
                var repositorio = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var osDTO = JsonConvert.DeserializeObject<OrdemDeServicoDTO>(jsonResponse);

                // An Id of 0 means a new order; any other Id is loaded, and if the Id is not found
                // the result is null, which triggers the error below.
                var os = osDTO.Id == 0 ? new OrdemDeServicoBO() : repositorio.OrdensDeServicos.ConsultaOrdem(osDTO.Id);
                if (os == null) throw new Exception("Ordem de serviço não encontrada!");

                // Attached before the domain calls below, which run against this repository.
                os.Repositorio = repositorio;

                // Must run before Atualiza, while os still holds the stored insumos that are
                // compared with the DTO.
                var insumosRemovidos = os.IdentificaInsumosExcluidos(osDTO);
                // A removed insumo with any stock withdrawn or returned blocks the whole save; for
                // example, a line with QuantidadeRetirada 2 fails even when QuantidadeDevolvida is
                // 0.
                if (insumosRemovidos.Any(i => i.QuantidadeRetirada > 0 || i.QuantidadeDevolvida > 0))
                    throw new Exception("A exclusão de insumos já movimentados não é permitida!");

                // Passes the id of the session's user along with the DTO.
                os.Atualiza(osDTO, SessionController.GetSession(sessionId).Usuario.Id);

                // Stock availability is checked only when this system parameter is true; otherwise
                // the order is saved regardless of balances.
                var validarDisponibilidadeEstoque = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VALIDAR_DISPONIBILIDADE_INSUMOS_OS");

                if (validarDisponibilidadeEstoque)
                {
                    // Only balances held in the permitted storage locations count toward
                    // availability.
                    var idsDosLocais = repositorio.LocaisDeArmazenagem.ListaIdsDosLocaisPermitidos();
                    var idsDosItens = os.IdsItensDeEstoque;

                    // Only the values of the returned dictionary are used, giving one balance
                    // entry per record the query returns.
                    var saldosAtuais = repositorio.SaldosDeEstoque.ListaSaldosAtuais(idsDosLocais, idsDosItens).Values;

                    // Adds up the balances of the same item across locations; for example, 3 in
                    // one location and 1 in another give saldo 4.
                    var quantidadesPorItem =
                        saldosAtuais.GroupBy(s => s.IdItem)
                            .Select(grupo => new { IdItem = grupo.Key, saldo = grupo.Sum(s => s.Quantidade) });

                    // Keyed by item id; GroupBy yields one entry per item, so ToDictionary cannot
                    // meet a duplicate key.
                    var quantidadesPorId = quantidadesPorItem.ToDictionary(s => s.IdItem);

                    var mensagemDeErro = new StringBuilder();
                    // Collects every shortage before failing, so the message lists all the short
                    // items at once.
                    foreach (var insumo in os.Insumos)
                    {
                        // Quantity still to be withdrawn is total minus withdrawn plus returned;
                        // for example, 10 - 6 + 1 = 5 needed against the balance.
                        var quantidade = insumo.QuantidadeTotal - insumo.QuantidadeRetirada + insumo.QuantidadeDevolvida;

                        // Lines that need nothing more from stock are skipped.
                        if (quantidade <= 0) continue;

                        // The initial value only fixes the anonymous type for the out argument;
                        // TryGetValue overwrites it and leaves null when the item has no balance.
                        var registro = new { IdItem = insumo.IdItemDeEstoque, saldo = 0m };
                        quantidadesPorId.TryGetValue(insumo.IdItemDeEstoque, out registro);

                        // A missing balance record, or a balance below the need (for example, need
                        // 5 against saldo 4), adds a line naming the item.
                        if (registro == null || quantidade > registro.saldo)
                            mensagemDeErro.AppendLine(
                                "Estoque insuficiente de " + insumo.ItemDeEstoque.Nome);
                    }

                    // The throw lands in the catch, which rolls back; nothing has been submitted
                    // yet at this point in the method.
                    if (mensagemDeErro.Length > 0) throw new Exception(mensagemDeErro.ToString());
                }

                repositorio.OrdensDeServicos.SalvaOrdem(os);

                // os.Id is read for the log only after this submit.
                repositorio.SubmitChanges();

                // New orders are logged as INCLUSÃO and existing ones as ALTERAÇÃO, chosen by the
                // DTO Id.
                var acao = osDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                (new TransacaoRealizadaService()).Salva(sessionId, "ORDENS DE SERVIÇO", acao, os.Id);

                WorkingUnit.CommitTransaction();

                // Returns only the order's Identificador, serialized as JSON.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(os.Identificador) };

            }
            catch (Exception e)
            {
                // Undoes every submit made since StartTransaction.
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Has no catch, so errors propagate to the caller after FinalizeWork runs.
        /// </summary>
        public ApiResponseDTO ConsultaArvoreDeOrdensDeServicos(string sessionId)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var reader = new ArvoreDeOrdensDeServicosReader();

                var arvore = reader.ConsultaArvore();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(arvore) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads one labour record by id; it has no catch, so errors propagate after FinalizeWork
        /// runs.
        /// </summary>
        public ApiResponseDTO ConsultaApontamentoDeMaoDeObra(string sessionId, string idApontamento)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var reader = new ApontamentoDeMaoDeObraReader();

                var agrupamento = reader.ConsultaApontamento(idApontamento.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(agrupamento) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Creates or updates a labour record from a JSON DTO in one transaction; unlike the order
        /// save, there is no stock or balance check.
        /// </summary>
        public ApiResponseDTO SalvaApontamentoDeMaoDeObra(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var apontamentoDTO = JsonConvert.DeserializeObject<ApontamentoDeMaoDeObraDTO>(jsonResponse);

                // An Id of 0 creates a new record; otherwise the record is loaded, and if it is
                // not found the error below is raised.
                var apontamento = apontamentoDTO.Id == 0 ? new ApontamentoDeMaoDeObraBO() : repositorio.ApontamentosDeMaoDeObra.ConsultaApontamento(apontamentoDTO.Id);

                if (apontamento == null) throw new Exception("Apontamento não encontrado!");

                apontamento.Repositorio = repositorio;

                apontamento.Atualiza(apontamentoDTO);

                repositorio.ApontamentosDeMaoDeObra.SalvaApontamento(apontamento);

                // apontamento.Id is read for the log only after this submit.
                repositorio.SubmitChanges();

                (new TransacaoRealizadaService()).Salva(sessionId, "ORDENS DE SERVIÇO", "APONTAMENTO DE MÃO DE OBRA", apontamento.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(apontamento.Identificador) };

            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Deletes the labour records whose ids arrive as a JSON integer array, then logs those ids
        /// with the action Exclusão; a successful call returns no Dados.
        /// </summary>
        public ApiResponseDTO ExcluiApontamentosDeMaoDeObra(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                // The same id sequence is used both for the deletion and for the log entry.
                var idsDosApontamentos = JsonConvert.DeserializeObject<IEnumerable<Int32>>(jsonResponse);

                repositorio.ApontamentosDeMaoDeObra.ExcluiApontamentos(idsDosApontamentos);

                repositorio.SubmitChanges();

                (new TransacaoRealizadaService()).Salva(sessionId, "ORDENS DE SERVIÇO", "APONTAMENTO DE MÃO DE OBRA", idsDosApontamentos, "Exclusão");

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true};

            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads one operation record by id; it has no catch, so errors propagate after
        /// FinalizeWork runs.
        /// </summary>
        public ApiResponseDTO ConsultaApontamentoDeOperacao(string sessionId, string idApontamento)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var reader = new ApontamentoDeOrdemDeServicoReader();

                var apontamento = reader.Consulta(idApontamento.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(apontamento) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Saves an operation record and, when it carries fuel, withdraws that fuel from a stock
        /// card and books its cost, all inside one transaction that any failure rolls back.
        /// </summary>
        public ApiResponseDTO SalvaApontamentoDeOperacao(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            // Set right after the lock succeeds and cleared right after the explicit unlock, so
            // the catch releases the card only while this call still holds it.
            Action desbloqueiaFicha = null;
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // Used below to lock the fuel's stock card.
                var lockControl = new FichaDeEstoqueLockControl();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var apontamentoDTO = JsonConvert.DeserializeObject<ApontamentoDeOrdemDeServicoDTO>(jsonResponse);

                // Operation records are nested in OrdemDeServicoBO and are loaded through the
                // orders repository.
                var apontamento = apontamentoDTO.Id == 0 ? new OrdemDeServicoBO.ApontamentoBO() : repositorio.OrdensDeServicos.ConsultaApontamento(apontamentoDTO.Id);
                if (apontamento == null) throw new Exception("Apontamento não encontrado!");

                apontamento.Repositorio = repositorio;

                // True only for an existing record that already had a fuel or a refuelling
                // location and now receives a different one, such as fuel 4 changing to 9 or to
                // null; a record with neither set before never qualifies.
                var dadosDeEstoqueForamAlterados = apontamento.Id > 0 && (
                    (apontamento.IdCombustivel.HasValue && apontamento.IdCombustivel != apontamentoDTO.IdCombustivel) ||
                    (apontamento.IdLocalDeAbastecimento.HasValue && apontamento.IdLocalDeAbastecimento != apontamentoDTO.IdLocalDeAbastecimento)
                    );

                if(dadosDeEstoqueForamAlterados)
                {
                    // Removes the stock movements and accounting entries tied to this record
                    // before new ones are created below with the new fuel or location.
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Apontamento de OS", apontamento.Id);
                    repositorio.LancamentosContabeis.Exclui("Apontamento de OS", apontamento.Id);
                    // Submitted before Atualiza changes the record.
                    repositorio.SubmitChanges();
                }

                apontamento.Atualiza(apontamentoDTO);

                // Runs after the DTO is applied, so it checks the new values; a failure throws
                // into the catch, which also rolls back the deletions above.
                apontamento.Valida();

                repositorio.OrdensDeServicos.SalvaApontamento(apontamento);

                // apontamento.Id is used by the stock card and the accounting steps only after
                // this submit.
                repositorio.SubmitChanges();

                // Fuel handling runs only for a positive quantity; in that case the .Value calls
                // below need both a location and a fuel to be set.
                if (apontamento.QuantidadeDeCombustivel > 0)
                {
                    var idLocal = apontamento.IdLocalDeAbastecimento.Value;
                    var idCombustivel = apontamento.IdCombustivel.Value;

                    // Tries to lock the card for this location and fuel; if the lock is not
                    // obtained, the save fails with a retry message.
                    if (!lockControl.BloqueiaFicha(idLocal, idCombustivel, null))
                        throw new Exception("Ficha de estoque do combustível em uso. Aguarde alguns segundos e tente novamente!");
                    // Stored only after the lock succeeds, so the catch never releases a lock it
                    // did not take.
                    desbloqueiaFicha = () => lockControl.DesbloqueiaFicha(idLocal, idCombustivel, null);

                    // The card is read for the date part of the finish time, with the hour
                    // dropped.
                    var ficha = repositorio.FichasDeEstoque.ConsultaFicha(idLocal, idCombustivel, null, apontamento.DataEHoraTermino.Value.Date);
                    ficha.Repositorio = repositorio;

                    // Withdraws the fuel on the card and returns events, which are saved further
                    // down.
                    var eventos = apontamento.BaixaEstoqueDeCombustivel(ficha);

                    repositorio.FichasDeEstoque.SalvaFicha(ficha);

                    repositorio.SubmitChanges();

                    // Released once the card is submitted and before accounting; clearing the
                    // action keeps the catch from releasing it a second time.
                    lockControl.DesbloqueiaFicha(ficha.IdLocalDeArmazenagem, ficha.IdItemDeEstoque, null);
                    desbloqueiaFicha = null;

                    // Takes the cost of this record's movement on the card, or 0 when no item
                    // matches the key.
                    var valorMovimento = ficha.RecuperaItem("Apontamento de OS", apontamento.Id)?.ValorMovimento ?? 0;

                    // The accounting entry is built from that cost.
                    var lancamento = apontamento.ContabilizaConsumoDeCombustivel(valorMovimento);

                    repositorio.LancamentosContabeis.Salva(lancamento);

                    repositorio.SubmitChanges();

                    // Events are saved only when the withdrawal produced some.
                    if(eventos.Any())
                    {
                        repositorio.Eventos.SalvaEventos(eventos);
                        repositorio.SubmitChanges();
                    }
                }

                // Logs INCLUSÃO or ALTERAÇÃO according to the DTO Id, under the operation-records
                // module.
                new TransacaoRealizadaService().Salva(sessionId, "APONTAMENTOS EM ORDENS DE SERVIÇOS", apontamentoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", apontamento.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(apontamento.Identificador) };

            }
            catch (Exception e)
            {
                // Rollback happens before unlocking, so the card is released only after its
                // changes are undone.
                WorkingUnit.RollbackTransaction();

                // Non-null only while the card is still locked by this call.
                desbloqueiaFicha?.Invoke();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Closes an existing order from a JSON EncerramentoDTO; an order linked to a purchase
        /// order may also receive an internal service accounting entry.
        /// </summary>
        public ApiResponseDTO EncerraOrdemDeServico(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var encerramentoDTO = JsonConvert.DeserializeObject<EncerramentoDeOrdemDeServicoDTO>(jsonResponse);

                // Only existing orders can be closed; unlike the save, there is no path for Id 0.
                var os = repositorio.OrdensDeServicos.ConsultaOrdem(encerramentoDTO.IdOrdemDeServico);
                if (os == null) throw new Exception("Ordem de serviço não encontrada!");

                os.Repositorio = repositorio;

                os.Encerra(encerramentoDTO);

                // When a measurement is sent, its unit price replaces ValorPorHa after Encerra has
                // run.
                if (encerramentoDTO.Medicao != null) os.ValorPorHa = encerramentoDTO.Medicao.PrecoUnitario;

                repositorio.OrdensDeServicos.SalvaOrdem(os);

                // The closed order is submitted before its accounting entry is built.
                repositorio.SubmitChanges();

                // Accounting needs both a linked purchase order and the
                // HABILITAR_CONTRATOS_DE_SERVICOS_INTERNOS parameter set to true; otherwise only
                // the closure is saved.
                if (os.IdOrdemDeCompra.HasValue)
                {
                    var existemContratosInternos = repositorio.ParametrosDeSistema.ValorDeParametroAsBool("HABILITAR_CONTRATOS_DE_SERVICOS_INTERNOS");

                    if (existemContratosInternos)
                    {
                        var lancamento = os.ContabilizaPrestacaoDeServicosInterna();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                    }

                }

                (new TransacaoRealizadaService()).Salva(sessionId, "ORDENS DE SERVIÇO", "ENCERRAMENTO", encerramentoDTO.IdOrdemDeServico);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(os.Identificador) };

            }
            catch (Exception e)
            {
                WorkingUnit.RollbackTransaction();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Passes the payment status text straight to the reader; it has no catch, so errors
        /// propagate after FinalizeWork runs.
        /// </summary>
        public ApiResponseDTO ListaOrdensDeServicosTerceirizadas(string sessionId, string situacaoDePagamento)
        {
            try
            {
                SessionController.ValidateSession(sessionId);
                WorkingUnit.Init(sessionId);

                var ordens = new OrdensDeServicosTerceirizadasReader().Lista(situacaoDePagamento);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ordens) };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads a JSON filter DTO from the body and returns the reader's table of applied insumos.
        /// </summary>
        public ApiResponseDTO ConsultaQuadroDeInsumosAplicados(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDoQuadroDeInsumosAplicadosDTO>(jsonResponse);

                var consulta = new QuadroDeInsumosAplicadosReader().Consulta(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(consulta) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads a JSON filter DTO from the body and returns production grouped as the reader
        /// builds it.
        /// </summary>
        public ApiResponseDTO ListaProducaoPorColaborador(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDaProducaoPorColaboradorDTO>(jsonResponse);

                var producao = new ProducaoPorColaboradorReader().ListaProducao(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(producao) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Reads a JSON filter DTO from the body and returns the defensive-application report rows.
        /// </summary>
        public ApiResponseDTO ListaAplicacoesDeDefensivos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var filtro = JsonConvert.DeserializeObject<FiltroDoRelatorioDeAplicacoesDeDefensivosDTO>(jsonResponse);

                var consulta = new RelatorioDeAplicacoesDeDefensivosReader().ListaAplicacoes(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(consulta) };
            }
            catch (Exception e)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        /// <summary>
        /// Saves an insumo application sheet and rebuilds its stock withdrawals and accounting. Old
        /// movements and entries are deleted first, then the sheet is applied and saved. Next, the
        /// stock cards for all its items are locked and debited, entries and events are written,
        /// and events go to EventosService after commit.
        /// </summary>
        public ApiResponseDTO SalvaFichaDeAplicacaoDeInsumos(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);
            // Holds the unlock action only while this call holds the card locks, so the catch
            // releases exactly those cards.
            Action desbloqueiaFichas = null;
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var lockControl = new FichaDeEstoqueLockControl();

                StreamReader reader = new StreamReader(inputStream);
                string jsonResponse = reader.ReadToEnd();

                var fichaDTO = JsonConvert.DeserializeObject<FichaDeAplicacaoDeInsumosDTO>(jsonResponse);

                var ficha =
                    fichaDTO.Id == 0
                        ? new FichaDeAplicacaoDeInsumosBO()
                        : repositorio.FichasDeAplicacaoDeInsumos.ConsultaFicha(fichaDTO.Id);

                if (ficha == null) throw new Exception("Ficha não encontrada!");

                ficha.Repositorio = repositorio;

                // Old movements are keyed by the application ids held before Atualiza, and entries
                // by the sheet Id; both are cleared so the steps below rebuild them from the
                // updated sheet.
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("AplicacaoDeInsumos", ficha.Aplicacoes.Select(a => a.Id));
                repositorio.LancamentosContabeis.Exclui("FichaDeAplicacaoDeInsumos", ficha.Id);
                // This submit runs before Atualiza, so the deletion uses the stored applications
                // rather than the DTO's.
                repositorio.SubmitChanges();

                ficha.Atualiza(fichaDTO);

                repositorio.FichasDeAplicacaoDeInsumos.SalvaFicha(ficha);

                repositorio.SubmitChanges();

                // Distinct avoids locking or loading the same card twice when several applications
                // use one item; for example, items 5, 5, 8 give [5, 8].
                var idsDosItens = ficha.Aplicacoes.Select(a => a.IdItemDeEstoque).Distinct().ToList();

                // All cards for the sheet's location and items are locked together; if the lock
                // fails, the save stops with a retry message.
                if (!lockControl.BloqueiaFichas(ficha.IdLocalDeArmazenagem, idsDosItens))
                    throw new Exception("Ficha(s) de estoque em uso. Aguarde alguns segundos e tente novamente!");
                // Captures the same location and id list used for locking, so the catch releases
                // exactly those cards.
                desbloqueiaFichas = () => lockControl.DesbloqueiaFichas(ficha.IdLocalDeArmazenagem, idsDosItens);

                // Loads the cards for the sheet's location, items and application date.
                var fichas = repositorio.FichasDeEstoque.ListaFichas(ficha.IdLocalDeArmazenagem, idsDosItens, ficha.DataDaAplicacao);

                // Called with the loaded cards before they are debited and saved through this same
                // repository.
                repositorio.Associa(fichas);

                // Debits the cards and returns events, which are stored below and also passed to
                // EventosService after commit.
                var eventos = ficha.BaixaEstoques(fichas);

                repositorio.FichasDeEstoque.SalvaFichas(fichas);

                repositorio.SubmitChanges();

                // Unlocked right after the stock submit; clearing the action keeps the catch from
                // unlocking a second time.
                lockControl.DesbloqueiaFichas(ficha.IdLocalDeArmazenagem, idsDosItens);
                desbloqueiaFichas = null;

                // Entries are built only after the debited cards are submitted.
                var lancamentos = ficha.Contabiliza();

                repositorio.LancamentosContabeis.Salva(lancamentos);

                repositorio.SubmitChanges();

                if (eventos.Any())
                {
                    repositorio.Eventos.SalvaEventos(eventos);
                    repositorio.SubmitChanges();
                }

                (new TransacaoRealizadaService()).Salva(sessionId, "FICHAS DE APLICAÇÃO DE INSUMOS", fichaDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", ficha.Id);

                WorkingUnit.CommitTransaction();

                // Runs only after the commit succeeds and is called even when eventos is empty;
                // the database name comes from the current unit's connection.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(ficha.Identificador) };

            }
            catch (Exception e)
            {
                // Undoes all submits of this call, including the deletion of the old movements and
                // entries.
                WorkingUnit.RollbackTransaction();

                // Non-null only if the failure happened while the cards were locked.
                desbloqueiaFichas?.Invoke();

                return new ApiResponseDTO { IsSucesso = false, Mensagem = e.Message };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
