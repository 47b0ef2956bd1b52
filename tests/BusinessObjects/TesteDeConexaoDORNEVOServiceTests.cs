/*
 * Calls the connection test against the local MariaDB's information_schema twice with the same
 * account: first with the right password, which must not throw, then with a wrong one, which must
 * throw an Exception whose message contains "denied".
 */
using System;
using BusinessObjects.service;
using DataTransfer.DTO;
using Xunit;

namespace Tests.BusinessObjects
{
    public class TesteDeConexaoDORNEVOServiceTests
    {
        // The MariaDB server of this machine, with the account the service's App.config uses.
        private static ParametrosDeIntegracaoFrotasDTO.Origem origem(string senha)
        {
            // Builds an origin that differs only by its password; information_schema exists on any
            // MariaDB server, so no test database is needed.
            return new ParametrosDeIntegracaoFrotasDTO.Origem
            {
                NomeDoServidor = "127.0.0.1",
                Porta = 3306,
                NomeDoBancoDeDados = "information_schema",
                NomeDoUsuario = "veldevik",
                Senha = senha
            };
        }

        [Fact]
        public void OpensTheOriginDatabaseWithTheCredentialsGivenAndRefusesWrongOnes()
        {
            new TesteDeConexaoDORNEVOService().TestaConexaoComBancoDeDadosDeOrigem(origem("veldevik"));

            // xUnit's Assert.Throws matches the exact type Exception, not a subclass of it.
            var erro = Assert.Throws<Exception>(() => new TesteDeConexaoDORNEVOService().TestaConexaoComBancoDeDadosDeOrigem(origem("senha errada")));
            Assert.Contains("denied", erro.Message);
        }
    }
}
