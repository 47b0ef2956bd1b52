/*
 * Names kinds of system notification as full mixed-case phrases, one constant each. Eight of them
 * describe a condition, such as overdue titles, negative balances or accounts without
 * reconciliation; Destaque and NovaVersao do not. No list is built, so callers reach each kind
 * only by direct reference.
 */
namespace Constants.Constants
{
    public class TiposDeNotificacoesDoSistema
    {

        public const string Destaque = "Destaque";
        public const string NovaVersao = "Instalada nova versão";
        public const string PrevisoesDeContasAPagarVencidas = "Previsões de contas a pagar vencidas";
        public const string PrevisoesDeContasAReceberVencidas = "Previsões de contas a receber vencidas";
        public const string TitulosAPagarVencidos = "Títulos a pagar vencidos";
        public const string TitulosAReceberVencidos = "Títulos a receber vencidos";
        public const string SaldosNegativosEmContaCorrente = "Saldos negativos em conta corrente";
        public const string ContasCorrentesSemConciliacao = "Contas correntes sem conciliação";
        public const string AdiantamentosAFornecedoresSemContinuidade = "Adiantamentos a fornecedores sem continuidade";
        public const string AdiantamentosDeClientesSemContinuidade = "Adiantamentos de clientes sem continuidade";
    }
}
