/*
 * Pins down the string and byte-array extension methods: what each accepts, what each returns for
 * blank or null input, and where each throws instead.
 */
using System;
using System.Globalization;
using Infra.TypeExtension;
using Xunit;

namespace Tests.Infra
{
    /// <summary>
    /// Text conversions the API services and file imports rest on (query-string ids, layout
    /// fields, system settings).
    /// </summary>
    public class ConversoesTests
    {
        [Theory]
        [InlineData("42", 42)]
        [InlineData(" 7 ", 7)]
        [InlineData("-3", -3)]
        public void ToIntReadsIntegers(string texto, int esperado)
        {
            Assert.Equal(esperado, texto.ToInt());
        }

        /// <summary>
        /// Unlike ToNulableInt below, ToInt has no fallback value: empty and null text throw just
        /// as letters do.
        /// </summary>
        [Theory]
        [InlineData("abc")]
        [InlineData("")]
        [InlineData(null)]
        public void ToIntThrowsOnTextThatIsNotAnInteger(string texto)
        {
            Assert.ThrowsAny<Exception>(() => texto.ToInt());
        }

        [Theory]
        [InlineData(null, null)]
        [InlineData("  ", null)]
        [InlineData("15", 15)]
        public void ToNulableIntGivesNullForBlankText(string texto, int? esperado)
        {
            // The extension and the static MyInteger method must agree, and whitespace-only text
            // counts as blank.
            Assert.Equal(esperado, texto.ToNulableInt());
            Assert.Equal(esperado, MyInteger.ToNulableInt(texto));
        }

        [Fact]
        public void ToDecimalFollowsTheCurrentCulture()
        {
            // CurrentCulture belongs to the running thread. It is restored in finally so pt-BR
            // does not leak into later tests, even when an assertion fails.
            var anterior = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
                // In pt-BR the dot groups thousands and the comma marks decimals, so 1.234,56
                // reads as 1234.56.
                Assert.Equal(1234.56m, "1.234,56".ToDecimal());
                Assert.True("0,5".IsDecimal());
                Assert.False("1,2,3x".IsDecimal());
                // A zero-padded digit field is read as a whole number and scaled by the caller:
                // 12345 / 100 = 123.45.
                Assert.Equal(123.45m, "000000000012345".ToDecimal() / 100);
            }
            finally
            {
                CultureInfo.CurrentCulture = anterior;
            }
        }

        /// <summary>
        /// Among these inputs, true, 1 and sim (after trimming) are true; yes and null are false.
        /// </summary>
        [Theory]
        [InlineData("true", true)]
        [InlineData("1", true)]
        [InlineData(" sim ", true)]
        [InlineData("false", false)]
        [InlineData("yes", false)]
        [InlineData(null, false)]
        public void ToBool(string texto, bool esperado)
        {
            Assert.Equal(esperado, texto.ToBool());
        }

        /// <summary>
        /// Empty and null text give an empty list, not null.
        /// </summary>
        [Theory]
        [InlineData("1, 2,3", new[] { 1, 2, 3 })]
        [InlineData("", new int[0])]
        [InlineData(null, new int[0])]
        public void ToIntListSplitsOnCommas(string texto, int[] esperado)
        {
            Assert.Equal(esperado, texto.ToIntList());
        }

        [Theory]
        [InlineData("12.345.678/0001-90", 12345678000190L)]
        [InlineData("12345-", 12345L)]
        [InlineData("", 0L)]
        public void ToLongKeepsOnlyTheDigits(string texto, long esperado)
        {
            Assert.Equal(esperado, texto.ToLong());
        }

        [Fact]
        public void RowVersionsCompareThroughTheirChangingBytes()
        {
            var antes = new byte[] { 0, 0, 0, 0, 0, 0, 0x07, 0xD1 };
            var depois = new byte[] { 0, 0, 0, 0, 0, 0, 0x07, 0xD2 };
            // The bytes are read big-endian: 0x07 × 256 + 0xD1 = 1792 + 209 = 2001. A null array
            // gives 0.
            Assert.Equal(2001, antes.ConvertToInt());
            Assert.NotEqual(antes.ConvertToInt(), depois.ConvertToInt());
            Assert.Equal(0, ((byte[])null).ConvertToInt());
        }
    }
}
