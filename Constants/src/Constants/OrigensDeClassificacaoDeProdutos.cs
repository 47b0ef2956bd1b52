namespace Constants.Constants
{
    /// <summary>
    /// Tipos que podem gerar classificacao de produto na filed 'DocumentoDeOrigem'
    /// </summary>
    public class OrigensDeClassificacaoDeProdutos
    {
        /// <summary>
        /// Values written to the DocumentoDeOrigem field. They are matched as exact text.
        /// </summary>
        public const string ItemDeNotaFiscalDeFornecedor = "Item de Nota Fiscal de Fornecedor";
        public const string ItemDeNotaFiscalDeSaida = "Item de Nota Fiscal de Saída";
    }
}
