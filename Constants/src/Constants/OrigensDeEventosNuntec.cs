/*
 * Holds one Nuntec event origin code, fuelings, in lowercase.
 */
namespace Constants.Constants
{
    public class OrigensDeEventosNuntec
    {
        public const string fuelings = "fuelings";
    }
}
