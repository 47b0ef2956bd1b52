/*
 * Uppercase labels for what a weighing can be linked to: shipping notes, invoices, material
 * movements, orders and difference justifications. No list helper is provided.
 */
namespace Constants.Constants
{
    public class TiposDeVinculosDePesagem
    {

        public const string RomaneioDeEntrada = "ROMANEIO DE ENTRADA";
        public const string RomaneioDeSaida = "ROMANEIO DE SAÍDA";
        /// <summary>
        /// Abbreviated as "NF DE SAÍDA", unlike TiposDeModelosDeEmail.NotaFiscalDeSaida, so the two
        /// strings never compare equal.
        /// </summary>
        public const string NotaFiscalDeSaida = "NF DE SAÍDA";
        public const string NotaFiscalDeFornecedor = "NF DE FORNECEDOR";
        public const string RetiradaDeMaterial = "RETIRADA DE MATERIAL";
        public const string DevolucaoDeMaterial = "DEVOLUÇÃO DE MATERIAL";
        public const string RequisicaoDeMaterial = "REQUISIÇÃO DE MATERIAL";
        public const string OrdemDeServico = "ORDEM DE SERVIÇO";
        public const string OrdemDeCarregamentoDeRacao = "ORDEM DE CARREGAMENTO DE RAÇÃO";
        public const string JustificativaDeDiferencaEntrada = "JUSTIFICATIVA DE DIFERENÇA - ENTRADA";
        public const string JustificativaDeDiferencaSaida = "JUSTIFICATIVA DE DIFERENÇA - SAÍDA";
    }
}
