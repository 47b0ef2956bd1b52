/*
 * Text codes for the four ways a supplier invoice can be integrated: advance write-off, payable,
 * accounting entry, or shipment/transfer.
 */
namespace Constants.Constants
{
    public class TiposDeIntegracaoDeNotasFiscaisDeFornecedores
    {
        
        public const string BaixaDeAdiantamento = "BAIXA DE ADIANTAMENTO";
        public const string ContaAPagar = "CONTA A PAGAR";
        public const string LancamentoContabil = "LANCAMENTO CONTABIL";
        public const string RemessaOuTransferencia = "REMESSA OU TRANSFERÊNCIA";
    }
}
