/*
 * Three mixed-case labels for accounting link kinds, with no list helper.
 */
namespace Constants.Constants
{
    public class TiposDeVinculosContabeis
    {

        public const string ItemNFFornecedor = "Item NF Fornecedor";
        public const string ContratoDeVendaDeGraos = "Contrato de venda de grãos";
        public const string ContratoDeServicos = "Contrato de serviços";
    }
}
