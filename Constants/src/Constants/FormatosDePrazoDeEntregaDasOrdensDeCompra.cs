/*
 * Codes for the two forms a purchase order's delivery term can take.
 */
namespace Constants.Constants
{
    public class FormatosDePrazoDeEntregaDasOrdensDeCompra
    {
        public const int Texto = 1;
        public const int Data = 2;
    }
}
