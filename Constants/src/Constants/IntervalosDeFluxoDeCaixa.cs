/*
 * Cash-flow interval texts in upper case without accents, so they differ from the mixed-case
 * Frequencias texts.
 */
namespace Constants.Constants
{
    public class IntervalosDeFluxoDeCaixa
    {
        public const string Diario = "DIARIO";
        public const string Semanal = "SEMANAL";
        public const string Quinzenal = "QUINZENAL";
        public const string Mensal = "MENSAL"; 
    }
}
