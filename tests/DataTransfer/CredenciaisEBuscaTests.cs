/*
 * Unit tests for the validation of login credentials and search arguments. Each checks the message
 * of the Exception that Valida throws, or that Valida does not throw at all.
 */
using System;
using Constants.VO;
using DataTransfer.DTO;
using Xunit;

namespace Tests.DataTransfer
{
    public class CredenciaisEBuscaTests
    {
        /// <summary>
        /// Every field is filled, so these credentials pass Valida. Each test alters one copy.
        /// </summary>
        private static CredenciaisDeUsuario Credenciais() => new CredenciaisDeUsuario
        {
            NomeDoBancoDeDados = "fazenda",
            NomeDoUsuario = "maria",
            SenhaDoUsuario = "segredo",
            NomeDoComputadorCliente = "estacao1",
            EnderecoIpDoComputadorCliente = "127.0.0.1",
            NomeDoUsuarioNoWindows = "maria"
        };

        [Fact]
        public void CompleteCredentialsPassAndEveryMissingFieldIsListedInOneException()
        {
            Credenciais().Valida();

            var credenciais = Credenciais();
            // A password of spaces counts as missing, as does the null computer name. Both are
            // reported in the same exception.
            credenciais.SenhaDoUsuario = "   ";
            credenciais.NomeDoComputadorCliente = null;
            var erro = Assert.Throws<Exception>(() => credenciais.Valida());

            Assert.Contains("Senha do usuário não informada", erro.Message);
            Assert.Contains("Nome do computador cliente não informado", erro.Message);
            Assert.DoesNotContain("Nome do usuário não informado", erro.Message);
        }

        /// <summary>
        /// Texto needs at least 3 characters after trimming. Inteiro needs a whole number greater
        /// than zero. Blank content is reported on its own.
        /// </summary>
        [Theory]
        [InlineData("Texto", "ab", "Informe no mínimo 3 caracteres!")]
        [InlineData("Texto", " abc ", null)]
        [InlineData("Inteiro", "12a", "O conteúdo deve ser um número inteiro e maior que zero!")]
        [InlineData("Inteiro", "12", null)]
        [InlineData("Inteiro", "  ", "Conteúdo não informado!")]
        public void SearchArgumentsAreCheckedAgainstTheFieldType(string tipo, string conteudo, string erroEsperado)
        {
            var argumentos = new ArgumentosParaBuscaDTO(new CampoDeBuscaVO("Campo", tipo), conteudo);

            // A null expected message marks a case that must pass without throwing.
            if (erroEsperado == null)
                argumentos.Valida();
            else
                Assert.Contains(erroEsperado, Assert.Throws<Exception>(() => argumentos.Valida()).Message);
        }

        [Fact]
        public void SearchWithoutAFieldIsRejected()
        {
            // A null field is rejected even with valid content.
            var erro = Assert.Throws<Exception>(() => new ArgumentosParaBuscaDTO(null, "abc").Valida());
            Assert.Contains("Campo não informado!", erro.Message);
        }
    }
}
