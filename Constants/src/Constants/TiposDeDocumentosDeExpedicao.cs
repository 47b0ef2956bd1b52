namespace Constants.Constants
{
    /// <summary>
    /// Tipos que podem gerar classificacao de produto na filed 'DocumentoDeOrigem'
    /// </summary>
    public class TiposDeDocumentosDeExpedicao
    {
        /// <summary>
        /// The values are stored as text, so changing one means existing records no longer match.
        /// </summary>
        public const string Romaneio = "Romaneio";
        public const string NFSaida = "NF Saída";
    }
}
