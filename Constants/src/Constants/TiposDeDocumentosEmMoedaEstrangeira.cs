/*
 * Three mixed-case labels for document kinds tied to foreign currency, with no list helper.
 */
namespace Constants.Constants
{
    public class TiposDeDocumentosEmMoedaEstrangeira
    {
        
        public const string ContaAPagar = "Conta a Pagar";
        public const string ContaAReceber = "Conta a Receber";
        public const string OrdemDeCompra = "Ordem de Compra";
    }
}
