/*
 * Provides tool operations for transaction history, per-user column preferences, email and
 * document templates, cache info, annotations and equivalences. Every method first validates the
 * session. It then opens the working unit with Init(sessionId) and always calls FinalizeWork in a
 * finally block, whether the call returns or throws. Writing methods also call StartTransaction
 * right after Init and commit as the last step of the try. On any exception they roll back and
 * rethrow, so the caller still sees the original error. Repositories, DAOs and readers are created
 * fresh inside each call, only after Init, and used before FinalizeWork.
 */
using DataAccess.Cache;
using DataAccess.Repository;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeldeVik.services
{
    /// <summary>
    /// Stateless facade with no fields. Each call runs its own Init/FinalizeWork cycle and shares
    /// nothing with other calls apart from what the static DataAccess.Context classes hold for the
    /// session.
    /// </summary>
    public class FerramentasService : IFerramentasService
    {
         /// <summary>
         /// Builds the filter object for the transaction history screen. It only reads, so no
         /// transaction is started.
         /// </summary>
         public FiltroTransacaoRealizadaDTO MontaFiltroDoHistoricoDeTransacoes(string sessionId)
        {
            // This runs before the try. An invalid session throws here and never reaches Init, so
            // FinalizeWork is not called for a unit that was never opened. The same pattern
            // repeats in every method below.
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new TransacaoRealizadaRepository().MontaFiltro();
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Passes the caller's filter straight to the repository. This method checks nothing about
        /// it.
        /// </summary>
        public HistoricoDeTransacoesDTO ListaHistoricoDeTransacoes(string sessionId, FiltroTransacaoRealizadaDTO filtro)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new TransacaoRealizadaRepository().ListaHistorico(filtro);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the recorded transactions for one screen name and origin id.
        /// </summary>
        public List<Domain.entity.TransacaoRealizada> ListaTransacoesRealizadas(string sessionId, string nomeDaTela, int idOrigem)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new TransacaoRealizadaRepository().Lista(nomeDaTela, idOrigem);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same as ListaTransacoesRealizadas but narrowed to the given transaction types.
        /// </summary>
        public List<Domain.entity.TransacaoRealizada> ListaTransacoesRealizadasPorTipo(string sessionId, string nomeDaTela, int idOrigem, IEnumerable<string> tiposDeTransacoes)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new TransacaoRealizadaRepository().Lista(nomeDaTela, idOrigem, tiposDeTransacoes);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads the column preferences of the logged-in user for one screen.
        /// </summary>
        public List<Domain.entity.PreferenciaDeColuna> ListaPreferenciasDeColunas(string sessionId, string nomeDaTela)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                // The user id comes from the stored session, not from a parameter. A caller can
                // therefore read only the preferences of the session's own user.
                Domain.dto.Session session = DataAccess.Context.SessionController.GetSession(sessionId);
                                
                return new DataAccess.DAO.PreferenciaDeColunaDAO().Lista(session.Usuario.Id, nomeDaTela);
            }
            finally { DataAccess.Context.WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Saves the preferences in one transaction and returns the same list object that was
        /// passed in.
        /// </summary>
        public List<Domain.entity.PreferenciaDeColuna> SalvaPreferenciasDeColunas(string sessionId, List<Domain.entity.PreferenciaDeColuna> preferencias)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                // Commit is reached only if Salva returns normally. Any exception goes to the
                // catch, which rolls back and rethrows with `throw;`, keeping the original stack
                // trace.
                DataAccess.Context.WorkingUnit.StartTransaction();

                new DataAccess.DAO.PreferenciaDeColunaDAO().Salva(preferencias);

                DataAccess.Context.WorkingUnit.CommitTransaction();

                return preferencias;
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates or updates an email template and records an audit entry in the same transaction.
        /// Id 0 means a new template; any other Id must already exist.
        /// </summary>
        public IdentificadorDTO SalvaModeloDeEmail(string sessionId, ModeloDeEmailDTO modeloDTO)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                DataAccess.Context.Repositorio repositorio = new DataAccess.Context.Repositorio();

                // With Id 0 a new business object is built. With, say, Id 7 the stored template 7
                // is loaded, and a null result means it was not found.
                Domain.Administracao.ModeloDeEmailBO bo = modeloDTO.Id == 0 ? new Domain.Administracao.ModeloDeEmailBO() :
                                                                              repositorio.ModelosDeEmails.Consulta(modeloDTO.Id);
                // Throwing here lands in the catch block, so the already started transaction is
                // rolled back before the error reaches the caller.
                if (bo == null)
                    throw new Exception("Modelo não encontrado!");

                // The repository is attached before Atualiza, so the business object has it
                // available while it applies the DTO values.
                bo.Repositorio = repositorio;
                bo.Atualiza(modeloDTO);

                repositorio.ModelosDeEmails.Salva(bo);
                // The template changes are submitted before the audit entry is written. Both run
                // inside the same transaction, so a failure in the audit rolls back the template
                // save as well.
                repositorio.SubmitChanges();

                // The operation label is taken from the incoming DTO's Id: 0 gives "INCLUSÃO",
                // anything else "ALTERAÇÃO". Unlike the document template audit, no object id is
                // passed here.
                string operacao = modeloDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";
                new BusinessObjects.service.TransacaoRealizadaService().Salva(sessionId, "MODELOS DE EMAILS", operacao);

                DataAccess.Context.WorkingUnit.CommitTransaction();

                // Returns the business object's identifier after commit.
                return bo.Identificador;
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the document templates; read only, no transaction.
        /// </summary>
        public List<ModeloDeDocumentoDTO> ListaModelosDeDocumentos(string sessionId)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new DataAccess.Repository.ModeloDeDocumentoRepository()
                                                .ListaModelos();
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }

        }

        /// <summary>
        /// Loads one document template by its id.
        /// </summary>
        public ModeloDeDocumentoDTO ConsultaModeloDeDocumento(string sessionId, int idModelo)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new DataAccess.Repository.ModeloDeDocumentoRepository()
                                                .ConsultaModelo(idModelo);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }

        }

        /// <summary>
        /// Loads one document template by document type and name instead of by id.
        /// </summary>
        public ModeloDeDocumentoDTO ConsultaModeloDeDocumentoPorNome(string sessionId, string tipoDeDocumento, string nome)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new DataAccess.Repository.ModeloDeDocumentoRepository()
                                                .ConsultaModelo(tipoDeDocumento, nome);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a document template, writes an audit entry in the same transaction, and returns
        /// the same DTO instance it received.
        /// </summary>
        public ModeloDeDocumentoDTO SalvaModeloDeDocumento(string sessionId, ModeloDeDocumentoDTO modelo)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                // The label is computed before SalvaModelo runs, so it reflects whether the
                // incoming Id was 0.
                string operacao = modelo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new DataAccess.Repository.ModeloDeDocumentoRepository()
                                    .SalvaModelo(modelo);

                // modelo.Id is read here, after SalvaModelo has run, and passed to the audit
                // entry.
                new BusinessObjects.service.TransacaoRealizadaService()
                                    .Salva(sessionId, "MODELOS DE DOCUMENTOS", operacao, modelo.Id);

                DataAccess.Context.WorkingUnit.CommitTransaction();
                                
                return modelo;
            }
            catch(Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
            
        }

        /// <summary>
        /// Deletes a document template and logs "EXCLUSÃO" with its id. Both steps share one
        /// transaction, so a failed audit also undoes the delete.
        /// </summary>
        public void ExcluiModeloDeDocumento(string sessionId, int idModelo)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                new DataAccess.Repository.ModeloDeDocumentoRepository()
                                .ExcluiModelo(idModelo);

                new BusinessObjects.service.TransacaoRealizadaService()
                                    .Salva(sessionId, "MODELOS DE DOCUMENTOS", "EXCLUSÃO", idModelo);

                DataAccess.Context.WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }

        }

        /// <summary>
        /// Reports information about the named caches for the current database.
        /// </summary>
        public List<CacheInfoDTO> ListaCacheInfos(string sessionId, IEnumerable<string> cacheNames)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
                        
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                // The cache context is looked up by the database name of the working unit's
                // connection. This is why it must follow Init.
                CacheContext cacheCotext = CacheProvider.RecuperaCache(DataAccess.Context.WorkingUnit.GetDb().Connection.Database);

                return cacheCotext.ListaCacheInfos(cacheNames);
            }
            finally { DataAccess.Context.WorkingUnit.FinalizeWork(); }
        }

        /// <summary>
        /// Lists the annotations tied to a link id and object id.
        /// </summary>
        public List<AnotacaoDTO> ListaAnotacoesVinculadas(string sessionId, int idVinculo, int idObjeto)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new DataAccess.Reader.AnotacaoReader().ListaAnotacoes(idVinculo, idObjeto);
            }
            finally {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Merges annotations with the screen's recorded transactions into one chronological list
        /// for display.
        /// </summary>
        public List<AnotacaoDTO> ListaLogsEAnotacoesVinculadas(string sessionId, string nomeDaTela, int idVinculo, int idObjeto)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);
            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                List<AnotacaoDTO> anotacoes = new DataAccess.Reader.AnotacaoReader().ListaAnotacoes(idVinculo, idObjeto);

                // Transactions are looked up by screen name with idObjeto as the origin id;
                // idVinculo plays no part in this query.
                List<Domain.entity.TransacaoRealizada> transacoesRealizadas = new TransacaoRealizadaRepository().Lista(nomeDaTela, idObjeto);

                foreach (Domain.entity.TransacaoRealizada transacao in transacoesRealizadas)
                {
                    // Each transaction is turned into an annotation-shaped DTO. A null IdOrigem
                    // becomes 0, and Texto joins Transacao and Descricao with one space, e.g.
                    // "ALTERAÇÃO" and "valor" give "ALTERAÇÃO valor".
                    AnotacaoDTO dto = new AnotacaoDTO()
                    {
                        DataDeCriacao = transacao.DataEHora,
                        Id = transacao.Id,
                        IdObjeto = transacao.IdOrigem.GetValueOrDefault(),
                        NomeDoUsuario = transacao.NomeDoUsuario,
                        Texto = $"{transacao.Transacao} {transacao.Descricao}",
                        Timestamp = transacao.TimeStamp
                    };

                    anotacoes.Add(dto);
                }

                // Sorts by creation date, then Id as a tie-breaker. An annotation with Id 5 and a
                // transaction with Id 3, both at 10:00, come out with the transaction first. Ids
                // from the two sources share one field.
                return anotacoes.OrderBy(a => a.DataDeCriacao)
                                .ThenBy(a => a.Id)
                                .ToList();
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Loads a single annotation by id; read only.
        /// </summary>
        public AnotacaoDTO ConsultaAnotacao(string sessionId, int idAnotacao)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);

                return new DataAccess.Reader.AnotacaoReader()
                                            .ConsultaAnotacao(idAnotacao);
            }
            finally {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }            
        }

        /// <summary>
        /// Creates (Id 0) or updates an existing annotation, throwing inside the transaction if the
        /// id is not found. Unlike template saves, no audit entry is recorded.
        /// </summary>
        public IdentificadorDTO SalvaAnotacao(string sessionId, AnotacaoDTO anotacaoDTO)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                DataAccess.Context.Repositorio repositorio = new DataAccess.Context.Repositorio();

                Domain.Anotacoes.AnotacaoBO bo = anotacaoDTO.Id == 0 ? new Domain.Anotacoes.AnotacaoBO() :
                                                                       repositorio.Anotacoes.ConsultaAnotacao(anotacaoDTO.Id);
                if (bo == null)
                    throw new Exception("Anotação não encontrada!");

                // The repository is attached before Atualiza, as in SalvaModeloDeEmail.
                bo.Repositorio = repositorio;
                bo.Atualiza(anotacaoDTO);

                repositorio.Anotacoes.SalvaAnotacao(bo);
                repositorio.SubmitChanges();

                DataAccess.Context.WorkingUnit.CommitTransaction();

                return bo.Identificador;
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Deletes an annotation by id and submits the change inside a transaction. No audit entry
        /// is written.
        /// </summary>
        public void ExcluiAnotacao(string sessionId, int idAnotacao)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                DataAccess.Context.Repositorio repositorio = new DataAccess.Context.Repositorio();

                repositorio.Anotacoes.ExcluiAnotacao(idAnotacao);
                repositorio.SubmitChanges();

                DataAccess.Context.WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Builds an email from a stored annotation, sends it, then saves the annotation back, all
        /// within one transaction.
        /// </summary>
        public void EnviaAnotacaoPorEmail(string sessionId, int idAnotacao, int idContaDeEmail, string destinatarios)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                DataAccess.Context.Repositorio repositorio = new DataAccess.Context.Repositorio();

                Domain.Anotacoes.AnotacaoBO bo = repositorio.Anotacoes.ConsultaAnotacao(idAnotacao);

                // A missing annotation throws before any email is built or sent.
                if (bo == null)
                    throw new Exception("Anotação não encontrada!");

                bo.Repositorio = repositorio;

                // CriaEmail receives the email account id and the destinatarios string exactly as
                // passed in.
                Infra.Email.ParametrosParaEMail parametrosEnvio = bo.CriaEmail(idContaDeEmail, destinatarios);

                // The email is sent before SubmitChanges and commit. If a later step fails, the
                // database changes roll back but the email already sent stays sent.
                new Infra.Email.EmailSender().Send(parametrosEnvio);

                // The business object is saved after sending, so whatever state it holds at this
                // point is persisted in the same transaction.
                repositorio.Anotacoes.SalvaAnotacao(bo);

                repositorio.SubmitChanges();

                DataAccess.Context.WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads the equivalences of one domain; read only.
        /// </summary>
        public EquivalenciasDTO ListaEquivalencias(string sessionId, string dominio)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                
                return new EquivalenciaRepository().ListaEquivalencias(dominio);
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a set of equivalences inside one transaction, rolling back and rethrowing on any
        /// error.
        /// </summary>
        public void SalvaEquivalencias(string sessionId, EquivalenciasDTO equivalencias)
        {
            DataAccess.Context.SessionController.ValidateSession(sessionId);

            try
            {
                DataAccess.Context.WorkingUnit.Init(sessionId);
                DataAccess.Context.WorkingUnit.StartTransaction();

                new EquivalenciaRepository().SalvaEquivalencias(equivalencias);

                DataAccess.Context.WorkingUnit.CommitTransaction();
            }
            catch (Exception)
            {
                DataAccess.Context.WorkingUnit.RollbackTransaction();
                throw;
            }
            finally
            {
                DataAccess.Context.WorkingUnit.FinalizeWork();
            }
        }

    }
}
