/*
 * Declares MovimentacaoFinanceiraBO persistence. CarregaPool takes a start date, lookups and
 * deletes take single ids, and saves come in single and bulk forms. Several Lista methods select
 * movimentacoes through a related key: a contract id, a conta corrente, a conciliacao,
 * adiantamentos to fornecedores, or explicit ids.
 */
using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IMovimentacaoFinanceiraRepository
    {
        void CarregaPool(DateTime dataInicial);
        MovimentacaoFinanceiraBO ConsultaMovimentacao(int idMovimentacaoFinanceira);
        /// <summary>
        /// A lookup separate from ConsultaMovimentacao, with the same int-to-BO shape.
        /// </summary>
        MovimentacaoFinanceiraBO ConsultaMovimentacaoDeSaldoInicial(int id);
        void ExcluiMovimentacao(int idMovimentacaoFinanceira);
        List<MovimentacaoFinanceiraBO> ListaLiberacoesDoFinanciamento(int idContrato);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesConciliadas(int idContaCorrente);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesDaConciliacao(int idConciliacao);
        /// <summary>
        /// Takes a collection of adiantamento ids and returns the movimentacoes for all of them in
        /// one list.
        /// </summary>
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesDosAdiantamentosAFornecedores(IEnumerable<int> idsAdiantamentosFornecedorParaAtualizar);
        List<MovimentacaoFinanceiraBO> ListaMovimentacoesIdentificadas(IEnumerable<int> idsMovimentacoes);
        void SalvaMovimentacao(MovimentacaoFinanceiraBO movimentacaoFinanceiraDeOrigem);
        void SalvaMovimentacoes(IEnumerable<MovimentacaoFinanceiraBO> movimentacoesFinanceiras);
    }
}
