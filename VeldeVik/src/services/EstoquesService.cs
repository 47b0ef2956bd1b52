/*
 * Exposes stock operations as session-scoped service calls: stock groups, storage locations,
 * items, balances, material requisitions, stock movements, transfers, stock cards, advances and
 * quebras técnicas. Every public method first validates the session id outside its try block, then
 * calls WorkingUnit.Init for that session, and calls WorkingUnit.FinalizeWork in a finally block.
 * Read methods hand the call straight to a reader, repository or manager and return its result.
 * Write methods also open a transaction, persist through Repositorio or a dedicated repository or
 * manager, record an audit entry through TransacaoRealizadaService, commit, and on any exception
 * roll back and rethrow. After a commit that changes groups or locations, the matching collection
 * in the database's cache is set to null.
 */
using BusinessObjects.manager;
using BusinessObjects.service;
using Constants.enums;
using DataAccess.Cache;
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.dto;
using Domain.entity;
using Domain.Estoques;
using Domain.interfaces;
using VeldeVik.services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;


namespace VeldeVik.services
{
    /// <summary>
    /// Has no fields, so each call builds its own Repositorio, readers and managers. The only state
    /// shared between calls is whatever WorkingUnit, SessionController and CacheProvider hold for
    /// the session id passed in.
    /// </summary>
    public class EstoquesService :IEstoquesService 
    {
        public List<GrupoDeEstoqueDTO> ListaGruposDeEstoque(string sessionId)
        {
            // Validation runs before the try, so an invalid session throws before Init and never
            // reaches FinalizeWork. Once the try is entered, FinalizeWork runs whether the read
            // returns or throws.
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Read-only call: no transaction is opened, so nothing needs to be rolled back
                // when it fails.
                return new GrupoDeEstoqueReader().ListaGrupos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaGrupoDeEstoque(string sessionId, GrupoDeEstoqueDTO grupoDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction is opened after Init. Every persistence step below, including
                // the audit entry, runs inside it, so a failure at any point rolls all of them
                // back together.
                WorkingUnit.StartTransaction();

                Repositorio rep = new Repositorio();
                // An Id of 0 means a new group, so a fresh business object is created. Any other
                // Id loads the stored group through the no-cache lookup. For example, Id 0 gives a
                // new group, and Id 7 loads group 7 or returns null if no such group exists.
                GrupoDeEstoqueBO grupo = (grupoDTO.Id == 0) ? new GrupoDeEstoqueBO() : rep.GruposDeEstoque.ConsultaGrupoSemUsarCahe(grupoDTO.Id);
                // Only the lookup branch can yield null. The thrown exception goes to the catch
                // block, which rolls back a transaction in which nothing has been written yet.
                if (grupo == null) throw new Exception("Grupo não encontrado!");
                // A repository already attached to a loaded group is kept, and rep is attached
                // only when none is set. Either way, Atualiza and SalvaGrupo run with a
                // repository.
                grupo.Repositorio = grupo.Repositorio ?? rep;
                grupo.Atualiza(grupoDTO);

                rep.GruposDeEstoque.SalvaGrupo(grupo);

                // The changes are submitted before the audit entry, which reads grupo.Id from the
                // saved object and not from the DTO.
                rep.SubmitChanges();

                // The operation type comes from the incoming DTO Id: 0 is logged as "INCLUSÃO" and
                // any other value as "ALTERAÇÃO".
                var tipoDeTransacao = (grupoDTO.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                new TransacaoRealizadaService().Salva(sessionId, "GRUPOS DE ESTOQUE", tipoDeTransacao, grupo.Id);

                WorkingUnit.CommitTransaction();
                // The cached groups for this database are cleared only after the commit. If an
                // earlier step throws, the cache is left untouched.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).GruposDeEstoque = null;
                
                return grupo.Identificador;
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

        public void ExcluiGrupoDeEstoque(string sessionId, int idGrupo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio rep = new Repositorio();
                // Deletion is by id alone, with no existence lookup in this method. The audit
                // entry records idGrupo exactly as received.
                rep.GruposDeEstoque.ExcluiGrupo(idGrupo);

                rep.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "GRUPOS DE ESTOQUE", "EXCLUSÃO", idGrupo);

                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).GruposDeEstoque = null;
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
    
        public List<ItemDeEstoqueDTO> ListaItensDeEstoque(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Returns the reader's list directly. The unit of work is finalized after the list
                // is produced and before it reaches the caller.
                return new ItemDeEstoqueReader().ListaItens();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ItemDeEstoqueDTO> ListaItensDeEstoqueComPesagemHabilitada(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Same read pattern as ListaItensDeEstoque, using the reader's filter for items
                // with weighing enabled.
                return new ItemDeEstoqueReader().ListaItensComPesagemHabilitada();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<ItemDeEstoqueDTO> ListaItensDeEstoqueDoGrupo(string sessionId, int idGrupo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // idGrupo is passed to the reader unchecked. Whatever it does with an unknown
                // group is what the caller receives.
                return new ItemDeEstoqueReader().ListaItensDoGrupo(idGrupo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        
        public List<ItemDeEstoqueDTO> ListaProdutos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Uses the same item reader, but through its product listing.
                return new ItemDeEstoqueReader().ListaProdutos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagem(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Plain read of all storage locations, with no session-based filtering in this
                // method.
                return new LocalDeArmazenagemReader().ListaLocais();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<LocalDeArmazenagemDTO> ListaLocaisDeArmazenagemPermitidos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Same pattern, but calls the reader's "permitted" listing. Any filtering by the
                // session's user is done inside the reader after Init.
                return new LocalDeArmazenagemReader().ListaLocaisPermitidos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public IdentificadorDTO SalvaLocalDeArmazenagem(string sessionId, LocalDeArmazenagemDTO localDeArmazenagemDTO)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio rep = new Repositorio();
                // As with groups, an Id of 0 builds a new location and any other Id loads the
                // stored one through the no-cache lookup. A null result throws on the next line.
                LocalDeArmazenagemBO local = (localDeArmazenagemDTO.Id == 0) ? new LocalDeArmazenagemBO() : rep.LocaisDeArmazenagem.ConsultaLocalSemUsarCache(localDeArmazenagemDTO.Id);
                if (local == null) throw new Exception("Local de armazenagem não encontrado!");
                // Unlike SalvaGrupoDeEstoque, rep is attached unconditionally here. It replaces
                // any repository the loaded location already carried.
                local.Repositorio = rep;
                local.Atualiza(localDeArmazenagemDTO);
                
                rep.LocaisDeArmazenagem.SalvaLocal(local);
                // The location is submitted before its permissions are saved. SalvaPermissoes
                // therefore works with the location as stored, including any Id assigned by this
                // first submit.
                rep.SubmitChanges();
                
                rep.LocaisDeArmazenagem.SalvaPermissoes(local);
                // A second submit persists the permissions. Both submits belong to the same open
                // transaction, so a failure in either rolls back both.
                rep.SubmitChanges();

                var tipoDeTransacao = (localDeArmazenagemDTO.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                // The audit type is again chosen from the DTO Id (0 gives "INCLUSÃO"), while the
                // logged id is read from the saved location.
                new TransacaoRealizadaService().Salva(sessionId, "LOCAIS DE ARMAZENAGEM", tipoDeTransacao, local.Id);

                WorkingUnit.CommitTransaction();
                // The cached locations for this database are cleared after the commit, mirroring
                // the group methods.
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).LocaisDeArmazenagem = null;
                return local.Identificador;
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

        public bool ExcluiLocalDeArmazenagem(string sessionId, int idLocal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                Repositorio rep = new Repositorio();
                rep.LocaisDeArmazenagem.ExcluiLocal(idLocal);

                rep.SubmitChanges();

                new TransacaoRealizadaService().Salva(sessionId, "LOCAIS DE ARMAZENAGEM", "EXCLUSÃO", idLocal);

                WorkingUnit.CommitTransaction();
                CacheProvider.RecuperaCache(WorkingUnit.DatabaseName).LocaisDeArmazenagem = null;
                // Success is reported as true. Any failure is rethrown from the catch block
                // instead of returned, so this method never returns false.
                return true;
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

        public List<SaldoEmEstoquePorLocalDTO> ListaSaldosEmEstoquePorLocal(
            string sessionId, IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, DateTime dataDeReferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The location ids, item id and reference date are passed to the reader unchanged.
                // An empty id collection is handled, if at all, by the reader.
                return new SaldosEmEstoquePorLocalReader().ListaSaldos(idsLocaisDeArmazenagem, idItemDeEstoque, dataDeReferencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaImplantacaoDeEstoque(string sessionId, ImplantacaoDeEstoqueDTO implantacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The manager persists the opening-balance entry. No SubmitChanges is called here,
                // so flushing to the database happens inside the manager.
                new MovimentoDeEstoqueManager().Salva(implantacao);

                // implantacao.IdMovimento is read after the manager has run, so the audit entry
                // uses whatever movement id the save left on the DTO.
                new TransacaoRealizadaService().Salva(sessionId, "IMPLANTAÇÃO DE SALDO", "INCLUSÃO", implantacao.IdMovimento);
                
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

        public SaldoDeEstoqueDTO ConsultaSaldoAtual(string sessionId, int idLocal, int idItem, int? IdLote)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // IdLote may be null. It is forwarded unchanged, so any distinction between lot
                // and no-lot balances is made in the repository.
                return new SaldoDeEstoqueRepository().ConsultaSaldoAtualDTO(idLocal, idItem, IdLote);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public List<SaldoDeEstoqueDTO> ListaSaldosDeEstoqueDoItem(string sessionId, int idItem, DateTime dataReferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The current user's id is taken from the session and passed with the item and
                // date, so the listed balances can depend on who is asking.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;   
                return new SaldoDeEstoqueRepository().ListaSaldosDoItem(idItem, idUsuario, dataReferencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public RequisicaoDeMaterialDTO ConsultaRequisicaoDeMaterial(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Read without a transaction. A missing requisition yields whatever the reader
                // returns for an unknown id.
                return new RequisicaoDeMaterialReader().ConsultaRequisicao(idRequisicao);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiRequisicaoDeMaterial(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The requisition is read inside the transaction. Its movements are checked before
                // anything is deleted.
                var requisicao = new RequisicaoDeMaterialReader().ConsultaRequisicao(idRequisicao);
                // Deletion is refused when the requisition has any movement. If the reader returns
                // null, the check is skipped and ExcluiRequisicao is still called with the id.
                if ((requisicao != null) && (requisicao.Movimentos.Any()))
                    throw new Exception("A requisição não pode ser excluída porque possui retiradas e/ou devoluções!");

                new RequisicaoDeMaterialRepository().ExcluiRequisicao(idRequisicao);

                // The audit entry is written only after the delete call has returned without
                // throwing.
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "EXCLUSÃO", idRequisicao);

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

        public void ExcluiMovimentosDeRequisicaoDeMaterial(string sessionId, int idRequisicao, IEnumerable<int> idsMovimentos)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();
                var rep = new Repositorio();

                // The movements are read before they are deleted because Valida needs them
                // afterwards. Once deleted, they can no longer be read.
                var movimentosExcluir = new MovimentoDeEstoqueReader().Lista(idsMovimentos);

                // The requisition repository removes the movements by id, and balances are then
                // validated against the list read above. If Valida throws, the catch rolls back
                // the deletion.
                new RequisicaoDeMaterialRepository().ExcluiMovimentos(idsMovimentos);
                new SaldoDeEstoqueRepository().Valida(movimentosExcluir);

                // Accounting entries whose origin is "MovimentoDeEstoque" are removed for the same
                // movement ids, then all tracked changes are submitted.
                rep.LancamentosContabeis.Exclui("MovimentoDeEstoque", idsMovimentos);
                rep.SubmitChanges();

                // The audit entry records the requisition id under "EXCLUSÃO DE MOVIMENTOS", not
                // the individual movement ids.
                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "EXCLUSÃO DE MOVIMENTOS", idRequisicao);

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

        public void AprovaRequisicaoDeMaterial(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The approving user's id comes from the session, so the approval is attributed to
                // the caller, not to any value supplied by the client.
                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;
                new RequisicaoDeMaterialRepository().AprovaRequisicao(idRequisicao, idUsuario);

                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "APROVAÇÃO", idRequisicao);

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

        public void EncerraRequisicaoDeMaterial(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The closing logic lives in the repository. This method only wraps it in a
                // transaction and writes the audit entry.
                new RequisicaoDeMaterialRepository().EncerraRequisicao(idRequisicao);

                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "ENCERRAMENTO", idRequisicao);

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

        public void ReabreRequisicaoDeMaterial(string sessionId, int idRequisicao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // Reopening follows the same pattern as closing, and is audited as "REABERTURA"
                // for the same requisition id.
                new RequisicaoDeMaterialRepository().ReabreRequisicao(idRequisicao);

                new TransacaoRealizadaService().Salva(sessionId, "REQUISIÇÕES DE MATERIAIS", "REABERTURA", idRequisicao);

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

        public List<string> ListaNomesDeRequisitantes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Read-only listing of requester names, with no parameters beyond the session.
                return new RequisicaoDeMaterialReader().ListaNomesDeRequisitantes();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }   

        public List<MovimentoDeEstoque> ListaRetiradasSemRequisicao(string sessionId, int idItem, int idLocal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The item and location ids are forwarded unchanged to the manager, which selects
                // the withdrawals that have no requisition.
                return new MovimentoDeEstoqueManager().ListaRetiradasSemRequisicao(idItem, idLocal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public MovimentoDeEstoque ConsultaMovimentoDeEstoque(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Returns the manager's result as is. An unknown id yields whatever Consulta
                // returns for it.
                return new MovimentoDeEstoqueManager().Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
        
        public MovimentoDeEstoque SalvaMovimentoDeEstoque(string sessionId, MovimentoDeEstoque movimento, string nomeDaTela, string tipoDeTransacao)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The result is cast with as: if the manager returns an object that is not a
                // MovimentoDeEstoque, movimento becomes null. The next line then throws, and the
                // catch rolls back.
                movimento = new MovimentoDeEstoqueManager().Salva(movimento) as MovimentoDeEstoque;
                // The screen name and operation type come from the caller, so this one method
                // serves several screens, each with its own audit labels.
                new TransacaoRealizadaService().Salva(sessionId, nomeDaTela, tipoDeTransacao, movimento.Id);

                WorkingUnit.CommitTransaction();
                return movimento;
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

        public RelatorioDeMovimentacaoDeEstoqueDTO ConsultaRelatorioDeMovimentoDeEstoque(string sessionId, PeriodoDTO periodo)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The period DTO is forwarded unchanged. The report is assembled entirely by the
                // reader.
                return new RelatorioDeMovimentacaoDeEstoqueReader().Consulta(periodo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiImplantacaoDeEstoque(string sessionId, int idMovimento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                //Primeiro, vamos consultar o movimento a ser excluído
                var rep = new Repositorio();
                // The movement is loaded first, both to check that it exists and to keep it for
                // the balance validation after deletion.
                var movimento = rep.MovimentosDeEstoque.Consulta(idMovimento);
                if (movimento == null) throw new Exception("Movimento de estoque não encontrado!");

                //Em seguida, vamos excluir o movimento em questão
                movimento.Repositorio = rep;
                // The origin must equal "ImplantacaoDeSaldo" exactly. Any other origin throws
                // before anything is deleted.
                if (movimento.Origem != "ImplantacaoDeSaldo") throw new Exception("O movimento informado não é uma iplantação de saldo em estoque!");
                rep.MovimentosDeEstoque.ExcluiMovimento(idMovimento);
                // The deletion is submitted before validation, so Valida sees balances without
                // this movement while still using the object loaded earlier.
                rep.SubmitChanges();

                //Em seguida, validamos os saldos de estoque que possam ser afetados pela 
                //exclusão do movimento em questão.
                rep.SaldosDeEstoque.Valida(movimento);

                // The deletion is audited under "AJUSTE DE ESTOQUE" with the movement id.
                new TransacaoRealizadaService().Salva(sessionId, "AJUSTE DE ESTOQUE", "EXCLUSÃO", idMovimento);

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

        public TransferenciaDeEstoqueDTO ConsultaTransferenciaDeEstoque(string sessionId, int idTransferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Read without a transaction. The transfer id is passed through unchanged.
                return new TransferenciaDeEstoqueReader().Consulta(idTransferencia);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void ExcluiTransferenciaDeEstoque(string sessionId, int idTransferencia)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                //Primeiro, vamos consultar os movimentos ligados à transferência em questão 
                //(para depois usá-los na operação de validação dos saldos)
                var rep = new Repositorio();
                // The read and the delete below are both keyed by the same origin string
                // "Transferência" and the same transfer id.
                var movimentos = new MovimentoDeEstoqueReader().Lista("Transferência", idTransferencia);

                //Vamos excluir os movimentos da transferência
                rep.MovimentosDeEstoque.ExcluiMovimentos("Transferência", idTransferencia);

                //Depois, vamos excluir a própria transferência
                rep.TransferenciasDeEstoque.Exclui(idTransferencia);

                //Em seguida, salvamos as alterações feitas
                rep.SubmitChanges();

                //Por fim, validamos os saldos de estoque que possam ser afetados pela exclusão dos movimentos
                //(note que para validar os saldos necessitamos da lista/vetor de movimentos excluídos, por
                //isso tivemos de consultar os mesmos na primeira operação desse método).
                new SaldoDeEstoqueRepository().Valida(movimentos);

                // The audit entry is written only after balance validation has succeeded.
                new TransacaoRealizadaService().Salva(sessionId, "TRANSFERÊNCIA DE ESTOQUE", "EXCLUSÃO", idTransferencia);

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

        public ArvoreDeEstoqueDTO ConsultaArvoreDeEstoque(string sessionId)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Builds the whole stock tree in one read, with no parameters beyond the session.
                return new ArvoreDeEstoqueReader().ConsultaArvore();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public FichaDeEstoqueDTO ConsultaFichaDeEstoque(string sessionId, DateTime? dataInicial, DateTime? dataFinal, 
            int idLocalDeArmazenagem, int idItemDeEstoque, int? IdLote)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // The final argument is false here. RecalculaFichaDeEstoque makes the same call
                // with true, inside a transaction.
                return new FichasDeEstoqueReader().ConsultaFicha(dataInicial, dataFinal, idLocalDeArmazenagem, idItemDeEstoque, IdLote, false);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public FichaDeEstoqueDTO RecalculaFichaDeEstoque(string sessionId, DateTime? dataInicial, DateTime? dataFinal,
            int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var usuario = SessionController.GetSession(sessionId).Usuario;
                var repositorio = new Repositorio();
                // The card is read with the flag set to true, inside the transaction that will
                // hold the recalculation.
                FichaDeEstoqueDTO ficha = new FichasDeEstoqueReader().ConsultaFicha(dataInicial, dataFinal, idLocalDeArmazenagem, idItemDeEstoque, idLote, true);
                // When the closing-date parameter is missing, DateTime.MinValue is used. That
                // value can never be greater than the reference date, so the accounting is then
                // never treated as closed.
                var dataFechamentoContabil = repositorio.ParametrosDeSistema.ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_CONTABIL")
                    ?? DateTime.MinValue;
                // A card with no start date is given MinValue as its reference date. For example,
                // with closing 31/03 and start 15/03 the period is closed; with no start date it
                // is closed whenever any closing date is set.
                var dataDeReferencia = ficha.DataInicial ?? DateTime.MinValue;
                var contabilidadeEncerrada = dataFechamentoContabil > dataDeReferencia;
                // The recalculation is blocked only when the period is closed and the user has
                // neither the closed-month permission nor a valid out-of-period authorization.
                // Either one is enough to proceed. The message shows the closing date as
                // dd/MM/yyyy.
                if (contabilidadeEncerrada && !UsuarioPodeEstornarLancamentosContabeisDeMesesFechados(usuario, repositorio) &&
                    !UsuarioPossuiAutorizacaoParaLancarForaDoPrazo(dataDeReferencia, usuario, repositorio))
                    throw new Exception(String.Format("Contabilidade encerrada em {0:dd/MM/yyyy}!", dataFechamentoContabil));

                // The recalculator receives the card object, and that same object is returned to
                // the caller after the commit.
                new RecalculadorDeFichaDeEstoque().Recalcula(ficha);

                // This audit call passes no record id, only the screen name and the "RECÁLCULO"
                // type.
                new TransacaoRealizadaService().Salva(sessionId, "FICHA DE ESTOQUE", "RECÁLCULO");

                WorkingUnit.CommitTransaction();
                return ficha;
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

        public Adiantamento SalvaAdiantamento(string sessionId, Adiantamento adiantamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                // The operation type is taken before saving because the next line replaces
                // adiantamento with the manager's result.
                var tipoDeTransacao = (adiantamento.Id == 0) ? "INCLUSÃO" : "ALTERAÇÃO";
                // A direct cast is used here, so a result that is not an Adiantamento throws
                // InvalidCastException and rolls back the transaction.
                adiantamento = (Adiantamento)new MovimentoDeEstoqueManager().Salva(adiantamento);
                new TransacaoRealizadaService().Salva(sessionId, "ADIANTAMENTOS", tipoDeTransacao, adiantamento.Id);

                WorkingUnit.CommitTransaction();
                return adiantamento;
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

        public List<QuebraTecnicaDTO> ListaQuebrasTecnicas(string sessionId, DateTime? dataInicial, DateTime? dataFinal)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                // Both dates are nullable and are forwarded unchanged, so any open-ended period
                // handling happens in the reader.
                return new QuebraTecnicaReader().ListaQuebrasTecnicas(dataInicial, dataFinal);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        public void SalvaLancamentoDeQuebrasTecnicas(string sessionId, LancamentoDeQuebrasTecnicasDTO lancamento)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var rep = new Repositorio();

                //Passo 1: vamos salvar as quebras técnicas...
                var quebrasTecnicas = new List<QuebraTecnicaBO>();
                // Each item of the lancamento becomes its own business object. All of them share
                // the header's date and stock item id.
                foreach (var dto in lancamento.Itens)
                {
                    var quebraTecnica = new QuebraTecnicaBO() { Repositorio = rep };
                    quebraTecnica.Atualiza(dto, lancamento.Data, lancamento.IdItemDeEstoque);
                    rep.QuebrasTecnicas.SalvaQuebraTecnica(quebraTecnica);
                    quebrasTecnicas.Add(quebraTecnica);
                }
                // One submit persists every quebra técnica before any movement is built from them.
                rep.SubmitChanges();

                //Passo 2: para cada quebra técnica salva, salvamos o movimento de estoque correspondente...
                var movimentosDeEstoque = new List<MovimentoDeEstoqueBO>();
                foreach (var quebraTecnica in quebrasTecnicas)
                {
                    // BaixaEstoque produces one movement per quebra técnica. The movements are
                    // saved in the same order as the quebras.
                    var movimento = quebraTecnica.BaixaEstoque();
                    rep.MovimentosDeEstoque.SalvaMovimento(movimento);
                    movimentosDeEstoque.Add(movimento);
                }
                rep.SubmitChanges();

                //Passo 3: para cada quebra técnica com movimento de estoque salvo, salvamos os lançamentos contábeis correspondentes...
                var lancamentosContabeis = new List<LancamentoContabilBO>();
                for (int indice = 0; indice < quebrasTecnicas.Count; indice++)
                {
                    var quebraTecnica = quebrasTecnicas[indice];
                    // Movements and dto items are matched to each quebra técnica by position,
                    // since steps 1 and 2 build both lists in the order of lancamento.Itens.
                    var movimentoDeEstoque = movimentosDeEstoque[indice];
                    // ElementAt reads lancamento.Itens by position, so Itens must yield the same
                    // order each time it is enumerated for the index to match.
                    var itemDoDto = lancamento.Itens.ElementAt(indice);
                    // The agricultural year and the accounting account come from the header, while
                    // the cost centre and business unit come from each item. Each entry is built
                    // with the movement saved for that quebra.
                    var lancamentoContabil = quebraTecnica.Contabiliza(lancamento.IdAnoAgricola, lancamento.IdContaContabil, 
                        itemDoDto.IdCentroDeCusto, itemDoDto.IdUnidadeDeNegocio, movimentoDeEstoque);
                    rep.LancamentosContabeis.Salva(lancamentoContabil);
                    lancamentosContabeis.Add(lancamentoContabil);                        
                }
                rep.SubmitChanges();

                // Two audit entries are written, one listing every saved quebra técnica id and one
                // listing every accounting entry id.
                new TransacaoRealizadaService().Salva(sessionId, "QUEBRAS TÉCNICAS", "INCLUSÃO", 
                    quebrasTecnicas.Select(q => q.Id));
                new TransacaoRealizadaService().Salva(sessionId, "LANÇAMENTOS CONTÁBEIS", "INCLUSÃO", 
                    lancamentosContabeis.Select(l => l.Id));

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

        public void ExcluiQuebrasTecnicas(string sessionId, List<int> idsQuebrasTecnicas)
        {
            SessionController.ValidateSession(sessionId);
            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var rep = new Repositorio();

                //Primeiro, vamos alterar os estoques...
                var movimentosExcluir = new MovimentoDeEstoqueReader().Lista("Quebra técnica", idsQuebrasTecnicas);
                rep.MovimentosDeEstoque.ExcluiMovimentos("Quebra técnica", idsQuebrasTecnicas);
                rep.SubmitChanges();
                // If the balances fail validation, the exception rolls back the movement deletion
                // together with everything else.
                new SaldoDeEstoqueRepository().Valida(movimentosExcluir);

                //Depois, vamos excluir os respectivos lançamentos contábeis e as quebras técnicas...
                rep.LancamentosContabeis.Exclui("Quebra técnica", idsQuebrasTecnicas);
                rep.SubmitChanges();
                new QuebraTecnicaRepository().ExcluiQuebrasTecnicas(idsQuebrasTecnicas);
                
                // All deleted ids are logged in a single audit entry, passed as an array.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "QUEBRAS TÉCNICAS", "EXCLUSÃO", idsQuebrasTecnicas.ToArray());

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
        /// A null user is treated as allowed. Otherwise the user's profile must have a permission
        /// row for the CONSULTA_LANCAMENTOS_DE_MESES_FECHADOS functionality, and a missing row
        /// yields false.
        /// </summary>
        private static Boolean UsuarioPodeEstornarLancamentosContabeisDeMesesFechados(UsuarioDTO usuario, Repositorio repositorio)
        {
            if (usuario == null) return true;
            PermissaoPorFuncionalidadeBO permissao =
                repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(usuario.IdPerfil,
                    (int)Funcionalidades.CONSULTA_LANCAMENTOS_DE_MESES_FECHADOS);
            return (permissao != null);
        }

        /// <summary>
        /// A null user is treated as authorized. Otherwise at least one current authorization must
        /// cover the reference date, bounds included. For example, a window of 01/03–31/03 covers
        /// 31/03 but not 01/04.
        /// </summary>
        private static bool UsuarioPossuiAutorizacaoParaLancarForaDoPrazo(DateTime dataDeReferencia, UsuarioDTO usuario, Repositorio repositorio)
        {
            if (usuario == null) return true;
            List<AutorizacaoDeLancamentoForaDoPrazoBO> autorizacoes =
                repositorio.AutorizacoesDeLancamentoForaDoPrazo.ListaAutorizacoesVigentes(usuario.Id);
            if (!autorizacoes.Any()) return false;
            if (!autorizacoes.Any(b => b.DataDeReferenciaInicial <= dataDeReferencia && b.DataDeReferenciaFinal >= dataDeReferencia)) return false;
            return true;
        }
    }
}
