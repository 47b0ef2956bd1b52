/*
 * Herd movement kinds: entries, exits and a weighing entry.
 */
namespace Constants.Constants
{
    public class NaturezasDeMovimentosDeRebanho
    {
        public const string Entrada = "Entrada";
        public const string Saida = "Saída";
        public const string Pesagem = "Pesagem";
    }
}
