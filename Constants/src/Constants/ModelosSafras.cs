/*
 * Two string model codes for harvests, with no list accessor.
 */
namespace Constants.Constants
{
    public class ModelosSafras
    {
        public const string Modelo1 = "1";
        public const string Modelo2 = "2";
    }
}
