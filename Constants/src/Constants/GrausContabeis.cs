/*
 * Two accounting-level texts, both with accents that comparisons must match.
 */
namespace Constants.Constants
{
    public class GrausContabeis
    {
        public const string Sintetico = "Sintético";
        public const string Analitico = "Analítico";
    }
}
