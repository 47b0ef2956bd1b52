/*
 * Lists the receipts of one business unit's receivables within a date range, as DTOs, in a single
 * query. Each receipt is joined to its receivable, which supplies the unit, due date, document,
 * instalment and customer. It is optionally joined to its cash movement, whose date becomes the
 * credit date when one is found. Rows come out in receipt date and id order.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the receipts of receivables for the data exports.
    /// </summary>
    public class RecebimentoDeTituloReader : BasicReader
    {
        /// <summary>
        /// The receipts, within the period, of the receivables of one business unit; the credit
        /// date is the date of the cash movement the receipt made, or the receipt date without one.
        /// </summary>
        public List<RecebimentoDeTituloDTO> ListaRecebimentosDaUnidadeDeNegocio(int idUnidadeDeNegocio, BasicPeriodoDTO periodo)
        {
            // The range runs from the start date's midnight up to, but not including, the midnight
            // after the end date.
            var inicio = periodo.DataInicial.Date;
            var fimExclusivo = periodo.DataFinal.Date.AddDays(1);

            // The inner join drops receipts whose receivable is missing, and the left join keeps
            // receipts with no movement. The unit filter is applied to the receivable.
            return (from recebimento in Db.GetTable<RecebimentoDeTitulo>()
                    join conta in Db.GetTable<ContaAReceber>() on recebimento.IdContaAReceber equals conta.Id
                    join movimentacao in Db.GetTable<MovimentacaoFinanceiraEntity>() on recebimento.IdMovimentacaoFinanceira equals movimentacao.Id into movimentacoes
                    from movimentacao in movimentacoes.DefaultIfEmpty()
                    where conta.IdUnidadeDeNegocio == idUnidadeDeNegocio &&
                          recebimento.DataRecebimento >= inicio && recebimento.DataRecebimento < fimExclusivo
                    orderby recebimento.DataRecebimento, recebimento.Id
                    select new RecebimentoDeTituloDTO
                    {
                        IdRecebimento = recebimento.Id,
                        IdContaAReceber = conta.Id,
                        IdOrigemDaContaAReceber = conta.IdOrigem,
                        DataRecebimento = recebimento.DataRecebimento,
                        DataVencimento = conta.DataVencimento,
                        DataCredito = movimentacao != null ? movimentacao.Data : recebimento.DataRecebimento,
                        IdContaCorrente = recebimento.IdContaCorrente,
                        NumeroDocumento = conta.NumeroDocumento,
                        NumeroDoCheque = recebimento.NumeroDoCheque,
                        NumeroParcela = conta.NumeroParcela,
                        IdMovimentacaoFinanceira = recebimento.IdMovimentacaoFinanceira,
                        IdCliente = conta.IdCliente,
                        ValorPrincipal = recebimento.ValorPrincipal,
                        ValorDosJuros = recebimento.ValorDosJuros,
                        ValorDaMulta = recebimento.ValorDaMulta,
                        ValorDeOutrosAcrescimos = recebimento.ValorDeOutrosAcrescimos,
                        ValorDaVariacaoCambial = recebimento.ValorDaVariacaoCambial,
                        ValorDosDescontos = recebimento.ValorDosDescontos,
                        ValorRecebido = recebimento.ValorRecebido
                    }).ToList();
        }
    }
}
