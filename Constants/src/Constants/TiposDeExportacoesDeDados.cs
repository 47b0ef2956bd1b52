/*
 * Declares the two data export type labels as string constants.
 */
namespace Constants.Constants
{
    public class TiposDeExportacoesDeDados
    {
        public const string Pagamentos = "Pagamentos";
        public const string Recebimentos = "Recebimentos";
    }
}
