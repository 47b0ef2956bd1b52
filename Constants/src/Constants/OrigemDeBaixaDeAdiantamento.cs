/*
 * Sources that can settle an advance; the supplier-invoice text matches the shared-document origin
 * of the same name.
 */
namespace Constants.Constants
{
    public class OrigemDeBaixaDeAdiantamento
    {
        public const string NotaFiscalDeFornecedor = "Nota Fiscal de Fornecedor";
        public const string FreteDeEntrada = "Frete de Entrada";
        public const string PagamentoDeTitulo = "Pagamento de Título";
    }
}
