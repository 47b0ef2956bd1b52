/*
 * Converts a bank slip's typed line into its bar code and back, checking the value and free field
 * carried across and that the typed line rebuilt from the bar code matches the one given.
 */
using System.Globalization;
using System.Threading;
using Domain.type;
using Xunit;

namespace Tests.Domain
{
    public class BoletoTests
    {
        [Fact]
        public void TheTypedLineOfABankSlipGoesToItsBarCodeAndBack()
        {
            // The typed line is rebuilt with the server's Brazilian number format.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            var linha = new RepresentacaoNumericaDeBoleto("00190.50095 40144.816069 06809.350314 3 37370000000100");

            var codigo = new CodigoDeBarrasDeBoleto(linha);

            Assert.Equal("00193373700000001000500940144816060680935031", codigo.Codigo);
            Assert.Equal(1.00m, codigo.Valor);
            Assert.Equal(codigo.CampoLivre, linha.CampoLivre);
            // Rebuilding the typed line from the bar code must give the same text, so nothing is
            // lost either way.
            Assert.Equal(linha.Representacao, new RepresentacaoNumericaDeBoleto(codigo).Representacao);
        }
    }
}
