/*
 * Declares PagamentoDeTituloBO persistence: two CarregaPool variants that each take a start date,
 * single and bulk save and delete, and lists by adiantamento, movimentacao financeira or titulo
 * id.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IPagamentoDeTituloRepository
    {
        void CarregaPoolPorAdiantamentoCompensado(DateTime dataInicial);
        void CarregaPoolPorMovimentacaoFinanceira(DateTime dataInicial);
        /// <summary>
        /// Takes an idMovimentacao, not a pagamento id.
        /// </summary>
        PagamentoDeTituloBO ConsultaPagamento(int idMovimentacao);
        /// <summary>
        /// Takes a parameter named idOrigemDaBaixa, while ExcluiPagamentos takes idsPagamentos.
        /// </summary>
        void ExcluiPagamento(int idOrigemDaBaixa);
        void ExcluiPagamentos(IEnumerable<int> idsPagamentos);
        List<PagamentoDeTituloBO> ListaCompensacoesDoAdiantamento(int id);
        List<PagamentoDeTituloBO> ListaPagamentosDaMovimentacao(int idMovimentacaoFinanceira);
        List<PagamentoDeTituloBO> ListaPagamentosDoTitulo(int id);
        void SalvaPagamento(PagamentoDeTituloBO pagamento);
        void SalvaPagamentos(IEnumerable<PagamentoDeTituloBO> pagamentosDeTitulos);
    }
}
