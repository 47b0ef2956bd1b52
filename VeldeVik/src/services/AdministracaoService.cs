/*
 * Carries out the administrative operations of the service layer: users and profiles, permissions
 * by functionality and their versions, system parameters, document types, shared-document folders
 * and files, tags, version bulletins, e-mail templates, and per-user access to current accounts,
 * storage locations and farms. Every public method first calls SessionController.ValidateSession,
 * then runs WorkingUnit.Init inside a try whose finally calls WorkingUnit.FinalizeWork. Each
 * method that changes data also calls StartTransaction right after Init and, in a catch, rolls
 * back and rethrows. Most of them record an audit entry through TransacaoRealizadaService before
 * CommitTransaction. Some writes also null out a cached collection held by CacheProvider for the
 * current database, so later reads stop using pre-change data.
 */
using DataAccess.Context;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Infra.Type;
using BusinessObjects.manager;
using BusinessObjects.service;
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Cache;
using DataTransfer.Proxy;
namespace VeldeVik.services
{
    /// <summary>
    /// The class has no fields, so methods share nothing but the session id they receive.
    /// Repositories, readers and managers are created inside the try, only after WorkingUnit.Init,
    /// and are not kept between calls.
    /// </summary>
    public class AdministracaoService : IAdministracaoService
    {
        /// <summary>
        /// Returns the interface elements through ElementoDeInterfaceRepository, with no
        /// transaction because nothing is written.
        /// </summary>
        public IEnumerable<ElementoDeInterfaceDTO> ListaElementosDeInterface(string sessionId)
        {
            // Validation runs outside the try, so an invalid session throws before Init and never
            // reaches FinalizeWork. Every method repeats this order.
            SessionController.ValidateSession(sessionId);

            try
            {
                // Init is inside the try so the finally always pairs it with FinalizeWork, even
                // when the repository call throws.
                WorkingUnit.Init(sessionId);

                return new ElementoDeInterfaceRepository().ListaElementos();
            }
            finally
            {
                // The return expression has already been evaluated when this finally block runs,
                // on success as well as on failure.
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only query that returns the permission tree grouped by profile, built by
        /// PermissoesPorPerfilReader.
        /// </summary>
        public PermissoesPorPerfilDTO ConsultaArvoreDePermissoesPorPerfil(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissoesPorPerfilReader()
                    .Consulta();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Read-only counterpart that returns the permission tree grouped by functionality, built
        /// by PermissoesPorFuncionalidadeReader.
        /// </summary>
        public PermissoesPorFuncionalidadeDTO ConsultaArvoreDePermissoesPorFuncionalidade(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissoesPorFuncionalidadeReader()
                    .Consulta();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the functionality permissions of the profile idPerfil.
        /// ConsultaPermissoesEPreferencias uses the same reader method for the caller's own
        /// profile.
        /// </summary>
        public List<PermissaoPorFuncionalidadeDTO> ListaPermissoesDoPerfil(string sessionId, int idPerfil)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissaoPorFuncionalidadeReader()
                    .ListaPermissoes(idPerfil);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves permissions as a new version instead of editing rows in place. It inserts a
        /// version stamped with the current time and the caller's user id, builds the permission
        /// set from the DTO against that version, and inserts the set.
        /// RevertePermissoesPorFuncionalidade undoes the newest such version.
        /// </summary>
        public void SalvaPermissoesPorFuncionalidade(string sessionId, PermissoesPorFuncionalidadeDTO permissoesDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                // The transaction covers both SubmitChanges calls, so a failure after the version
                // is written also removes the version.
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The caller's user supplies IdUsuario for the version and IdPerfil for the
                // self-lockout check further down.
                var usuario = SessionController.GetSession(sessionId).Usuario;

                // DateTime.Now is server local time. The Repositorio is set so the new version
                // object works with the same repository that inserts it.
                var versao = new VersaoDePermissaoPorFuncionalidadeBO() 
                { 
                    DataEHora = DateTime.Now, 
                    IdUsuario = usuario.Id, 
                    Repositorio = repositorio 
                };

                repositorio.VersoesDePermissoesPorFuncionalidade.IncluiVersao(versao);
                // The version is written before the permissions are built from it, so the rows
                // created by PermissaoPorFuncionalidadeBuilder come after the version they belong
                // to.
                repositorio.SubmitChanges();

                var permissoes = new PermissaoPorFuncionalidadeBuilder()
                    .Cria(versao, permissoesDTO);

                // The new set must keep interface element 17 for the caller's own profile. The
                // exception message links this element to managing these permissions. Example: the
                // caller has IdPerfil 3 and the DTO leaves out element 17 for profile 3. Any
                // returns false, the exception is thrown, and the catch rolls back the version
                // that was already submitted.
                if (!permissoes.Any(p => p.IdElementoDeInterface == 17 && p.IdPerfil == usuario.IdPerfil))
                    throw new Exception("Não é permitido remover a função de gerenciamento de permissões por funcionalidade do próprio perfil!");

                // Every permission in the set is inserted, which is why each save produces a full
                // snapshot under the new version.
                repositorio.PermissoesPorFuncionalidade.IncluiPermissoes(permissoes);
                repositorio.SubmitChanges();

                // The audit entry stores the version id, not a permission id, with the INCLUSÃO
                // action.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERMISSÕES POR FUNCIONALIDADE", "INCLUSÃO", versao.Id);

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
        /// Reads one permission, identified by profile and interface element, through
        /// PermissaoPorFuncionalidadeReader.
        /// </summary>
        public PermissaoPorFuncionalidadeDTO ConsultaPermissao(string sessionId, int idPerfil, int idElementoDeInterface)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissaoPorFuncionalidadeReader().ConsultaPermissao(idPerfil, idElementoDeInterface);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reverts by deleting the version that ConsultaUltimaVersao returns, together with its
        /// permissions. Whatever version the repository then reports as latest takes its place.
        /// </summary>
        public void RevertePermissoesPorFuncionalidade(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var versao = repositorio.VersoesDePermissoesPorFuncionalidade.ConsultaUltimaVersao();

                // An empty version table ends the revert with an exception instead of deleting
                // anything.
                if (versao == null)
                    throw new Exception("Versão não encontrada!");

                // A version without a user id is refused with the message that no earlier versions
                // exist. Versions written by SalvaPermissoesPorFuncionalidade always carry the
                // caller's id, so a null user id only comes from a version not written by that
                // method.
                if (versao.IdUsuario == null)
                    throw new Exception("Não há versões anteriores!");

                // The permissions are deleted before their version, child rows first, and both
                // deletes go out in a single SubmitChanges inside the transaction.
                repositorio.PermissoesPorFuncionalidade.ExcluiPermissoes(versao.Id);
                repositorio.VersoesDePermissoesPorFuncionalidade.ExcluiVersao(versao.Id);
                repositorio.SubmitChanges();

                // The audit entry keeps the id of the removed version, with the action EXCLUSÃO.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERMISSÕES POR FUNCIONALIDADE", "EXCLUSÃO", versao.Id);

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
        /// Lists every user through UsuarioReader, without any filter.
        /// </summary>
        public List<UsuarioDTO> ListaUsuarios(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new UsuarioReader().ListaUsuarios();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the active users of company idEmpresa who hold permission for interface element
        /// idElementoDeInterface. The filtering happens inside UsuarioReader.
        /// </summary>
        public List<UsuarioDTO> ListaUsuariosAtivosComPermissao(string sessionId, int idEmpresa, int idElementoDeInterface)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new UsuarioReader().ListaUsuariosAtivosComPermissao(idEmpresa, idElementoDeInterface);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one user by id through UsuarioReader.
        /// </summary>
        public UsuarioDTO ConsultaUsuario(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new UsuarioReader().ConsultaUsuario(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Creates a user when usuarioDTO.Id is 0 and updates the stored user otherwise. It returns
        /// the Identificador of the saved business object.
        /// </summary>
        public IdentificadorDTO SalvaUsuario(string sessionId, UsuarioDTO usuarioDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // A non-zero id that matches no user comes back null and is rejected just below,
                // before any change is made.
                var usuario = usuarioDTO.Id == 0 ? new UsuarioBO() : repositorio.Usuarios.Consulta(usuarioDTO.Id);

                if (usuario == null)
                    throw new Exception("Usuário não encontrado!");

                // The repository is attached before Atualiza, so the update runs with the same
                // repository that saves the user afterwards.
                usuario.Repositorio = repositorio;
                usuario.Atualiza(usuarioDTO);

                repositorio.Usuarios.SalvaUsuario(usuario);
                repositorio.SubmitChanges();

                // License validation runs after the user is submitted but before the commit. If it
                // throws, the catch rolls back the new or changed user.
                new LicencaController().Valida();

                // The action comes from usuarioDTO.Id, which stays 0 for a new user. The recorded
                // id comes from usuario.Id, read after SubmitChanges.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "USUÁRIOS", usuarioDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", usuario.Id);

                WorkingUnit.CommitTransaction();

                // Identificador is read after the commit, once the save has finished.
                return usuario.Identificador;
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
        /// Deletes the user id and records the deletion in the audit log.
        /// </summary>
        public void ExcluiUsuario(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // Self-deletion is refused by comparing id with the session user's id. Example: a
                // session user with Id 5 calling with id 5 gets the exception, and the transaction
                // is rolled back with nothing written.
                if (id == SessionController.GetSession(sessionId).Usuario.Id)
                    throw new Exception("A auto exclusão não é permitida!");

                repositorio.Usuarios.ExcluiUsuario(id);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService()
                    .Salva(sessionId, "USUÁRIOS", "EXCLUSÃO", id);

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
        /// Loads the user idUsuario, has UsuarioBO.AlteraSenha apply novaSenha, saves the user and
        /// records a password-change audit entry.
        /// </summary>
        public void AlteraSenhaDeUsuario(string sessionId, int idUsuario, string novaSenha)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var usuario = repositorio.Usuarios.Consulta(idUsuario);

                if (usuario == null)
                    throw new Exception("Usuário não encontrado!");

                // The repository is attached before AlteraSenha, following the same order as
                // SalvaUsuario.
                usuario.Repositorio = repositorio;
                usuario.AlteraSenha(novaSenha);

                repositorio.Usuarios.SalvaUsuario(usuario);
                repositorio.SubmitChanges();

                // The audit entry records the action and the user id. novaSenha is not passed to
                // it.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "USUÁRIOS", "ALTERAÇÃO DE SENHA", idUsuario);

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
        /// Lists the profiles through PerfilReader.
        /// </summary>
        public List<PerfilDTO> ListaPerfis(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PerfilReader()
                    .ListaPerfis();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one profile by id through PerfilReader.
        /// </summary>
        public PerfilDTO ConsultaPerfil(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PerfilReader().ConsultaPerfil(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Same flow as SalvaUsuario for profiles: Id 0 creates a PerfilBO, and any other id loads
        /// the stored profile or throws if it is missing. No license check takes part here.
        /// </summary>
        public IdentificadorDTO SalvaPerfil(string sessionId, PerfilDTO perfilDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var perfil = perfilDTO.Id == 0 ? new PerfilBO() : repositorio.Perfis.ConsultaPerfil(perfilDTO.Id);

                if (perfil == null)
                    throw new Exception("PerfilEntity não encontrado!");

                perfil.Repositorio = repositorio;
                perfil.Atualiza(perfilDTO);

                repositorio.Perfis.SalvaPerfil(perfil);
                repositorio.SubmitChanges();

                // The action comes from the incoming DTO id. The recorded id is the profile's id
                // after SubmitChanges.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERFIS DE USUÁRIOS", perfilDTO.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO", perfil.Id);

                WorkingUnit.CommitTransaction();
            
                return perfil.Identificador;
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
        /// Deletes the profile through the repository, then records EXCLUSÃO with idPerfil, all
        /// inside one transaction.
        /// </summary>
        public void ExcluiPerfil(string sessionId, int idPerfil)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                repositorio.Perfis.ExcluiPerfil(idPerfil);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERFIS DE USUÁRIOS", "EXCLUSÃO", idPerfil);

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
        /// Reads one system parameter by id.
        /// </summary>
        public ParametroDeSistemaDTO ConsultaParametroDeSistema(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ParametroDeSistemaReader()
                    .ConsultaParametro(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one system parameter by name, using the string overload of ConsultaParametro.
        /// </summary>
        public ParametroDeSistemaDTO ConsultaParametroDeSistemaPorNome(string sessionId, string nome)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ParametroDeSistemaReader()
                    .ConsultaParametro(nome);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists every system parameter through ParametroDeSistemaReader.
        /// </summary>
        public List<ParametroDeSistemaDTO> ListaParametrosDeSistema(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ParametroDeSistemaReader()
                    .ListaParametros();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Updates the value of a parameter. The parameter is found by parametroDTO.Nome, not by
        /// its Id, and parametroDTO.Id is used only for the audit entry and the returned
        /// identifier.
        /// </summary>
        public IdentificadorDTO SalvaParametroDeSistema(string sessionId, ParametroDeSistemaDTO parametroDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // The lookup bypasses the cache, so the value that gets changed is the stored row
                // and not a cached copy.
                var parametro = repositorio.ParametrosDeSistema.ConsultaParametroSemUsarCache(parametroDTO.Nome);

                if (parametro == null)
                    throw new Exception("Parâmetro não encontrado!");

                parametro.Repositorio = repositorio;
                // Only Valor is taken from the DTO. Other DTO fields do not reach the stored
                // parameter.
                parametro.AtualizaValor(parametroDTO.Valor);

                repositorio.ParametrosDeSistema.SalvaParametro(parametro);
                repositorio.SubmitChanges();

                new TransacaoRealizadaService()
                    .Salva(sessionId, "PARÂMETROS DE SISTEMA", "ALTERAÇÃO", parametroDTO.Id);

                WorkingUnit.CommitTransaction();

                // The cached parameter list for this database is dropped only after the commit, so
                // a rolled-back save leaves the cache as it was.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);

                if (cache.ParametrosDeSistema != null)
                    cache.ParametrosDeSistema = null;

                // The identifier is built from the incoming DTO's Id and TimeStamp, not from the
                // saved object.
                return new IdentificadorDTO(parametroDTO.Id, parametroDTO.TimeStamp);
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
        /// Saves the tax-withholding parameters in one repository call and records a single audit
        /// entry with id 0 and a descriptive text in place of a record id.
        /// </summary>
        public void SalvaParametrosDasRetencoesDeImpostos(string sessionId, ParametrosDasRetencoesDeImpostosDTO parametros)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                new ParametroDeSistemaRepository().SalvaParametrosDasRetencoesDeImpostos(parametros);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "PARÂMETROS DE SISTEMA", "ALTERAÇÃO", 0, "Parametros das retenções de impostos");

                // Here the cache key comes from the open connection's database name, and the cache
                // is cleared before the commit. A commit that fails therefore still leaves the
                // parameter cache emptied.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);

                if (cache.ParametrosDeSistema != null)
                    cache.ParametrosDeSistema = null;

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
        /// Updates a parameter by name and returns its TimeStamp, read after the commit, so the
        /// caller gets the parameter's TimeStamp as it stands after the save.
        /// </summary>
        public Byte[] AtualizaParametroDeSistema(string sessionId, string nome, string valor)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);
                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // Like SalvaParametroDeSistema, the lookup skips the cache. A name that matches no
                // parameter throws, and the transaction rolls back.
                var parametro = repositorio.ParametrosDeSistema.ConsultaParametroSemUsarCache(nome);

                if (parametro == null)
                    throw new Exception("Parâmetro não encontrado!");

                parametro.AtualizaValor(valor);

                repositorio.ParametrosDeSistema.SalvaParametro(parametro);
                repositorio.SubmitChanges();

                // The new Valor goes into the audit entry as its description, next to the
                // parameter's own id.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "PARÂMETROS DE SISTEMA", "ALTERAÇÃO", parametro.Id, parametro.Valor);

                WorkingUnit.CommitTransaction();

                // As in SalvaParametroDeSistema, the cached parameter list is cleared only after
                // the commit has succeeded.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.DatabaseName);

                if (cache.ParametrosDeSistema != null)
                    cache.ParametrosDeSistema = null;

                return parametro.TimeStamp;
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
        /// Reads one document type by id through TipoDeDocumentoManager.
        /// </summary>
        public Domain.entity.TipoDeDocumento ConsultaTipoDeDocumento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TipoDeDocumentoManager().Consulta(id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the document types through TipoDeDocumentoManager.
        /// </summary>
        public IEnumerable<Domain.entity.TipoDeDocumento> ListaTiposDeDocumentos(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TipoDeDocumentoManager().Lista();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a document type and returns it as re-read from the manager, not the argument
        /// object.
        /// </summary>
        public Domain.entity.TipoDeDocumento SalvaTipoDeDocumento(string sessionId, Domain.entity.TipoDeDocumento tipoDeDocumento)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                // The action is decided before Salva, while a new record's Id is still 0.
                var acaoCrud = tipoDeDocumento.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                var manager = new TipoDeDocumentoManager();

                manager.Salva(tipoDeDocumento);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "TIPO DE DOCUMENTO", acaoCrud, tipoDeDocumento.Id);

                // The re-read happens inside the transaction, after the audit entry, using the Id
                // as it stands after Salva.
                tipoDeDocumento = manager.Consulta(tipoDeDocumento.Id);

                WorkingUnit.CommitTransaction();

                return tipoDeDocumento;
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
        /// Returns true whenever it returns at all. Failures reach the caller as exceptions after
        /// the rollback, so it never returns false.
        /// </summary>
        public Boolean ExcluiTipoDeDocumento(string sessionId, int id)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new TipoDeDocumentoManager().Exclui(id);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "TIPO DE DOCUMENTO", "EXCLUSÃO", id);

                WorkingUnit.CommitTransaction();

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

        /// <summary>
        /// Lists the folders returned for the session user's id, which is the same list
        /// ListaArquivos checks against.
        /// </summary>
        public List<PastaProxy> ListaPastas(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PastaRepository().ListaPastas(SessionController.GetSession(sessionId).Usuario.Id);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one folder by idPasta. Unlike ListaArquivos, it does not compare the id with the
        /// session user's folder list.
        /// </summary>
        public PastaDTO ConsultaPasta(string sessionId, int idPasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PastaRepository().ConsultaPasta(idPasta);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a folder and returns the same DTO instance. The action is decided from pasta.Id
        /// before Salva, and the audit entry reads pasta.Id after it.
        /// </summary>
        public PastaDTO SalvaPasta(string sessionId, PastaDTO pasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var acaoCrud = pasta.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new PastaRepository().Salva(pasta);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", acaoCrud, pasta.Id);

                WorkingUnit.CommitTransaction();

                return pasta;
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
        /// Deletes the folder and records EXCLUSÃO under the document-sharing audit area.
        /// </summary>
        public void ExcluiPasta(string sessionId, int idPasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new PastaRepository().Exclui(idPasta);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", "EXCLUSÃO", idPasta);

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
        /// Returns the default folder permissions, with no dependence on the session user.
        /// </summary>
        public List<PastaDTO.Permissao> ListaPermissoesPadraoDePasta(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PastaRepository().ListaPermissoesPadrao();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the files of a folder only if that folder is in the session user's folder list.
        /// Example: the user sees folders 4 and 9, so idPasta 7 throws and no files are read.
        /// </summary>
        public List<ArquivoDTO> ListaArquivos(string sessionId, int idPasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                // ToDictionary keyed by folder Id throws if the list holds the same Id twice. Only
                // the keys are used afterwards.
                var idsPastas = new PastaRepository().
                    ListaPastas(SessionController.GetSession(sessionId).Usuario.Id).
                    ToDictionary(p => p.Id);

                if (!idsPastas.ContainsKey(idPasta))
                    throw new Exception("Pasta inexistente ou não autorizada!");

                return new ArquivosReader().ListaArquivos(idPasta);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists files by their ids through ArquivosReader, with no check against the user's
        /// folders.
        /// </summary>
        public List<ArquivoDTO> ListaArquivosUsandoId(string sessionId, IEnumerable<Int32> idsArquivos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArquivosReader().ListaArquivos(idsArquivos);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one file by id through ArquivosReader.
        /// </summary>
        public ArquivoDTO ConsultaArquivo(string sessionId, int idArquivo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArquivosReader().ConsultaArquivo(idArquivo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads the properties of a shared document by file id, through
        /// ArquivosReader.ConsultaPropriedades.
        /// </summary>
        public PropriedadesDeDocumentoCompartilhadoDTO ConsultaPropriedadesDeDocumentoCompartilhado(string sessionId, int idArquivo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ArquivosReader().ConsultaPropriedades(idArquivo);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves one file and returns its Id and TimeStamp read after Salva. The action is decided
        /// before Salva, while a new file's Id is 0.
        /// </summary>
        public IdentificadorDTO SalvaArquivo(string sessionId, ArquivoDTO arquivo)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var acaoCrud = arquivo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new ArquivoRepository().Salva(arquivo);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", acaoCrud, arquivo.Id);

                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(arquivo.Id, arquivo.TimeStamp);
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
        /// Saves a batch of files and records one audit entry per file. Audit entries are created
        /// before the save, because the action depends on the original Id, and completed
        /// afterwards, because a new file's Id is only known then.
        /// </summary>
        public List<IdentificadorDTO> SalvaArquivos(string sessionId, IEnumerable<ArquivoDTO> arquivos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                // db is read once, here, only to decide whether a connection start time exists in
                // the loop below.
                var db = WorkingUnit.GetDb();

                var session = SessionController.GetSession(sessionId);

                // Each Par pairs a file with its own audit entry, so the second loop can copy the
                // saved Id into the matching entry.
                var pares = new List<Par>();

                var transacaoRealizadaFactory = new TransacaoRealizadaFactory();

                // pares keeps the objects from this enumeration. The Ids read in the second loop
                // match the saved files only when arquivos yields the same instances each time, as
                // a list or array does.
                foreach (var arquivo in arquivos)
                {
                    var acaoCrud = arquivo.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                    // The interval measures time since the connection started. Example: a
                    // connection opened 1.5 seconds earlier gives 00:00:01.5. With no db, both
                    // operands are DateTime.Now, so the interval is about zero.
                    var intervaloDeTempo = DateTime.Now.Subtract(db == null ? DateTime.Now : WorkingUnit.GetDb().InicioDaConexao);

                    var transacaoRealizadaDTO = transacaoRealizadaFactory.Cria(session, "COMPARTILHAMENTO DE DOCUMENTOS", 
                        acaoCrud, arquivo.Id, intervaloDeTempo);

                    pares.Add(new Par(arquivo, transacaoRealizadaDTO));
                }

                // All files are saved in a single repository call, between the two loops.
                new ArquivoRepository().Salva(arquivos);

                var transacoesRealizadas = new List<TransacaoRealizadaDTO>();
                var identificadores = new List<IdentificadorDTO>();

                foreach (var par in pares)
                {
                    var arquivo = par.Objeto1 as ArquivoDTO;
                    var transacaoRealizadaDTO = par.Objeto2 as TransacaoRealizadaDTO;

                    // New files had Id 0 when their audit entries were created. This replaces it
                    // with the Id assigned by the save.
                    transacaoRealizadaDTO.IdOrigem = arquivo.Id;

                    transacoesRealizadas.Add(transacaoRealizadaDTO);

                    identificadores.Add(new IdentificadorDTO(arquivo.Id, arquivo.TimeStamp));
                }

                // The audit entries are written in one batch, after the files and before the
                // commit, so a failure here also rolls back the files.
                new TransacaoRealizadaRepository().Salva(transacoesRealizadas);

                WorkingUnit.CommitTransaction();

                return identificadores;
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
        /// Deletes the listed files and records a single audit entry that receives the whole id
        /// list.
        /// </summary>
        public void ExcluiArquivos(string sessionId, IEnumerable<Int32> idsArquivos)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new ArquivoRepository().Exclui(idsArquivos);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", "EXCLUSÃO", idsArquivos);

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
        /// Saves the properties of a shared document and returns its Id and TimeStamp, read after
        /// the save.
        /// </summary>
        public IdentificadorDTO SalvaPropriedadesDeDocumentoCompartilhado(string sessionId, PropriedadesDeDocumentoCompartilhadoDTO propriedades)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new ArquivoRepository().Salva(propriedades);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", "ALTERAÇÃO", propriedades.Id);

                WorkingUnit.CommitTransaction();

                return new IdentificadorDTO(propriedades.Id, propriedades.TimeStamp);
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
        /// Moves the listed files to folder idPasta. The audit entry is recorded without any record
        /// id.
        /// </summary>
        public void AlteraPastaDeDocumentosCompartilhados(string sessionId, IEnumerable<Int32> idsArquivos, int idPasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new ArquivoRepository().AlteraPasta(idsArquivos, idPasta);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", "ALTERAÇÃO");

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
        /// Moves existing files to a new origin by copying each file once per id in idsOrigens and
        /// then deleting the original. Example: 2 files and 3 origins give 6 inserted copies and 2
        /// deletions. An empty idsOrigens deletes the files without making any copy.
        /// </summary>
        public void ReanexaArquivos(string sessionId, IEnumerable<Int32> idsArquivos, string origem, List<Int32> idsOrigens, int idPasta)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var arquivos = repositorio.Arquivos.Lista(idsArquivos);

                foreach (var arquivo in arquivos)
                {
                    foreach (var idOrigem in idsOrigens)
                    {
                        // Clearing Id and TimeStamp makes each clone a new record, not an update
                        // of the file it was copied from.
                        var clone = arquivo.Clona();

                        clone.Id = 0;
                        clone.TimeStamp = null;

                        clone.IdOrigem = idOrigem;
                        clone.IdPasta = idPasta;

                        clone.Origem = origem;

                        repositorio.Arquivos.Salva(clone);
                    }

                    // The original is deleted after all of its clones have been queued, and
                    // everything goes out in a single SubmitChanges.
                    repositorio.Arquivos.Exclui(arquivo.Id);
                }

                repositorio.SubmitChanges();

                // One audit entry covers all the moved files, with a fixed descriptive text.
                new TransacaoRealizadaService()
                    .Salva(sessionId, "COMPARTILHAMENTO DE DOCUMENTOS", "ALTERAÇÃO", idsArquivos, "Anexado a NF");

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
        /// Lists the version bulletins through BoletimDeVersaoReader.
        /// </summary>
        public List<BoletimDeVersaoDTO> ListaBoletinsDeVersoes(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new BoletimDeVersaoReader()
                    .ListaBoletins();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Marks bulletins as viewed by the session user. The bulletins already viewed are read
        /// first and handed to the repository along with idsBoletins. No audit entry is written.
        /// </summary>
        public void RegistraVisualizacaoDeBoletinsDeVersao(string sessionId, List<int> idsBoletins)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var idUsuario = SessionController.GetSession(sessionId).Usuario.Id;

                var boletins = new BoletimDeVersaoReader()
                    .ListaBoletinsVisualizados(idUsuario);

                new BoletimDeVersaoRepository()
                    .RegistraVisualizacaoDeBoletins(idUsuario, idsBoletins, boletins);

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
        /// Gathers, in one call, the session user's profile permissions, the user's preferences and
        /// every interface element. The user comes from ConsultaUsuarioDaSessao, not from a
        /// parameter.
        /// </summary>
        public PermissoesEPreferenciasDTO ConsultaPermissoesEPreferencias(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                var repositorio = new Repositorio();

                var usuario = repositorio.Usuarios.ConsultaUsuarioDaSessao();

                return new PermissoesEPreferenciasDTO() 
                { 
                    Permissoes = new PermissaoPorFuncionalidadeReader().ListaPermissoes(usuario.IdPerfil),
                    Preferencias = new PreferenciaDeUsuarioRepository().ListaPreferencias(usuario.Id), 
                    ElementosDeInterface = new ElementoDeInterfaceRepository().ListaElementos()  
                };
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Removes the whole cache entry of the current database, keyed by the connection's
        /// database name, rather than a single collection. No transaction is opened.
        /// </summary>
        public void AtualizaCache(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                CacheProvider.RemoveCache(WorkingUnit.GetDb().Connection.Database);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the tags as DTOs.
        /// </summary>
        public List<TagDTO> ListaTags(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TagRepository().ListaTags();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the tags as proxy objects, not DTOs, through TagRepository.ListaTagsProxy.
        /// </summary>
        public List<TagProxy> ListaTagsProxy(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TagRepository().ListaTagsProxy();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Reads one tag by id through TagRepository.
        /// </summary>
        public TagDTO ConsultaTag(string sessionId, int idTag)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new TagRepository().ConsultaTag(idTag);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Saves a tag and returns the same instance. The action is decided before SalvaTag while a
        /// new tag's Id is 0, and the audit entry reads tag.Id afterwards.
        /// </summary>
        public TagDTO SalvaTag(string sessionId, TagDTO tag)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var acaoCrud = tag.Id == 0 ? "INCLUSÃO" : "ALTERAÇÃO";

                new TagRepository().SalvaTag(tag);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "TAGS", acaoCrud, tag.Id);

                WorkingUnit.CommitTransaction();

                return tag;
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
        /// Deletes the tag and records EXCLUSÃO with its id.
        /// </summary>
        public void ExcluiTag(string sessionId, int idTag)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                new TagRepository().ExcluiTag(idTag);

                new TransacaoRealizadaService()
                    .Salva(sessionId, "TAGS", "EXCLUSÃO", idTag);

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
        /// Lists the e-mail templates through ModeloDeEmailReader.
        /// </summary>
        public List<ModeloDeEmailDTO> ListaModelosDeEmail(string sessionId)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new ModeloDeEmailReader().ListaModelos();
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the storage-location permissions of user idUsuario, which may be a user other than
        /// the caller.
        /// </summary>
        public PermissoesDeAcessoALocaisDeArmazenagemDTO ListaPermissoesDeAcessoALocaisDeArmazenagem(string sessionId, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissoesDeAcessoALocaisDeArmazenagemReader().ListaPermissoes(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the current-account permissions of user idUsuario through its reader.
        /// </summary>
        public PermissoesDeAcessoAContasCorrentesDTO ListaPermissoesDeAcessoAContasCorrentes(string sessionId, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissoesDeAcessoAContasCorrentesReader().ListaPermissoes(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Lists the farm access permissions of user idUsuario. No matching save method exists in
        /// this class.
        /// </summary>
        public PermissoesDeAcessoAGranjasDTO ListaPermissoesDeAcessoAGranjas(string sessionId, int idUsuario)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                return new PermissoesDeAcessoAGranjasReader().ListaPermissoes(idUsuario);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Replaces a user's current-account permissions with the accounts marked as allowed in the
        /// DTO. Existing permission objects are reused when the DTO points to them, and new ones
        /// are created for the rest.
        /// </summary>
        public void SalvaPermissoesDeAcessoAContasCorrentes(string sessionId, PermissoesDeAcessoAContasCorrentesDTO permissoesDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                // Existing permissions are keyed by their Id. A duplicate Id would make
                // ToDictionary throw.
                var permissoesJaAssociadas = repositorio.PermissoesDeAcessoAContasCorrentes.ListaPermissoesDoUsuario(permissoesDTO.IdUsuario).
                    ToDictionary(p => p.Id);

                // The existing permissions are associated with this repository before being reused
                // in the list handed to SalvaPermissoesDoUsuario.
                repositorio.Associa(permissoesJaAssociadas.Values);

                var permissoesASeremSalvas = new List<PermissaoDeAcessoAContaCorrenteBO>();

                // Accounts with IsAcessoPermitido false are left out, so their permissions are
                // absent from the list handed to the repository.
                foreach (var contaCorrente in permissoesDTO.ContasCorrentes.Where(u => u.IsAcessoPermitido))
                {
                    PermissaoDeAcessoAContaCorrenteBO permissao;

                    // An IdPermissao that is null, or that is not one of the user's existing
                    // permissions, leads to a new object. Example: existing {10: account 1}; DTO
                    // entries account 1 with IdPermissao 10 and account 3 with null give the list
                    // [existing 10, new account 3].
                    if (contaCorrente.IdPermissao == null || !permissoesJaAssociadas.ContainsKey(contaCorrente.IdPermissao.Value))
                    {
                        permissao = new PermissaoDeAcessoAContaCorrenteBO();

                        permissao.IdContaCorrente      = contaCorrente.IdContaCorrente;
                        permissao.IdUsuario            = permissoesDTO.IdUsuario;
                        permissao.Repositorio          = repositorio;
                    }
                    else permissao = permissoesJaAssociadas[contaCorrente.IdPermissao.Value];

                    permissoesASeremSalvas.Add(permissao);
                }

                // The repository receives the user id and the full allowed list in a single call.
                repositorio.PermissoesDeAcessoAContasCorrentes.SalvaPermissoesDoUsuario(permissoesDTO.IdUsuario, permissoesASeremSalvas);
                repositorio.SubmitChanges();

                // The cached current accounts are dropped before the audit entry and the commit.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);

                if (cache.ContasCorrentes != null)
                    cache.ContasCorrentes = null;

                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERMISSÕES DE USUÁRIO DE ACESSO A CONTAS CORRENTES", "ALTERAÇÃO", permissoesDTO.IdUsuario);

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
        /// Same flow as SalvaPermissoesDeAcessoAContasCorrentes, applied to storage locations:
        /// existing permissions are reused by IdPermissao, new ones are created for the rest, and
        /// the cached storage locations are cleared.
        /// </summary>
        public void SalvaPermissoesDeAcessoALocaisDeArmazenagem(string sessionId, PermissoesDeAcessoALocaisDeArmazenagemDTO permissoesDTO)
        {
            SessionController.ValidateSession(sessionId);

            try
            {
                WorkingUnit.Init(sessionId);

                WorkingUnit.StartTransaction();

                var repositorio = new Repositorio();

                var permissoesJaAssociadas = repositorio.PermissoesDeAcessoALocaisDeArmazenagem.ListaPermissoesDoUsuario(permissoesDTO.IdUsuario).
                    ToDictionary(p => p.Id);

                repositorio.Associa(permissoesJaAssociadas.Values);

                var permissoesASeremSalvas = new List<PermissaoDeAcessoALocalDeArmazenagemBO>();

                // Only locations marked as allowed reach the list. An unknown or null IdPermissao
                // produces a new permission for that location and user.
                foreach (var local in permissoesDTO.LocaisDeArmazenagem.Where(u => u.IsAcessoPermitido))
                {
                    PermissaoDeAcessoALocalDeArmazenagemBO permissao;

                    if (local.IdPermissao == null || !permissoesJaAssociadas.ContainsKey(local.IdPermissao.Value))
                    {
                        permissao = new PermissaoDeAcessoALocalDeArmazenagemBO();

                        permissao.IdLocalDeArmazenagem = local.IdLocalDeArmazenagem;
                        permissao.IdUsuario            = permissoesDTO.IdUsuario;
                        permissao.Repositorio          = repositorio;
                    }
                    else permissao = permissoesJaAssociadas[local.IdPermissao.Value];

                    permissoesASeremSalvas.Add(permissao);
                }

                repositorio.PermissoesDeAcessoALocaisDeArmazenagem.SalvaPermissoesDoUsuario(permissoesDTO.IdUsuario, permissoesASeremSalvas);
                repositorio.SubmitChanges();

                // The cached storage locations are dropped before the commit, so a rollback
                // afterwards still leaves them cleared.
                var cache = CacheProvider.RecuperaCache(WorkingUnit.GetDb().Connection.Database);

                if (cache.LocaisDeArmazenagem != null)
                    cache.LocaisDeArmazenagem = null;

                new TransacaoRealizadaService()
                    .Salva(sessionId, "PERMISSÕES DE ACESSO A LOCAIS DE ARMAZENAGEM", "ALTERAÇÃO", permissoesDTO.IdUsuario);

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
