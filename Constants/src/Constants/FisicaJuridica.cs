/*
 * Maps the two person kinds to the integer codes 0 and 1.
 */
namespace Constants.Constants
{
    public class FisicaJuridica
    {
        public const int Fisica = 0;
        public const int Juridica = 1;
    }
}
