/*
 * Invoice origins in upper-case, accented text; NF DE SAÍDA is abbreviated, unlike the spelled-out
 * outgoing-invoice text among the shared-document origins.
 */
namespace Constants.Constants
{
    public class OrigensDeFaturas
    {
        public const string CargaDeGraos = "CARGA DE GRÃOS";
        public const string NotaFiscalDeSaida = "NF DE SAÍDA";
        public const string NotaFiscalDeServicos = "NOTA FISCAL DE SERVIÇOS";
        public const string NotaDeDebito = "NOTA DE DÉBITO";
        public const string ReciboDeServicos = "RECIBO DE SERVIÇOS";
    }
}
