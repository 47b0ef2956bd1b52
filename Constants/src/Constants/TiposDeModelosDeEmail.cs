/*
 * Labels kinds of email template as mixed-case display text, one constant each, with no list
 * helper. Values are matched as exact text, so case, accents and spacing must agree; CTe is the
 * bare acronym.
 */
namespace Constants.Constants
{
    public class TiposDeModelosDeEmail
    {
        
        public const string NotaFiscalDeServicos = "Nota fiscal de serviços";
        public const string FaturaDeServicos = "Fatura de serviços";
        public const string BoletoBancario = "Boleto bancário";
        public const string NotificacaoDePagamento = "Notificação de pagamento";
        public const string NotificacaoDeOrdemDeServicoDORNEVO = "Notificação de ordem de serviço DORNEVO";
        public const string SolicitacaoDeAprovacaoDeOrdemDeCompra = "Solicitacao de aprovacao de ordem de compra";
        public const string SolicitacaoDeAprovacaoDeRequisicaoDeCompra = "Solicitação de aprovação de requisição de compra";
        public const string NotaFiscalDeSaida = "Nota fiscal de saída";
        public const string CTe = "CTe";
    }
}
