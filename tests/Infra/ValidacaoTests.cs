/*
 * Checks the validators for CPF, CNPJ and e-mail, the modulo 10 check digit, and the parser that
 * looks for a service order number and a vehicle plate in invoice notes.
 */
using Infra.NFe;
using Infra.Service;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Checks behind the registration imports, payment notices and fleet invoice uploads.
    /// </summary>
    public class ValidacaoTests
    {
        [Theory]
        [InlineData("52998224725", true)]
        [InlineData("529.982.247-25", true)]
        [InlineData("52998224724", false)]
        [InlineData("11111111111", false)]
        [InlineData("5299822472", false)]
        [InlineData(null, false)]
        public void ValidaCpf(string cpf, bool esperado)
        {
            // Punctuation is allowed; a wrong check digit, all-equal digits, ten digits or null
            // fail.
            Assert.Equal(esperado, ValidadorDeCpf.Valida(cpf));
        }

        [Theory]
        [InlineData("11222333000181", true)]
        [InlineData("11.222.333/0001-81", true)]
        [InlineData("11222333000182", false)]
        [InlineData("00000000000000", false)]
        [InlineData("1122233300018", false)]
        [InlineData(null, false)]
        public void ValidaCnpj(string cnpj, bool esperado)
        {
            Assert.Equal(esperado, ValidadorDeCnpj.Valida(cnpj));
        }

        [Theory]
        [InlineData("fulano@fazenda.com.br", true)]
        [InlineData(" fulano@fazenda.com.br", true)]
        [InlineData("fulano@fazenda", false)]
        [InlineData("fulano@@fazenda.com", false)]
        [InlineData("fulano fazenda.com", false)]
        [InlineData("", false)]
        public void ValidaEmail(string email, bool esperado)
        {
            // A leading space is tolerated; a domain without a dot, a doubled @ or a missing @
            // fails.
            Assert.Equal(esperado, ValidadorDeEmail.Valida(email));
        }

        [Theory]
        [InlineData("001905009", 5)]
        [InlineData("237901230", 1)]
        [InlineData("6000000005", 3)]
        public void DigitoModulo10DaLinhaDigitavel(string campo, int digito)
        {
            // Worked case 001905009: from the right, the weights run 2,1,2,1…, and 9×2 = 18 gives
            // 1+8 = 9, followed by 0,0,5,0,9,2,0,0. The sum 25 leaves 5 modulo 10, and 10 − 5 = 5.
            Assert.Equal(digito, new CalculadorDeDigitoVerificador().CalculaDVModulo10(campo));
        }

        [Theory]
        [InlineData("PECAS CONF. OS 0123 PLACA ABC-1234", "123", "abc1234", true, true)]
        [InlineData("OS 1234 PLACA XYZ9A87", "123", "ABC-1234", false, false)]
        [InlineData(null, "123", "ABC-1234", false, false)]
        public void ObservacoesDaNotaCitamOSEPlaca(string observacoes, string numero, string placa, bool temOS, bool temPlaca)
        {
            var parser = new ObservacoesDeNotaFiscalParser();
            // Leading zeros in the notes still match 123, and the plate matches regardless of case
            // and hyphen. OS 1234 does not count as 123, and null notes give false for both
            // checks.
            Assert.Equal(temOS, parser.ContemNumeroDaOrdemDeServico(observacoes, numero));
            Assert.Equal(temPlaca, parser.ContemPlacaDoVeiculo(observacoes, placa));
        }
    }
}
