/*
 * Two integer criterion codes, 1 and 2, with no list accessor.
 */
namespace Constants.Constants
{
    public class CriteriosNumeroDocumentoBoletos
    {
        public const int IdContaAPagar = 1;
        public const int NumeroNotaFiscal = 2;
    }
}
