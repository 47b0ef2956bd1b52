/*
 * Exposes the livestock operations as service calls that wrap every outcome in an ApiResponseDTO:
 * IsSucesso with JSON in Dados on success, or IsSucesso false with the exception message on
 * failure. Each call validates the session and opens a WorkingUnit for it, and a finally block
 * calls FinalizeWork. Query calls read route parameters or a JSON filter and delegate to a Reader
 * class. Write calls read a JSON body from the request stream, load or create business objects
 * through a Repositorio, and call SubmitChanges in stages inside one transaction. They record an
 * audit entry through TransacaoRealizadaService, commit, and roll back on any exception.
 */
using DataAccess.Context;
using DataAccess.Reader;
using DataTransfer.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel.Web;
using System.Web;
using Domain.Pecuaria;
using Constants.VO;
using Domain;
using Infra.TypeExtension;
using System.Data.Linq;
using MobileDataTransfer;
using BusinessObjects.service;
using Infra;
using Domain.IRPF;
using Domain.Estoques;

namespace VeldeVik.services
{
    /// <summary>
    /// The class holds no fields, so every call builds its own Repositorio and readers and depends
    /// only on the per-session state that WorkingUnit.Init sets up.
    /// </summary>
    public class PecuariaAPIService : IPecuariaAPIService
    {
        /// <summary>
        /// Looks up one animal by its code through AnimalReader and returns it serialized.
        /// </summary>
        public ApiResponseDTO ConsultaAnimalPeloCodigo(string sessionId, string codigo)
        {
            try
            {
                // Validation sits inside the try here, so an invalid session becomes a failure
                // response instead of an exception thrown to the caller.
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var dto = new AnimalReader().Consulta(codigo);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
            }
            catch (Exception ex)
            {
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // The finally block runs on both paths, including when ValidateSession threw
                // before Init ran.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates a herd movement when the DTO Id is 0, otherwise updates it. New animals and
        /// changed existing animals are saved first, their Ids are copied back into the DTO, and
        /// then the movement itself is saved.
        /// </summary>
        public ApiResponseDTO SalvaMovimentoDeRebanho(string sessionId, Stream inputStream)
        {
            // This call is outside the try, so a session failure propagates to the caller without
            // a failure response, rollback or FinalizeWork.
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // All SubmitChanges calls below share this transaction, so saved animals and the
                // movement commit or roll back together.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var stream = new StreamReader(inputStream);

                var json = stream.ReadToEnd();

                var dto = JsonConvert.DeserializeObject<MovimentoDeRebanhoDTO>(json);

                // Id 0 builds a new movement; any other Id must exist, or the request fails with
                // "Movimento não encontrado!".
                var bo = dto.Id == 0 ? new MovimentoDeRebanhoBO() : repositorio.MovimentosDeRebanho.Consulta(dto.Id);
                if (bo == null)
                    throw new Exception("Movimento não encontrado!");
                bo.Repositorio = repositorio;

                // On a new entry movement every item must carry a new animal (Id 0). Items with a
                // positive Id abort the request, and the message lists their codes.
                if (dto.IsEntrada && dto.Id == 0)
                {
                    var codigosDosAnimaisModificados = dto.Itens.Where(i => i.Animal.Id > 0).Select(i => i.Animal.Codigo).ToList();
                    if (codigosDosAnimaisModificados.Any())
                        throw new Exception("Os seguintes códigos já constam no cadastro de animais: " + codigosDosAnimaisModificados.ToSeparatedString(","));
                }

                var idsDosAnimaisMovimentados = dto.IdsDosAnimaisMovimentados;
                // Existing animals referenced by the DTO are loaded in one query and keyed by Id.
                // The loop below uses this dictionary to reject unknown Ids.
                var animaisMovimentados = repositorio.Animais.ListaAnimais(idsDosAnimaisMovimentados).ToDictionary(a => a.Id);
                repositorio.Associa(animaisMovimentados.Values);

                // Holds the animals to save, keyed by Codigo: new animals plus existing ones whose
                // data differs. Dictionary.Add throws on a repeated code, so two items sharing a
                // code fail the whole request.
                var novosAnimais = new Dictionary<string, AnimalBO>();

                foreach (var item in dto.Itens)
                {
                    if (item.Animal.Id == 0)
                    {
                        var novo = new AnimalBO();
                        novo.Atualiza(item.Animal);
                        novosAnimais.Add(novo.Codigo, novo);
                    }
                    else
                    {
                        if (!animaisMovimentados.ContainsKey(item.Animal.Id))
                            throw new Exception("Animal " + item.Animal.Codigo + " não encontrado!");

                        var animal = animaisMovimentados[item.Animal.Id];
                        // Existing animals equal to their DTO are neither updated nor saved again.
                        if (!animal.Equals(item.Animal))
                        {
                            animal.Atualiza(item.Animal);
                            novosAnimais.Add(animal.Codigo, animal);
                        }
                    }
                }

                repositorio.Animais.SalvaAnimais(novosAnimais.Values);

                // This first submit persists the animals, so new ones have Ids before the movement
                // refers to them.
                repositorio.SubmitChanges();

                // Copies saved Ids back into the DTO items by code, so bo.Atualiza sees real Ids
                // instead of 0. For example, an item with code "X" and Id 0 whose animal was saved
                // with Id 42 ends up with item.Animal.Id 42.
                foreach (var item in dto.Itens)
                {
                    if (!novosAnimais.ContainsKey(item.Animal.Codigo))
                        continue;

                    var novo = novosAnimais[item.Animal.Codigo];

                    item.Animal.Id = novo.Id;
                }

                bo.Atualiza(dto);

                // Validation runs after the DTO data is applied; a failure here also rolls back
                // the animals submitted above.
                bo.Valida();

                repositorio.MovimentosDeRebanho.Salva(bo);

                repositorio.SubmitChanges();

                // Runs after the movement's own submit, inside the same transaction.
                repositorio.Animais.ExcluiAnimaisSemMovimentacao();

                // dto.Id still holds the client's value here, so 0 is logged as INCLUSÃO and any
                // other value as ALTERAÇÃO.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);

                WorkingUnit.CommitTransaction();

                // Only the movement's Identificador is returned, not the full movement.
                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bo.Identificador) };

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
        /// Deletes the herd movements whose Ids arrive as a JSON array of ints. Any transfer tied
        /// to them is deleted too, along with both of its movements.
        /// </summary>
        public ApiResponseDTO ExcluiMovimentosDeRebanho(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var stream = new StreamReader(inputStream);

                var json = stream.ReadToEnd();

                var idsDosMovimentos = JsonConvert.DeserializeObject<IEnumerable<int>>(json);

                // The set of Ids grows to include both sides of every related transfer. For
                // example, a request for [10], where transfer 3 links origin 10 to destination 11,
                // deletes movements 10 and 11 and transfer 3.
                var movimentosDeTransferencia = new TransferenciaDeAnimaisReader().ListaTransferenciasRelacionadasAosMovimentos(idsDosMovimentos);

                var idsDosMovimentoRelacionados = movimentosDeTransferencia.Select(t => t.IdMovimentoDeOrigem);
                var idsDosMovimentoDestino = movimentosDeTransferencia.Select(t => t.IdMovimentoDeDestino);
                idsDosMovimentos = idsDosMovimentos.Union(idsDosMovimentoRelacionados).Union(idsDosMovimentoDestino).Distinct().ToList();

                var idsDasTransferencias = movimentosDeTransferencia.Select(t => t.Id).ToList();
                // Transfers are marked for deletion before the movements they reference, and both
                // go out in the same submit.
                repositorio.TransferenciasDeAnimais.ExcluiTransferencias(idsDasTransferencias);

                repositorio.MovimentosDeRebanho.ExcluiMovimentos(idsDosMovimentos);

                repositorio.SubmitChanges();

                repositorio.Animais.ExcluiAnimaisSemMovimentacao();

                // The audit entry receives the expanded list, so movements removed indirectly are
                // logged as well.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "EXCLUSÃO", idsDosMovimentos);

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
        /// A transfer pairs an outgoing movement (SaidaPorTransferencia) with an incoming one
        /// (EntradaPorTransferencia). Both are filled from the same DTO, saved, and then linked by
        /// the transfer record.
        /// </summary>
        public ApiResponseDTO SalvaTransferenciaDeAnimais(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var stream = new StreamReader(inputStream);

                var json = stream.ReadToEnd();

                var dto = JsonConvert.DeserializeObject<TransferenciaDeAnimaisDTO>(json);

                var isNovo = dto.Id == 0;

                TransferenciaDeAnimaisBO bo = null;

                // A new transfer starts with two new movements whose only preset field is the
                // movement type; Atualiza fills in the rest.
                if (isNovo)
                {
                    bo = new TransferenciaDeAnimaisBO
                    {
                        MovimentoDeOrigem = new MovimentoDeRebanhoBO { IdTipoDeMovimento = TipoDeMovimentoDeRebanhoVO.SaidaPorTransferencia.Id },
                        MovimentoDeDestino = new MovimentoDeRebanhoBO { IdTipoDeMovimento = TipoDeMovimentoDeRebanhoVO.EntradaPorTransferencia.Id }
                    };
                }
                else
                {
                    // For an existing transfer the record and both of its movements must be found;
                    // each missing piece aborts the request with its own message.
                    bo = repositorio.TransferenciasDeAnimais.ConsultaTransferencia(dto.Id);
                    if (bo == null)
                        throw new Exception("Transferência não encontrada!");

                    bo.MovimentoDeOrigem = repositorio.MovimentosDeRebanho.Consulta(bo.IdMovimentoDeOrigem);
                    if (bo.MovimentoDeOrigem == null)
                        throw new Exception("Movimento de origem não encontrado!");

                    bo.MovimentoDeDestino = repositorio.MovimentosDeRebanho.Consulta(bo.IdMovimentoDeDestino);
                    if (bo.MovimentoDeDestino == null)
                        throw new Exception("Movimento de destino não encontrado!");
                }

                bo.Repositorio = repositorio;

                bo.MovimentoDeOrigem.Atualiza(dto);

                bo.MovimentoDeDestino.Atualiza(dto);

                repositorio.MovimentosDeRebanho.Salva(bo.MovimentoDeOrigem);

                repositorio.MovimentosDeRebanho.Salva(bo.MovimentoDeDestino);

                // The movements are submitted before the transfer is saved, so their generated Ids
                // exist when the transfer is stored.
                repositorio.SubmitChanges();

                repositorio.TransferenciasDeAnimais.SalvaTransferencia(bo);

                repositorio.SubmitChanges();

                // The response is re-read through the reader after saving, so the client gets the
                // stored state rather than its own input.
                dto = new TransferenciaDeAnimaisReader().ConsultaTransferencia(bo.Id);

                // One audit entry is written per movement, the origin first and then the
                // destination.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", isNovo ? "INCLUSÃO" : "ALTERAÇÃO", bo.MovimentoDeOrigem.Id);
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", isNovo ? "INCLUSÃO" : "ALTERAÇÃO", bo.MovimentoDeDestino.Id);

                WorkingUnit.CommitTransaction();

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };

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
        /// Lists the animals in stock at a location on a given date. If data does not convert,
        /// .Value throws, and the catch returns that message.
        /// </summary>
        public ApiResponseDTO ListaAnimaisEmEstoque(string sessionId, string idLocal, string data)
        {
            try
            {
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var dto = new MovimentoDeRebanhoReader().ListaAnimaisEmEstoque(idLocal.ToInt(), data.ToDateTime().Value);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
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
        /// Lists ration-consumption records matching a filter read from the JSON body.
        /// </summary>
        public ApiResponseDTO ListaConsumosDeRacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var stream = new StreamReader(inputStream);
                var json = stream.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<FiltroDeConsumosDeRacoesDaPecuariaDTO>(json);

                var dto = new ConsumosDeRacoesDaPecuariaReader().ListaConsumos(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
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
        /// Returns one ration-consumption record by its Id.
        /// </summary>
        public ApiResponseDTO ConsultaConsumoDeRacoes(string sessionId, string idConsumo)
        {
            try
            {
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var dto = new ConsumoDeRacoesDaPecuariaReader().Consulta(idConsumo.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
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
        /// Saves a ration-consumption record. Steps run in order: reverse any earlier stock and
        /// accounting entries, save the record, lock the stock cards, deduct stock, unlock, post
        /// the accounting entry, post IRPF, audit, commit, then publish the stock events.
        /// </summary>
        public ApiResponseDTO SalvaConsumoDeRacoes(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            // Declared outside the try so the finally block can release locks if an exception
            // occurs between locking and the normal unlock.
            FichaDeEstoqueLockControl lockControl = null;
            List<FichaDeEstoqueBO.Chave> chavesBloqueadas = null;

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                lockControl = new FichaDeEstoqueLockControl();

                var stream = new StreamReader(inputStream);

                var json = stream.ReadToEnd();

                var dto = JsonConvert.DeserializeObject<ConsumoDeRacoesDaPecuariaDTO>(json);

                // A new record takes its DataDeReferencia from the DTO at construction, before
                // Atualiza runs; an Id that does not exist aborts the request.
                var bo = dto.Id != 0 ? repositorio.ConsumosDeRacoesDaPecuaria.ConsultaConsumo(dto.Id) : new ConsumoDeRacoesDaPecuariaBO { DataDeReferencia = dto.DataDeReferencia };
                if (bo == null)
                    throw new Exception("Lançamento não encontrado!");

                bo.Repositorio = repositorio;

                // When editing, earlier stock movements and the accounting entry for this origin
                // are removed first, so saving again replaces them instead of adding duplicates.
                // The origin text must match the text used when they were created.
                if (bo.Id > 0)
                {
                    //estorna movimentos de estoque e contábil
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Consumo de rações da pecuária", bo.Id);

                    var lancamento = repositorio.LancamentosContabeis.Consulta("Consumo de rações da pecuária", bo.Id);
                    if (lancamento != null)
                    {
                        lancamento.Repositorio = repositorio;

                        // The agricultural-year check runs before anything is deleted; if it
                        // fails, the whole save is rolled back.
                        lancamento.ValidaAnoAgricola();

                        // IRPF entries are removed only when IRPF is enabled and the entry's date
                        // falls after the IRPF closing date.
                        if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                            repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);

                        repositorio.LancamentosContabeis.Exclui("Consumo de rações da pecuária", bo.Id);
                    }

                    repositorio.SubmitChanges();
                }

                bo.Atualiza(dto);

                repositorio.ConsumosDeRacoesDaPecuaria.SalvaConsumo(bo);

                repositorio.SubmitChanges();

                //Baixa estoque
                var chavesDasFichasOrigensUtilizadas = bo.Itens.GroupBy(item => new { IdItemDeEstoque = item.IdItemDeEstoque, IdLocalDeArmazenagem = item.IdLocalDeArmazenagem })
                                                           .Select(grupo => new FichaDeEstoqueBO.Chave { IdItemDeEstoque = grupo.Key.IdItemDeEstoque, IdLocalDeArmazenagem = grupo.Key.IdLocalDeArmazenagem });
                var chavesTransacao = chavesDasFichasOrigensUtilizadas.ToList();
                // If the cards are already locked, the request fails and asks the user to retry.
                // chavesBloqueadas is set only after a successful lock, so the finally block never
                // releases locks this call did not take.
                var bloqueioRealizado = lockControl.BloqueiaFichas(chavesTransacao);

                if (!bloqueioRealizado)
                    throw new Exception("Ficha(s) de estoque em uso. Aguarde alguns segundos e tente novamente!");
                chavesBloqueadas = chavesTransacao;

                // Cards are loaded for the keys and the reference date. BaixaEstoques changes them
                // and returns the events published after commit.
                var fichas = repositorio.FichasDeEstoque.ListaFichas(chavesTransacao, bo.DataDeReferencia);
                repositorio.Associa(fichas);
                var eventos = bo.BaixaEstoques(fichas);
                repositorio.FichasDeEstoque.SalvaFichas(fichas);
                repositorio.SubmitChanges();

                // Clearing chavesBloqueadas after the normal unlock keeps the finally block from
                // unlocking a second time.
                lockControl.DesbloqueiaFichas(chavesTransacao);
                chavesBloqueadas = null;

                //Contabiliza
                var bolancamentoContabil = bo.Contabiliza();
                bolancamentoContabil.Repositorio = repositorio;
                repositorio.LancamentosContabeis.Salva(bolancamentoContabil);
                repositorio.SubmitChanges();

                //IRPF
                new LancamentoIRPFService(repositorio).Contabiliza(bolancamentoContabil);

                new TransacaoRealizadaService().Salva(sessionId, "CONSUMOS DE RAÇÕES DA PECUÁRIA", dto.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", bo.Id);

                WorkingUnit.CommitTransaction();

                // Events are published only after commit, using the database name of the
                // WorkingUnit connection, so a rolled-back save emits none.
                EventosService.IncluiEventos(WorkingUnit.GetDb().Connection.Database, eventos);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(bo.Identificador) };

            }
            catch (Exception ex)
            {
                WorkingUnit.RollbackTransaction();
                return new ApiResponseDTO { IsSucesso = false, Mensagem = ex.Message };
            }
            finally
            {
                // Releases the card locks only if an exception left them held.
                if (chavesBloqueadas != null)
                    lockControl.DesbloqueiaFichas(chavesBloqueadas);
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists performance per animal for a period read from the JSON body as a BasicPeriodoDTO.
        /// </summary>
        public ApiResponseDTO ListaDesempenhoPorAnimal(string sessionId, Stream inputStream)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var stream = new StreamReader(inputStream);
                var json = stream.ReadToEnd();
                var filtro = JsonConvert.DeserializeObject<BasicPeriodoDTO>(json);

                var dto = new DesempenhoPorAnimalReader().ListaDesempenhoPorAnimal(filtro);

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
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
        /// Returns the costs of one animal; idAnimal is converted with ToInt before the lookup.
        /// </summary>
        public ApiResponseDTO ConsultaCustosDeAnimal(string sessionId, string idAnimal)
        {
            try
            {
                SessionController.ValidateSession(sessionId);

                WorkingUnit.Init(sessionId);

                var dto = new CustosDeAnimalReader().Consulta(idAnimal.ToInt());

                return new ApiResponseDTO { IsSucesso = true, Dados = JsonConvert.SerializeObject(dto) };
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

    }
}
