/*
 * Lists the origin codes recorded on stock movements and turns a stored code into display text.
 * The earlier constants hold compact identifiers without spaces, while the later ones already hold
 * readable text with spaces and accents. Format maps ten of the compact codes to shorter labels
 * and passes every other value through unchanged, so the readable entries display exactly as
 * stored.
 */
namespace Constants.Constants
{
    public class OrigensDeMovimentosDeEstoque
    {
        /// <summary>
        /// Ajuste has no case in Format, so it is displayed as stored.
        /// </summary>
        public const string Ajuste = "Ajuste";
        public const string ImplantacaoDeSaldo = "ImplantacaoDeSaldo";
        public const string NotaFiscalDeFornecedor = "NotaFiscalDeFornecedor";
        public const string RequisicaoDeMateriais = "RequisicaoDeMateriais";
        public const string Romaneio = "Romaneio";
        /// <summary>
        /// Romaneio and Adiantamento also fall to Format's default branch and come back unchanged.
        /// </summary>
        public const string Adiantamento = "Adiantamento";
        public const string RetiradaSemRequisicao = "RetiradaSemRequisicao";
        public const string AbastecimentoDeCombustivel = "AbastecimentoDeCombustivel";
        public const string ProducaoDeRacao = "ProducaoDeRacao";
        public const string EstornoProducaoDeRacao = "EstornoProducaoDeRacao";
        public const string OrdemDeCarregamentoDeRacao = "OrdemDeCarregamentoDeRacao";
        public const string ConsumoDeRacao = "ConsumoDeRacao";
        /// <summary>
        /// Format has no case for this code, so it is returned in its compact form without spaces.
        /// </summary>
        public const string ConsumoDiarioDeRacao = "ConsumoDiarioDeRacao";
        public const string AplicacaoDeInsumos = "AplicacaoDeInsumos";
        /// <summary>
        /// From here on the values are already readable text, and Format's default branch returns
        /// them as they are.
        /// </summary>
        public const string NotaFiscalDeSaida = "Nota Fiscal de Saída";
        public const string Transferencia = "Transferência";
        public const string Beneficiamento = "Beneficiamento";
        public const string Fabricacao = "Fabricação";
        public const string AtivacaoDeCustos = "Ativação de custos";
        public const string QuebraTecnica = "Quebra técnica";
        public const string CustoQuebraTecnica = "Custo quebra técnica";
        public const string RetencaoRecepcaoSaida = "Retenção recepção saída";
        public const string RetencaoRecepcaoEntrada = "Retenção recepção entrada";
        public const string OrdemDeServico = "Ordem de serviço";
        public const string ConsumoDeRacoesDaPecuaria = "Consumo de rações da pecuária";
        public const string PesagemVacinacao = "Pesagem/vacinação";
        public const string ApontamentoDeOrdemDeServico = "Apontamento de OS";
        public const string ItemDePedidoDeVenda = "Item de Pedido de Venda";
        public const string EntradaDeMateriaPrimaPacking = "Matéria prima packing";
        public const string EmbalamentoPacking = "Embalamento de caixas packing";

        /// <summary>
        /// Returns a display label for a stored origin: null gives an empty string, a mapped code
        /// gives its label, and anything else comes back as passed. Example:
        /// "RequisicaoDeMateriais" gives "Requisição", while "Transferência" is returned unchanged.
        /// </summary>
        public static string Format(string origem)
        {
            // A null switch value would reach the default branch and return null, so this check
            // makes the result never null.
            if (origem == null)
                return string.Empty;

            // Matching is exact and case-sensitive, so "requisicaodemateriais" falls to the
            // default and is returned unchanged.
            switch (origem)
            {
                case ImplantacaoDeSaldo: return "Implantação de saldo";
                case NotaFiscalDeFornecedor: return "Nota fiscal";
                case RequisicaoDeMateriais: return "Requisição";
                case RetiradaSemRequisicao: return "Retirada sem requisição";
                case AbastecimentoDeCombustivel: return "Abastecimento";
                case ProducaoDeRacao: return "Produção";
                case EstornoProducaoDeRacao: return "Estorno de produção";
                case OrdemDeCarregamentoDeRacao: return "Ordem de carregamento";
                case ConsumoDeRacao: return "Consumo";
                case AplicacaoDeInsumos: return "Ficha de aplicação";
                default: return origem;
            }
        }
    }
}
