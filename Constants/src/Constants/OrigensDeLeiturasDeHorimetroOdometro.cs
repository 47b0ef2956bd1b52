/*
 * Defines four string constants for the origins of an hour-meter or odometer reading; their values
 * are readable text with spaces and accents rather than compact codes.
 */
namespace Constants.Constants
{
    public class OrigensDeLeiturasDeHorimetroOdometro
    {
        public const string AbastecimentoDeCombustivel = "Abastecimento de combustível";
        public const string NotaFiscalDeFornecedor = "Nota fiscal de fornecedor";
        public const string RequisicaoDeMaterial = "Requisição de material";
        public const string Zeramento = "Zeramento";
    }
}
