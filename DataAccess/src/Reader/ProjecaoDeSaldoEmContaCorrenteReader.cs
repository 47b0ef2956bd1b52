using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Projects the balance of a bank account to a reference date from its financial movements.
    /// </summary>
    public class ProjecaoDeSaldoEmContaCorrenteReader : BasicReader
    {
        /// <summary>
        /// The balance of the movements dated up to today (entries add, outgoings subtract), the net
        /// of the movements dated after today up to the reference date (whole day); the DTO adds them.
        /// </summary>
        public ProjecaoDeSaldoEmContaCorrenteDTO ConsultaProjecao(DateTime dataDeReferencia, int idContaCorrente)
        {
            var amanha = DateTime.Today.AddDays(1);
            var fim = dataDeReferencia.Date.AddDays(1);
            var movimentacoes = Db.GetTable<MovimentacaoFinanceiraEntity>().Where(m => m.IdContaCorrente == idContaCorrente);

            var saldoAtual = movimentacoes.Where(m => m.Data < amanha)
                .Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)) ?? 0m;
            var futura = movimentacoes.Where(m => m.Data >= amanha && m.Data < fim)
                .Sum(m => (decimal?)(m.Natureza == "ENTRADA" ? m.Valor : m.Natureza == "SAIDA" ? -m.Valor : 0m)) ?? 0m;

            return new ProjecaoDeSaldoEmContaCorrenteDTO
            {
                IdContaCorrente = idContaCorrente,
                DataDeReferencia = dataDeReferencia,
                ValorDoSaldoAtual = saldoAtual,
                ValorDaMovimentacaoFutura = futura
            };
        }
    }
}
