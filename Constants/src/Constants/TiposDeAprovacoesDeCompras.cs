/*
 * Integer approval tiers for purchases, from 0 up to 2.
 */
namespace Constants.Constants
{
    public class TiposDeAprovacoesDeCompras
    {
        public const int SemAlcada = 0;
        public const int UnicaAlcada = 1;
        public const int DuplaAlcada = 2;
    }
}
