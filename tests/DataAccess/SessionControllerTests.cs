/*
 * Tests the static SessionController. A session is created, validated, used to open a working unit
 * and looked up by database and user id; once removed, it fails validation. A second test saves
 * all sessions, clears them and reads them back. criaSessao builds each session the same way: it
 * commits a new profile in its own transaction before creating the session, and finalizes its unit
 * in finally.
 */
using System;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.Administracao;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Sessions as the login and the service's stop and start handle them.
    /// </summary>
    [Collection("MariaDB")]
    public class SessionControllerTests
    {
        /// <summary>
        /// A session for a user with a profile, made as AutenticacaoService makes it.
        /// </summary>
        private static global::Domain.dto.Session criaSessao()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                // The profile is saved and committed in an explicit transaction before the session
                // is made from a user that points at it.
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var perfil = new PerfilBO { Nome = "ADMINISTRADOR", Repositorio = repositorio };
                repositorio.Perfis.SalvaPerfil(perfil);
                repositorio.SubmitChanges();
                WorkingUnit.CommitTransaction();

                // The user is never saved. Its Id of 7 is set by hand and, with the database name,
                // is the key that GetSession uses in the first test.
                var usuario = new UsuarioBO { Id = 7, Nome = "TESTE", IdPerfil = perfil.Id, Ativo = true, Repositorio = repositorio };
                var credenciais = new CredenciaisDeUsuario { NomeDoBancoDeDados = BancoDeTestes.Nome, NomeDoUsuario = "TESTE", NomeDoComputadorCliente = "PC", NomeDoUsuarioNoWindows = "teste" };
                return SessionController.CreateSession(BancoDeTestes.Nome, usuario, credenciais);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        [Fact]
        public void ASessionOpensUnitsOfWorkOnItsDatabaseAndAnUnknownOneIsRefused()
        {
            var session = criaSessao();

            SessionController.ValidateSession(session.SessionId);
            WorkingUnit.Init(session.SessionId);
            try
            {
                Assert.Equal(BancoDeTestes.Nome, WorkingUnit.DatabaseName);
                // The profile name is read through the session's user.
                Assert.Equal("ADMINISTRADOR", session.Usuario.NomeDoPerfil);
                // Assert.Same requires the lookup to return the very same session instance.
                Assert.Same(session, SessionController.GetSession(BancoDeTestes.Nome, 7));
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }

            SessionController.RemoveSession(session);
            // Once removed, the session id fails validation with an exception.
            Assert.Throws<Exception>(() => SessionController.ValidateSession(session.SessionId));
        }

        [Fact]
        public void SessionsSavedAtStopAreReadBackAtStart()
        {
            var session = criaSessao();

            SessionController.SaveSessions();
            // After all sessions are cleared the lookup returns null, so the lookup after
            // ReadSessions can succeed only from what was saved.
            SessionController.RemoveAllSessions();
            Assert.Null(SessionController.GetSession(session.SessionId));
            SessionController.ReadSessions();

            var lida = SessionController.GetSession(session.SessionId);
            Assert.Equal(BancoDeTestes.Nome, lida.NomeDoBancoDeDados);
            Assert.Equal(7, lida.Usuario.Id);
            // The restored session is removed once it has been checked.
            SessionController.RemoveSession(lida);
        }
    }
}
