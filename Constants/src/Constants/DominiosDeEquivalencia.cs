/*
 * Holds a single equivalence domain name, RomaneioZalratia, as a constant.
 */
namespace Constants.Constants
{
    public class DominiosDeEquivalencia
    {
        public const string RomaneioZalratia = "RomaneioZalratia";
    }
}
