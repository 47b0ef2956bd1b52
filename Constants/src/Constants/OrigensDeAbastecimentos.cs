/*
 * Holds one fueling origin code, Nuntec, with no list accessor.
 */
namespace Constants.Constants
{
    public class OrigensDeAbastecimentos
    {
        public const string Nuntec = "Nuntec";
    }
}
