using Constants.Constants;
using Xunit;

namespace Tests.Constants
{
    public class BancosTests
    {
        [Fact]
        public void FindsABankByItsCodeAndNoneForAnUnknownCode()
        {
            // Assert.Same requires the same instance, not an equal copy.
            Assert.Same(Bancos.Itau, Bancos.Banco("341"));
            Assert.Equal(80, Bancos.Banco("341").VersaoDoLayoutDoArquivoDePagamentos);
            Assert.Equal(4, Bancos.Todos.Count);
            Assert.Null(Bancos.Banco("999"));
        }
    }
}
