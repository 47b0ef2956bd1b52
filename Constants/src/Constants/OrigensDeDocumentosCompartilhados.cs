/*
 * Origin labels for shared documents: twenty sentence-case texts with no list. Some equal texts
 * elsewhere: Nota Fiscal de Fornecedor matches the advance-settlement origin, Ordem de serviço
 * matches the input-application origin, and Tributo Sobre Folha matches the accounts-payable
 * origin. Others differ, such as Ordem de Compra against the joined OrdemDeCompra accounts-payable
 * text, so the classes are not interchangeable. OrdemDeServico and OrdemDeServicoDORNEVO are
 * separate values.
 */
namespace Constants.Constants
{
    public class OrigensDeDocumentosCompartilhados
    {
        public const string NotaFiscalDeFornecedor = "Nota Fiscal de Fornecedor";
        public const string ObrigacaoAgendada = "Obrigação Agendada";
        public const string ContaAPagar = "Conta a Pagar";
        public const string ContaAReceber = "Conta a Receber";
        public const string OrdemDeServicoDORNEVO = "Ordem de Serviço DORNEVO";
        public const string MovimentacaoFinanceira = "Movimentação financeira";
        public const string OrdemDeCompra = "Ordem de Compra";
        public const string RequisicaoDeCompra = "Requisição de Compra";
        public const string ContratoDeVendaDeGraos = "Contrato de Venda de Grãos";
        public const string NotaFiscalDeSaida = "Nota Fiscal de Saída";
        public const string ClienteFornecedor = "Cliente ou Fornecedor";
        public const string AgendaDeManutencoes = "Agenda de Manutenções";
        public const string Imobilizado = "Imobilizado";
        public const string ContratoDeFinanciamento = "Contrato de Financiamento";
        public const string OrdemDeServico = "Ordem de serviço";
        public const string ContratoDeServicosAgricolas = "Contrato de Serviços Agrícolas";
        public const string ContratoDeServicos = "Contrato de Serviços";
        public const string FolhaDePagamento = "Folha de Pagamento";
        public const string TributoSobreFolha = "Tributo Sobre Folha";
        public const string PrescricaoDeMedicamentosParaRacao = "Prescrição de Medicamentos para Ração";
    }
}
