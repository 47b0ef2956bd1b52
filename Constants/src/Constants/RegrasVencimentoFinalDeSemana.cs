/*
 * Three integer rule codes, 0 to 2, for weekend due dates.
 */
namespace Constants.Constants
{
    public class RegrasVencimentoFinalDeSemana
    {
        public const int AceitarComAviso = 0;
        public const int AceitarSemAviso = 1;
        public const int RejeitarComAviso = 2;
    }
}
