/*
 * Operation-code directions; SAÍDA is accented, unlike the unaccented SAIDA used by the movement
 * natures.
 */
namespace Constants.Constants
{
    public class NaturezaDeCfop
    {
        public const string Entrada = "ENTRADA";
        public const string Saida = "SAÍDA";
    }

}
