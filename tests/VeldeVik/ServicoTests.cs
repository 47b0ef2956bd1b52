/*
 * Starts the built service as a separate daemon and checks it end to end: a SOAP call and a JSON
 * call answered from rows in the test database, a refused login, and a session that survives the
 * stop through the sessions file. The service is copied into a temporary folder. Before the start,
 * a generated ContextParameters.xml and a copy of Sessions.json are written into that folder,
 * because the process reads both from there. Readiness and shutdown are detected by polling the
 * log file, and the lock file supplies the pid to kill. criaSessaoNoBanco, which writes a profile,
 * a user and a session, is reused by SessaoDeTestes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.Administracao;
using Tests.DataAccess;
using Xunit;

namespace Tests.VeldeVik
{
    /// <summary>
    /// The service as the README starts it: mono-service runs VeldeVik.exe (copied with its
    /// configuration into a folder of its own) against the test database on the local MariaDB.
    /// </summary>
    [Collection("MariaDB")]
    public class ServicoTests
    {
        /// <summary>
        /// SOAP 1.1 envelope; string.Format puts each call's body element in {0}.
        /// </summary>
        private const string Envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>{0}</s:Body></s:Envelope>";

        [Fact]
        public void TheServiceStartsServesSoapAndJsonFromTheDatabaseRefusesAnUnlicensedLoginAndKeepsSessionsAcrossTheStop()
        {
            // Created first, so the user, profile and session exist before Sessions.json is saved
            // and copied for the service to load.
            var sessao = criaSessaoNoBanco();
            var pasta = Path.Combine(Path.GetTempPath(), "veldevik-servico-" + Guid.NewGuid().ToString("N"));
            // Three directories up from the test binaries, into the service project's Release
            // output; that build has to exist before this test runs.
            var origem = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "VeldeVik", "bin", "Release"));
            Directory.CreateDirectory(pasta);
            foreach (var arquivo in Directory.GetFiles(origem))
                File.Copy(arquivo, Path.Combine(pasta, Path.GetFileName(arquivo)));
            // Overwrites any ContextParameters.xml copied from the build, pointing the service at
            // the test server and database.
            File.WriteAllText(Path.Combine(pasta, "ContextParameters.xml"),
                "<ContextParameters><ConnectionString>" + BancoDeTestes.Servidor + "</ConnectionString><DatabaseNames><string>" + BancoDeTestes.Nome + "</string></DatabaseNames></ContextParameters>");
            // The next line copies Sessions.json from the test's base directory, so the sessions,
            // the new one included, are saved before that copy.
            SessionController.SaveSessions();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sessions.json"), Path.Combine(pasta, "Sessions.json"));

            var trava = Path.Combine(pasta, "veldevik.lock");
            var log = Path.Combine(pasta, "selleZa.log");
            // mono-service's -d sets the daemon's working directory and -l its lock file, which
            // holds the daemon's pid; the finally block reads it to stop the process.
            var inicio = new ProcessStartInfo("mono-service", $"-d:{pasta} -l:{trava} {Path.Combine(pasta, "VeldeVik.exe")}") { UseShellExecute = false };
            // Set only in the environment of the started process, not in the test's own.
            inicio.EnvironmentVariables["MONO_THREADS_PER_CPU"] = "50";
            // mono-service detaches into the background, so WaitForExit returns once the daemon is
            // launched, not when it stops; readiness is read from the log instead.
            Process.Start(inicio).WaitForExit();
            try
            {
                esperaNoLog(log, "Serviço iniciado.");
                Assert.Contains("Hosts Ok.", File.ReadAllText(log));

                // The first request after the start waits while Mono's thread pool grows past the
                // threads the forty hosts' listeners hold (seconds with the README's setting).
                using (var http = new HttpClient { Timeout = TimeSpan.FromMinutes(5) })
                {
                    var soap = new StringContent(string.Format(Envelope, $"<ListaUsuarios xmlns=\"http://tempuri.org/\"><sessionId>{sessao.SessionId}</sessionId></ListaUsuarios>"), Encoding.UTF8, "text/xml");
                    soap.Headers.Add("SOAPAction", "\"http://tempuri.org/IAdministracaoService/ListaUsuarios\"");
                    // Result blocks until the reply arrives; the listing must contain SERVICO, the
                    // user saved by criaSessaoNoBanco.
                    var usuarios = http.PostAsync("http://localhost:8701/Administracao", soap).Result;
                    Assert.Contains("SERVICO", usuarios.Content.ReadAsStringAsync().Result);

                    // The JSON endpoint takes the session id as the last path segment; the
                    // OPERADOR profile from the same setup must appear.
                    var perfis = http.GetStringAsync($"http://localhost:8728/AdministracaoAPI/ListaPerfis/{sessao.SessionId}").Result;
                    Assert.Contains("OPERADOR", perfis);

                    var login = new StringContent(string.Format(Envelope,
                        "<Autentica xmlns=\"http://tempuri.org/\"><credenciais xmlns:d=\"http://schemas.datacontract.org/2004/07/DataTransfer.DTO\">"
                        + $"<d:NomeDoBancoDeDados>{BancoDeTestes.Nome}</d:NomeDoBancoDeDados><d:NomeDoUsuario>SERVICO</d:NomeDoUsuario><d:SenhaDoUsuario>x</d:SenhaDoUsuario>"
                        + "</credenciais><forcarNovaSessao>false</forcarNovaSessao></Autentica>"), Encoding.UTF8, "text/xml");
                    login.Headers.Add("SOAPAction", "\"http://tempuri.org/IAutenticacaoService/Autentica\"");
                    // The name and password match the user saved in setup, so the refusal shows
                    // that valid credentials alone don't open a session, while the session created
                    // directly in the database served the two calls above.
                    Assert.Contains("Operação não permitida!", http.PostAsync("http://localhost:8702/Autenticacao", login).Result.Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                // kill with no signal option sends TERM, letting the service shut down normally
                // and write its sessions; without a lock file there is no pid to signal.
                if (File.Exists(trava))
                    Process.Start("kill", File.ReadAllText(trava).Trim()).WaitForExit();
            }
            // Waited for after the kill, so Sessions.json is read only once the service has
            // finished stopping.
            esperaNoLog(log, "Serviço encerrado.");
            // The copied file must still hold the session after the service has rewritten it on
            // the way out.
            Assert.Contains(sessao.SessionId, File.ReadAllText(Path.Combine(pasta, "Sessions.json")));
            // Drops the session from the in-process controller so it doesn't stay behind after the
            // test.
            SessionController.RemoveSession(sessao);
        }

        /// <summary>
        /// An active user with a profile in the test database, and a session for it.
        /// </summary>
        internal static global::Domain.dto.Session criaSessaoNoBanco()
        {
            // Opens a unit of work on the test database without a session; FinalizeWork in the
            // finally block closes it even when a save throws.
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                WorkingUnit.StartTransaction();
                var repositorio = new Repositorio();
                var perfil = new PerfilBO { Nome = "OPERADOR", Repositorio = repositorio };
                repositorio.Perfis.SalvaPerfil(perfil);
                // Submitted before the user is built, because the user takes the profile's id
                // assigned on this submit; the commit below covers both rows.
                repositorio.SubmitChanges();
                var usuario = new UsuarioBO { Nome = "SERVICO", Senha = "x", IdPerfil = perfil.Id, Ativo = true, Repositorio = repositorio };
                repositorio.Usuarios.SalvaUsuario(usuario);
                repositorio.SubmitChanges();
                WorkingUnit.CommitTransaction();
                var credenciais = new CredenciaisDeUsuario { NomeDoBancoDeDados = BancoDeTestes.Nome, NomeDoUsuario = "SERVICO", NomeDoComputadorCliente = "PC", NomeDoUsuarioNoWindows = "servico" };
                // Made after the commit, so the session refers to a stored user.
                return SessionController.CreateSession(BancoDeTestes.Nome, usuario, credenciais);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        private static void esperaNoLog(string log, string texto)
        {
            // Up to 240 checks half a second apart, about two minutes, stopping as soon as the
            // text is in the log.
            for (var i = 0; i < 240 && !(File.Exists(log) && File.ReadAllText(log).Contains(texto)); i++)
                Thread.Sleep(500);
            // Repeats the check so a timeout fails the test, putting the whole log, or "(sem log)"
            // when the file never appeared, in the message.
            Assert.True(File.Exists(log) && File.ReadAllText(log).Contains(texto), texto + " não apareceu no log: " + (File.Exists(log) ? File.ReadAllText(log) : "(sem log)"));
        }
    }
}
