/*
 * Result messages for processing bank billing returns: one success text and six failure reasons.
 * No list is provided, so each message is referenced through its constant.
 */
namespace Constants.Constants
{
    public class MensagensDeRetornoDeCobranca
    {
        public const string Sucesso = "Sucesso";
        public const string BoletoNaoEncontrado = "Boleto não encontrado";
        public const string CodigoDeOcorrenciaDesconhecido = "Código de ocorrência desconhecido";
        public const string ValorIncorreto = "Valor incorreto";
        public const string BoletoJaBaixado = "Boleto já baixado";
        public const string BoletoJaLiquidado = "Boleto já liquidado";
        public const string EntradaJaConfirmada = "Entrada já confirmada";
    }
}
