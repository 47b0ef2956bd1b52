/*
 * Runs the livestock operations of a session-based service: herd and animal movements, transfers,
 * livestock locations and their cost centres, breeds, animals, weighings/vaccinations, feed
 * consumption and related reports. Each public method validates the session id, then opens a
 * WorkingUnit for it inside a try block and closes it in finally, so the unit ends on success and
 * on error alike. Methods that change data also start a transaction, apply changes through a new
 * Repositorio or a specialised repository, write an audit entry with TransacaoRealizadaService,
 * and commit. In most of them an exception rolls the transaction back and is rethrown. Read
 * methods call reader or repository classes and return their results.
 */
using BusinessObjects.service;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.normalizer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace VeldeVik.services
{
    /// <summary>
    /// Implements IPecuariaService and holds no fields. Every call creates its own readers,
    /// repositories and TransacaoRealizadaService instances, so nothing is kept between calls
    /// inside this class.
    /// </summary>
    public class PecuariaService : IPecuariaService
    {
        //MovimentosDeRebanho
        public MovimentosDeRebanhoDTO ListaMovimentacaoDeRebanho(string sessionId, int idLocal, int? idEmpresaGTA, DateTime dataInicial, DateTime dataFinal)
        {
            // Session validation runs before the try, so a rejected session id throws before
            // WorkingUnit.Init and never reaches the finally that calls FinalizeWork. Every method
            // below follows this same shape.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var movimentosDTO = new MovimentosDeRebanhoReader().ListaMovimentos(idLocal, idEmpresaGTA, dataInicial, dataFinal);
                // Normalize is called as a statement and its return value is not used, so it acts
                // on the DTO object itself, and that same object is returned to the caller.
                MovimentosDeRebanhoNormalizer.Normalize(movimentosDTO);
                return movimentosDTO;
            }
            finally
            {
                // FinalizeWork sits in finally so the working unit ends even when the reader or
                // the normalizer throws.
                WorkingUnit.FinalizeWork();
            }
        }

        public MovimentoDeRebanhoDTO ConsultaMovimentoDeRebanho(string sessionId, int idMovimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Reads a single herd movement by id with no transaction, since nothing is
                // written, and returns the reader's result as it is.
                return new MovimentoDeRebanhoReader().ConsultaMovimento(idMovimento);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //TransferenciasDeAnimais
        public TransferenciaDeAnimaisDTO ConsultaTransferenciaDeAnimais(string sessionId, int idTransferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Reads one animal transfer by id and returns it without further processing.
                return new TransferenciaDeAnimaisReader().ConsultaTransferencia(idTransferencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //Relatório
        public int ConsultaNumeroDeAnimaisNoLocal(string sessionId, int idLocal, DateTime data)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Returns the number of animals the reader computes for idLocal on the given date,
                // for reports.
                return new MovimentoDeRebanhoReader().ConsultaNumeroDeAnimais(idLocal, data);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //Vinculação a notas fiscais
        public List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoVinculadosANotaDeFornecedor(string sessionId, int idNotaDeFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Lists the herd movements linked to the given supplier invoice id.
                return new MovimentoDeRebanhoReader().ListaMovimentosVinculadosANotaDeFornecedor(idNotaDeFornecedor);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoVinculadosANotaDeSaida(string sessionId, int idNotaDeSaida)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Lists the herd movements linked to the given output invoice id.
                return new MovimentoDeRebanhoReader().ListaMovimentosVinculadosANotaDeSaida(idNotaDeSaida);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<MovimentosDeRebanhoDTO.Movimento> ListaMovimentosDeRebanhoPorNaturezaEPeriodo(string sessionId, string natureza, DateTime dataInicial, DateTime dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // natureza is passed through unchanged as a text filter, together with the period
                // bounds.
                return new MovimentoDeRebanhoReader().Lista(natureza, dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void VinculaMovimentoDeRebanhoANotaDeFornecedor(string sessionId, int idMovimento, int idNotaDeFornecedor)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction spans both the link and the audit entry written below, because
                // both happen before CommitTransaction. If either one throws, the catch rolls both
                // back.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                repositorio.MovimentosDeRebanho.VinculaNotaDeFornecedor(idMovimento, idNotaDeFornecedor);
                // Submits the pending link before the audit entry is written, so a failure in the
                // data store surfaces here, before anything is logged.
                repositorio.SubmitChanges();

                // The audit entry is keyed by the movement id, with a fixed area text and action
                // text.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "VINCULAÇÃO A NF DE FORNECEDOR", idMovimento);

                WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                WorkingUnit.RollbackTransaction();
                // A bare throw rethrows the original exception with its stack trace after the
                // rollback has run.
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void VinculaMovimentoDeRebanhoANotaDeSaida(string sessionId, int idMovimento, int idNotaDeSaida)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Same flow as the supplier-invoice link, but aimed at an output invoice.
                repositorio.MovimentosDeRebanho.VinculaNotaDeSaida(idMovimento, idNotaDeSaida);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "VINCULAÇÃO A NF DE SAÍDA", idMovimento);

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

        public void DesvinculaMovimentoDeRebanhoDeNotaDeFornecedor(string sessionId, int idMovimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Only the movement id is passed, so the movement's supplier-invoice links are
                // removed without naming any particular invoice.
                repositorio.MovimentosDeRebanho.DesvinculaNotasDeFornecedores(idMovimento);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "DESVINCULAÇÃO DE NF DE FORNECEDOR", idMovimento);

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

        public void DesvinculaMovimentoDeRebanhoDeNotaDeSaida(string sessionId, int idMovimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // Only the movement id is passed, so the movement's output-invoice links are
                // removed without naming any particular invoice.
                repositorio.MovimentosDeRebanho.DesvinculaNotasDeSaida(idMovimento);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "DESVINCULAÇÃO DE NF DE SAÍDA", idMovimento);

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

        //MovimentosDeAnimal
        public MovimentosDeAnimalDTO ConsultaMovimentosDeAnimal(string sessionId, int idAnimal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();
                // Loads the animal by numeric id. A missing animal raises an exception that
                // includes the id, and the finally block still ends the working unit.
                var animal = repositorio.Animais.Consulta(idAnimal);
                if (animal == null)
                    throw new Exception($"Animal {idAnimal} não encontrado!");
                // The repository is given to the animal before Movimentos is read, and that read
                // happens inside the working unit, before FinalizeWork runs.
                animal.Repositorio = repositorio;
                return animal.Movimentos;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public MovimentosDeAnimalDTO ConsultaMovimentosDeAnimalPeloCodigo(string sessionId, string codigo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                var repositorio = new Repositorio();
                // Same lookup as above, but by the animal's code string. The not-found message
                // contains the code as typed.
                var animal = repositorio.Animais.Consulta(codigo);
                if(animal == null)
                    throw new Exception("Animal " + codigo + " não encontrado!");
                animal.Repositorio = repositorio;
                return animal.Movimentos;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiMovimentoDeAnimal(string sessionId, int idAnimal, int idMovimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The animal is loaded and checked inside the transaction, so a missing animal
                // rolls back before anything is deleted.
                var animal = repositorio.Animais.Consulta(idAnimal);
                if (animal == null)
                    throw new Exception($"Animal {idAnimal} não encontrado!");
                animal.Repositorio = repositorio;
                // The animal business object performs the movement removal using the repository
                // attached above. SubmitChanges then sends the change.
                animal.ExcluiMovimento(idMovimento);
                repositorio.SubmitChanges();

                // The audit entry for the removal is keyed by idAnimal; idMovimento is not part of
                // it.
                new TransacaoRealizadaService().Salva(sessionId, "MOVIMENTAÇÃO DE REBANHO", "EXCLUSÃO", idAnimal);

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

        //Locais de pecuaria
        public List<LocalDePecuariaDTO> ListaLocaisDePecuaria(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Returns all livestock locations as DTOs from the dedicated repository.
                return new LocalDePecuariaRepository().ListaLocais();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public LocalDePecuariaDTO ConsultaLocalDePecuaria(string sessionId, int idLocalDePecuaria)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Reads one livestock location by id as a DTO.
                return new LocalDePecuariaRepository().ConsultaLocal(idLocalDePecuaria);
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

        public LocalDePecuariaDTO SalvaLocalDePecuaria(string sessionId, LocalDePecuariaDTO localDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // Id 0 means a new location: for example, an Id of 0 yields a fresh
                // LocalDePecuariaBO, while an Id of 7 loads location 7 and throws "Local não
                // encontrado!" if it does not exist.
                var local = localDTO.Id == 0 ? new Domain.Pecuaria.LocalDePecuariaBO() : repositorio.LocaisDePecuaria.Consulta(localDTO.Id);
                if (local == null)
                    throw new Exception("Local não encontrado!");
                local.Repositorio = repositorio;
                // The DTO values are copied onto the business object, which is then saved.
                // SubmitChanges makes the location persisted before the cost centre is built from
                // it.
                local.Atualiza(localDTO);
                repositorio.LocaisDePecuaria.Salva(local);
                repositorio.SubmitChanges();

                // A new location gets a new CentroDeCustoBO. An existing location looks up its
                // cost centre by the origin text "Local de pecuária" and the location's Id, and a
                // missing one aborts the save.
                var cc = localDTO.Id == 0 ? new Domain.ContabilidadeGerencial.CentroDeCustoBO() : repositorio.CentrosDeCustos.Consulta("Local de pecuária", local.Id);
                if (cc == null)
                    throw new Exception("Centro de custo não encontrado!");
                cc.Repositorio = repositorio;
                // The cost centre is updated from the saved location, after the first
                // SubmitChanges, so it is built from the location as persisted.
                cc.Atualiza(local);
                repositorio.CentrosDeCustos.Salva(cc);
                repositorio.SubmitChanges();

                // This test reads localDTO.Id before it is overwritten further down. If the Id
                // were copied back earlier, a new location would be logged as ALTERAÇÃO.
                if (localDTO.Id == 0)
                {
                    new TransacaoRealizadaService().Salva(sessionId, "LOCAIS DE PECUÁRIA", "INCLUSÃO", local.Id);
                    new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", "INCLUSÃO", cc.Id);
                }
                else
                {
                    new TransacaoRealizadaService().Salva(sessionId, "LOCAIS DE PECUÁRIA", "ALTERAÇÃO", localDTO.Id);
                    new TransacaoRealizadaService().Salva(sessionId, "CENTROS DE CUSTOS", "ALTERAÇÃO", cc.Id);
                }

                WorkingUnit.CommitTransaction();
                // After commit, the DTO receives the location's Id and TimeStamp and the cost
                // centre's Id and name, so the caller holds the saved identity of both records.
                localDTO.Id = local.Id;
                localDTO.TimeStamp = local.TimeStamp;
                localDTO.IdCentroDeCusto = cc.Id;
                localDTO.NomeDoCentroDeCusto = cc.Nome;
                return localDTO;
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

        public void ExcluiLocalDePecuaria(string sessionId, int idLocal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();
                // The location and its cost centre, which is found by the same origin text and id,
                // are removed together in one SubmitChanges.
                repositorio.LocaisDePecuaria.Exclui(idLocal);
                repositorio.CentrosDeCustos.Exclui("Local de pecuária", idLocal);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "LOCAIS DE PECUÁRIA", "EXCLUSÃO", idLocal);
                WorkingUnit.CommitTransaction();
            }
            catch (Exception ex)
            {
                // An error whose message contains _FK, in any letter case, is replaced by a
                // message saying the cost centre has history. Other errors are rolled back and
                // rethrown unchanged.
                if(ex.Message.ToUpper().Contains("_FK"))
                    throw new Exception("O centro de custos possui histórico!");
                WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //Raças de animais

        public List<RacaAnimalDTO> ListaRacasAnimais(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Lists all animal breeds through RacaAnimalRepository.
                return new RacaAnimalRepository().ListaRacas();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public RacaAnimalDTO ConsultaRacaAnimal(string sessionId, int idRaca)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Reads a single breed by id as a DTO.
                return new RacaAnimalRepository().ConsultaRacaDTO(idRaca);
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

        public RacaAnimalDTO SalvaRacaAnimal(string sessionId, RacaAnimalDTO raca)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The action is decided from raca.Id as received, before SalvaRaca runs, while the
                // audit entry then reads raca.Id after the save.
                var tipoTransacao = (raca.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO");
                // The breed repository saves the DTO directly. No Repositorio or SubmitChanges is
                // involved here.
                new RacaAnimalRepository().SalvaRaca(raca);
                new TransacaoRealizadaService().Salva(sessionId, "RAÇAS DA PECUÁRIA", tipoTransacao, raca.Id);
                WorkingUnit.CommitTransaction();
                return raca;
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

        public void ExcluiRacaAnimal(string sessionId, int idRaca)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The breed is deleted through its repository, then the deletion is logged by id
                // inside the same transaction.
                new RacaAnimalRepository().ExcluiRaca(idRaca);

                new TransacaoRealizadaService().Salva(sessionId, "RAÇAS DA PECUÁRIA", "EXCLUSÃO", idRaca);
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

        public IdentificadorDTO SalvaAnimal(string sessionId, AnimalDTO animalDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // Id 0 creates a new AnimalBO; any other Id loads the existing animal, and a
                // missing one throws before any change.
                var animal = animalDTO.Id == 0 ? new Domain.Pecuaria.AnimalBO() : repositorio.Animais.Consulta(animalDTO.Id);
                if (animal == null)
                    throw new Exception("Animal não encontrado!");
                animal.Repositorio = repositorio;
                animal.Atualiza(animalDTO);
                // Validation runs after Atualiza, so it checks the merged values. A failure here
                // throws before SalvaAnimal and rolls back.
                animal.Valida();
                repositorio.Animais.SalvaAnimal(animal);
                repositorio.SubmitChanges();

                var tipoTransacao = animalDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                // Besides the id, the audit entry carries a description built from the code: an
                // animal coded "A12" is logged with "Identificação A12".
                new TransacaoRealizadaService().Salva(sessionId, "RAÇAS DA PECUÁRIA", tipoTransacao, animal.Id, "Identificação " + animal.Codigo);

                WorkingUnit.CommitTransaction();
                // The identifier is read after commit, from the saved animal.
                return animal.Identificador;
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

        //Relatório
        public DesempenhoPorLocalDTO ListaDesempenhoPorLocal(string sessionId, FiltroDesempenhoPorLocalDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                // The report comes from the reader, filtered by the DTO received.
                var desempenho = new DesempenhoPorLocalReader().ListaDesempenho(filtro);
                return desempenho;
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //ContagemDeAnimaisDaPecuaria
        public ContagemDeAnimaisDaPecuariaDTO ConsultaContagemDeAnimais(string sessionId, DateTime data, int idLocal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Returns the animal count for the given date and location as built by the reader.
                return new ContagemDeAnimaisDaPecuariaReader().ConsultaContagem(data, idLocal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        //ConsumosDeRacoesDaPecuaria
        public void ExcluiConsumosDeRacoes(string sessionId, IEnumerable<int> idsConsumos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();

                // All requested consumption records are loaded first. For example, if ids 3, 7 and
                // 9 are requested and only 3 and 7 exist, the counts are 2 and 3, and the method
                // throws before anything is deleted.
                var consumos = repositorio.ConsumosDeRacoesDaPecuaria.ListaConsumos(idsConsumos);
                if (consumos.Count != idsConsumos.Count())
                    throw new Exception("Um ou mais dos itens selecionados não foram encontrados!");

                var validator = new Domain.ContabilidadeGerencial.LancamentoContabilValidator(repositorio);
                // Only the earliest DataDeReferencia among the loaded items is passed to the
                // validator. An empty id list passes the count check, but Min over an empty
                // sequence throws InvalidOperationException, which leads to a rollback.
                DateTime data = consumos.Min(c => c.DataDeReferencia);
                var usuarioDTO = SessionController.GetSession(sessionId).Usuario;
                validator.Valida(data, usuarioDTO, false);

                // The consumptions, their stock movements and their accounting entries are removed
                // by the same ids. The latter two are matched by the origin text "Consumo de
                // rações da pecuária", and all three go out in one SubmitChanges.
                repositorio.ConsumosDeRacoesDaPecuaria.ExcluiConsumos(idsConsumos);
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Consumo de rações da pecuária", idsConsumos);
                repositorio.LancamentosContabeis.Exclui("Consumo de rações da pecuária", idsConsumos);
                repositorio.SubmitChanges();

                // One audit entry records the whole list of deleted ids.
                new TransacaoRealizadaService().Salva(sessionId, "CONSUMOS DE RAÇÕES DA PECUÁRIA", "EXCLUSÃO", idsConsumos);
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

        //PesagensVacinacoes
        public PesagensVacinacoesDTO ListaPesagensVacinacoes(string sessionId, FiltroDePesagensVacinacoesDTO filtro)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Lists weighings/vaccinations matching the filter through the reader.
                return new PesagensVacinacoesReader().Lista(filtro);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public PesagemVacinacaoDTO ConsultaPesagemVacinacao(string sessionId, int idPesagemVacinacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Reads one weighing/vaccination by id as a DTO.
                return new PesagemVacinacaoReader().Consulta(idPesagemVacinacao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaPesagemVacinacao(string sessionId, PesagemVacinacaoDTO pesagemVacinacaoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // A nonzero Id loads the existing record. Zero creates a new one with only
                // DataRealizacao set here; the rest is filled by Atualiza further down.
                var pesagemVacinacao = (pesagemVacinacaoDTO.Id != 0
                                        ? repositorio.PesagensVacinacoes.Consulta(pesagemVacinacaoDTO.Id)
                                        : new Domain.Pecuaria.PesagemVacinacaoBO { DataRealizacao = pesagemVacinacaoDTO.DataRealizacao }
                                       );
                if (pesagemVacinacao == null)
                    throw new Exception("Lançamento não encontrado!");
                pesagemVacinacao.Repositorio = repositorio;

                // When editing, every row previously generated from this record is removed first:
                // herd movements, transfers, matings, stock movements and accounting entries. The
                // steps below then regenerate them from the updated items.
                if (pesagemVacinacaoDTO.Id > 0)
                {
                    repositorio.MovimentosDeRebanho.ExcluiMovimentosRelacionadosAPesagemVacinacao(pesagemVacinacao.Id);
                    // Herd movements are submitted on their own, before the transfers and the
                    // other dependents are removed and submitted together.
                    repositorio.SubmitChanges();
                    repositorio.TransferenciasDeAnimais.ExcluiTransferenciasRelacionadasAPesagemVacinacao(pesagemVacinacao.Id);
                    repositorio.Coberturas.ExcluiCoberturasDaPesagemVacinacao(pesagemVacinacaoDTO.Id);
                    repositorio.MovimentosDeEstoque.ExcluiMovimentos("Pesagem/vacinação", pesagemVacinacao.Id);
                    repositorio.LancamentosContabeis.Exclui("Pesagem/vacinação", pesagemVacinacao.Id);
                    repositorio.SubmitChanges();
                }

                // The animals named by the items are loaded in one query and keyed by Id. If items
                // point to animals 10, 11 and 12 and only two are found, the map holds 2 entries
                // against 3 ids, and the save aborts.
                var idsAnimais = pesagemVacinacaoDTO.Itens.Select(i => i.IdAnimal).ToList();
                var mapAnimais = repositorio.Animais.ListaAnimais(idsAnimais).ToDictionary(a => a.Id);
                if (mapAnimais.Count != idsAnimais.Count)
                    throw new Exception("Um ou mais animais não foram encontrados no cadastro!");
                var listaAnimais = new List<Domain.Pecuaria.AnimalBO>();
                // The loaded animals are passed to the repository through Associa before their
                // codes are changed in the loop.
                repositorio.Associa(mapAnimais.Values);
                foreach (var itemDTO in pesagemVacinacaoDTO.Itens)
                {
                    if (!mapAnimais.ContainsKey(itemDTO.IdAnimal))
                        throw new Exception("Animal " + itemDTO.CodigoAntigo + " não encontrado!");
                    var animal = mapAnimais[itemDTO.IdAnimal];
                    // Only animals whose code actually changes, because
                    // ReatribuiCodigoSeNecessario returned true, are collected and saved. The rest
                    // are left untouched.
                    if (animal.ReatribuiCodigoSeNecessario(itemDTO.CodigoAntigo, itemDTO.CodigoAnimal))
                        listaAnimais.Add(animal);
                }
                repositorio.Animais.SalvaAnimais(listaAnimais);
                repositorio.SubmitChanges();

                // The record is updated and submitted after the animal codes are saved and before
                // any step that reads pesagemVacinacao.Id, such as IdPesagemVacinacao on the
                // matings.
                pesagemVacinacao.Atualiza(pesagemVacinacaoDTO);
                repositorio.PesagensVacinacoes.Salva(pesagemVacinacao);
                repositorio.SubmitChanges();

                if (pesagemVacinacao.ItensDePesagem.Any())
                {
                    // GeraMovimentoDePesagem may return null even when weighing items exist, and
                    // then no herd movement is saved.
                    var movimento = pesagemVacinacao.GeraMovimentoDePesagem();
                    if (movimento != null)
                    {
                        repositorio.MovimentosDeRebanho.Salva(movimento);
                        repositorio.SubmitChanges();
                    }
                }

                if (pesagemVacinacao.ItensDeTransferencia.Any())
                {
                    var transferencias = pesagemVacinacao.GeraTransferenciasDeAnimais();
                    if (transferencias != null && transferencias.Any())
                    {
                        var movimentos1 = transferencias.Select(t => t.MovimentoDeOrigem);
                        var movimentos2 = transferencias.Select(t => t.MovimentoDeDestino);
                        // Union merges the origin and destination movements of all transfers into
                        // one sequence, dropping elements it considers equal. The movements are
                        // submitted before the transfers that refer to them are saved.
                        var movimentos = movimentos1.Union(movimentos2);
                        repositorio.MovimentosDeRebanho.Salva(movimentos);
                        repositorio.SubmitChanges();
                        repositorio.TransferenciasDeAnimais.SalvaTransferencias(transferencias);
                        repositorio.SubmitChanges();
                    }
                }

                if (pesagemVacinacao.ItensDeCobertura.Any())
                {
                    var coberturas = new List<Domain.Pecuaria.CoberturaBO>();
                    // Each mating item becomes one CoberturaBO, dated by the record's
                    // DataRealizacao and linked to the record's Id.
                    foreach (var itemDTO in pesagemVacinacao.ItensDeCobertura)
                    {
                        var cobertura = new Domain.Pecuaria.CoberturaBO
                        {
                            DataDaCobertura = pesagemVacinacao.DataRealizacao,
                            IdAnimal = itemDTO.IdAnimal,
                            IdPesagemVacinacao = pesagemVacinacao.Id,
                            NomeDoTouro = itemDTO.NomeDoTouro
                        };
                        coberturas.Add(cobertura);
                    }
                    repositorio.Coberturas.SalvaCoberturas(coberturas);
                    repositorio.SubmitChanges();
                }

                IEnumerable<Domain.Estoques.MovimentoDeEstoqueBO> movimentosDeEstoque = null;
                if (pesagemVacinacao.Insumos.Any())
                {
                    // Stock outflows for the supplies are generated with the session user's id and
                    // submitted. SaldoDeEstoqueRepository.Valida then checks them after they are
                    // written, and an exception there rolls back the whole save.
                    movimentosDeEstoque = pesagemVacinacao.GeraBaixasDeEstoqueDeInsumos(SessionController.GetSession(sessionId).Usuario.Id);
                    repositorio.MovimentosDeEstoque.SalvaMovimentos(movimentosDeEstoque);
                    repositorio.SubmitChanges();
                    new SaldoDeEstoqueRepository().Valida(movimentosDeEstoque);
                }

                // movimentosDeEstoque remains null when the record has no supplies, so an
                // accounting entry is only attempted when stock outflows were generated.
                // ContabilizaConsumo may still return null.
                if (movimentosDeEstoque != null)
                {
                    var lancamento = pesagemVacinacao.ContabilizaConsumo(movimentosDeEstoque);
                    if (lancamento != null)
                    {
                        lancamento.Repositorio = repositorio;
                        lancamento.Valida();
                        repositorio.LancamentosContabeis.Salva(lancamento);
                        repositorio.SubmitChanges();
                    }
                }

                // The action text depends on the Id received in the DTO: 0 logs INCLUSÃO and any
                // other value logs ALTERAÇÃO.
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS/VACINAÇÕES", (pesagemVacinacaoDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO"), pesagemVacinacao.Id);

                WorkingUnit.CommitTransaction();
                // The identifier is returned after commit, so it reflects the saved record.
                return pesagemVacinacao.Identificador;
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

        public void ExcluiPesagemVacinacao(string sessionId, int idPesagemVacinacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                // The record is loaded inside the transaction, and a missing id throws "Lançamento
                // não encontrado!" before anything is removed.
                var pesagemVacinacao = repositorio.PesagensVacinacoes.Consulta(idPesagemVacinacao);
                if (pesagemVacinacao == null)
                    throw new Exception("Lançamento não encontrado!");
                pesagemVacinacao.Repositorio = repositorio;
                var validator = new Domain.ContabilidadeGerencial.LancamentoContabilValidator(repositorio);
                var usuarioDTO = SessionController.GetSession(sessionId).Usuario;
                // The record's DataRealizacao and the session user are validated before any
                // deletion, so a rejected date stops the exclusion with nothing changed.
                validator.Valida(pesagemVacinacao.DataRealizacao, usuarioDTO, false);

                // Dependent rows are removed before the record itself: herd movements first, then
                // transfers, stock movements and accounting entries. The record is deleted last.
                // Matings are removed here too, as in the edit path of SalvaPesagemVacinacao.
                repositorio.MovimentosDeRebanho.ExcluiMovimentosRelacionadosAPesagemVacinacao(pesagemVacinacao.Id);
                repositorio.SubmitChanges();
                repositorio.TransferenciasDeAnimais.ExcluiTransferenciasRelacionadasAPesagemVacinacao(pesagemVacinacao.Id);
                repositorio.Coberturas.ExcluiCoberturasDaPesagemVacinacao(pesagemVacinacao.Id);
                repositorio.MovimentosDeEstoque.ExcluiMovimentos("Pesagem/vacinação", pesagemVacinacao.Id);
                repositorio.LancamentosContabeis.Exclui("Pesagem/vacinação", pesagemVacinacao.Id);
                repositorio.SubmitChanges();
                repositorio.PesagensVacinacoes.Exclui(idPesagemVacinacao);
                repositorio.SubmitChanges();

                // The deletion is logged under the same area text used when saving
                // weighings/vaccinations.
                new TransacaoRealizadaService().Salva(sessionId, "PESAGENS/VACINAÇÕES", "EXCLUSÃO", idPesagemVacinacao);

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

        public List<InsumoPesagemVacinacaoDTO> ListaInsumosParaPesagemVacinacao(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Lists the supplies offered for weighings/vaccinations through the reader.
                return new InsumoPesagemVacinacaoReader().ListaInsumos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
