/*
 * Pins down the string helpers and text services: cutting and splitting strings, the digit check,
 * CNPJ, CPF and phone masks, amounts written out in Portuguese words, and removal of the
 * instalment and due-date parts from ledger histories.
 */
using Infra.Service;
using Infra.TypeExtension;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Cutting, joining and formatting text for stored fields, histories and documents.
    /// </summary>
    public class TextoTests
    {
        [Theory]
        [InlineData("ABCDEF", 3, "ABC")]
        [InlineData("AB", 3, "AB")]
        [InlineData(null, 3, null)]
        public void TruncateKeepsAtMostTheGivenLength(string texto, int tamanho, string esperado)
        {
            // Truncate and Left behave alike: shorter text is kept and null stays null.
            Assert.Equal(esperado, texto.Truncate(tamanho));
            Assert.Equal(esperado, texto.Left(tamanho));
        }

        [Theory]
        [InlineData("12345-6", "6", "12345-")]
        [InlineData("7", "7", "")]
        public void RightAndRemoveRightSplitTheCheckDigit(string numero, string digito, string resto)
        {
            Assert.Equal(digito, numero.Right(1));
            // With a single character, RemoveRight leaves an empty string.
            Assert.Equal(resto, numero.RemoveRight(1));
        }

        [Theory]
        [InlineData("0123", true)]
        [InlineData("12a", false)]
        [InlineData("1.5", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void IsNumericAcceptsOnlyDigits(string texto, bool esperado)
        {
            // Only digits count: a decimal point fails, and empty or null text gives false.
            Assert.Equal(esperado, texto.IsNumeric());
        }

        [Fact]
        public void ToListCutsLongHistoriesIntoLines()
        {
            Assert.Equal(new[] { "abc", "de" }, "abcde".ToList(3));
            // Without a size, ToList splits on commas, trims each piece and drops the empty piece
            // after a trailing comma.
            Assert.Equal(new[] { "pdf", "xml" }, " pdf, xml,".ToList());
        }

        [Theory]
        [InlineData(-5, "")]
        [InlineData(0, "")]
        [InlineData(3, "   ")]
        public void RepeatGivesNothingForCountsBelowOne(int vezes, string esperado)
        {
            Assert.Equal(esperado, MyString.Repeat(vezes, " "));
        }

        [Theory]
        [InlineData("12345678000190", "12.345.678/0001-90")]
        [InlineData("12.345.678/0001-90", "12.345.678/0001-90")]
        [InlineData("52998224725", "529.982.247-25")]
        [InlineData("123", "123")]
        public void FormataCnpjECpf(string valor, string esperado)
        {
            // The mask is chosen by digit count: 14 digits get the CNPJ mask and 11 the CPF mask.
            // Text already masked is kept, and any other length is returned unchanged.
            Assert.Equal(esperado, new FormatadorDeCnpjCpf().Formata(valor));
        }

        [Theory]
        [InlineData("1133334444", "(11) 3333-4444")]
        [InlineData("11933334444", "(11) 93333-4444")]
        [InlineData("123", "123")]
        public void FormataTelefone(string valor, string esperado)
        {
            // Ten digits give a four-digit prefix and eleven give a five-digit one.
            Assert.Equal(esperado, new FormatadorDeTelefone().Formata(valor));
        }

        [Theory]
        [InlineData(1234.5, "mil duzentos e trinta e quatro reais e cinquenta centavos")]
        [InlineData(1, "um real")]
        [InlineData(0.01, "um centavo")]
        [InlineData(100, "cem reais")]
        [InlineData(1500, "mil e quinhentos reais")]
        [InlineData(2000000, "dois milhões de reais")]
        public void ConverteValorParaExtenso(double valor, string esperado)
        {
            // InlineData cannot hold decimals, so the values arrive as double and are cast.
            Assert.Equal(esperado, new ConversorParaExtenso().Converte((decimal)valor));
        }

        [Fact]
        public void HistoricoPerdeParcelaEVencimentoAntesDeNovoDesdobramento()
        {
            var parser = new HistoricoContabilParser();
            var historico = "ALUGUEL PARCELA 2/3 VENCIMENTO 10/05/2024";
            // RemoveParcela leaves the due-date part, which RemoveVencimento then strips, leaving
            // only the description.
            Assert.Equal("ALUGUEL", parser.RemoveVencimento(parser.RemoveParcela(historico)));
            Assert.Equal("ALUGUEL VENCIMENTO 10/05/2024", parser.RemoveParcela(historico));
        }
    }
}
