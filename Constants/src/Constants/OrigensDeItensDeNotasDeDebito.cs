/*
 * Defines four string constants naming where a debit note item originates; no list of them is
 * offered, so each is referenced directly.
 */
namespace Constants.Constants
{
    public class OrigensDeItensDeNotasDeDebito
    {
        public const string MovimentacaoFinanceira = "Movimentação Financeira";
        public const string ContaAPagar = "Conta a Pagar";
        public const string NotaFiscalDeFornecedor = "Nota Fiscal";
        /// <summary>
        /// The text stored here is not the constant's name, so comparisons must use the value.
        /// </summary>
        public const string FilaDeFaturamento = "Fila de Faturamento";
    }
}
