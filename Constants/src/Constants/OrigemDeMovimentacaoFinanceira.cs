/*
 * Origins of financial movements as sentence-case texts; the inbound-freight text differs in case
 * from the advance-settlement one.
 */
namespace Constants.Constants
{
    public class OrigemDeMovimentacaoFinanceira
    {
        public const string SaldoInicial = "Saldo inicial";
        public const string ContasAPagar = "Contas a pagar";
        public const string ContasAReceber = "Contas a receber";
        public const string Adiantamento = "Adiantamento";
        public const string FreteDeEntrada = "Frete de entrada";
    }
}
