namespace Constants.Constants
{
    /// <summary>
    /// Constantes dos códigos do IBGE de municípios
    /// </summary>
    public class CodigosIbgeDeMunicipios
    {
        /// <summary>
        /// Seven-digit IBGE municipality codes, stored as text.
        /// </summary>
        public const string Curitiba = "4106902";
        public const string Contenda = "4106209";
        public const string DoresDoIndaia = "3123205";
        public const string AlmiranteTamandare = "4100400";
    }
}
