/*
 * Holds the fixed origin texts of a receivable as string constants; unlike FormaDePagamento, it
 * has no property listing them.
 */
namespace Constants.Constants
{
    /// <summary>
    /// The origins of a receivable.
    /// </summary>
    public class OrigemDeContaAReceber
    {
        public const string Fatura = "Fatura";
        public const string NFServicos = "NF Serviços";
        public const string NFSaida = "NF Saída";
        public const string OpcaoDeVenda = "Opção de Venda";
        public const string ContratoGraos = "Contrato Grãos";
        public const string ParcelaDePedidoDeVenda = "Parcela de Pedido de Venda";
        /// <summary>
        /// Same text as OrigemDeContaAPagar.Integracao, so this text alone cannot tell a receivable
        /// origin from a payable one.
        /// </summary>
        public const string Integracao = "Integracao";
        public const string CTe = "CTe";
    }
}
