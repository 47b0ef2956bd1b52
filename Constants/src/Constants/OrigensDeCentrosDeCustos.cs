/*
 * A single cost-center origin text, for livestock locations.
 */
namespace Constants.Constants
{
    public class OrigensDeCentrosDeCustos
    {
        public const string LocalDePecuaria = "Local de pecuária";
    }
}
