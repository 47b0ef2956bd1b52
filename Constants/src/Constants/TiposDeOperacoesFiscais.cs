/*
 * Two uppercase fiscal operation labels, "ENTRADA" and "SAÍDA", the second with an accent.
 */
namespace Constants.Constants
{
    public class TiposDeOperacoesFiscais
    {
        
        public const string Entrada = "ENTRADA";
        public const string Saida = "SAÍDA";
    }
}
