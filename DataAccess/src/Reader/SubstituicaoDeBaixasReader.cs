/*
 * Reads the payables and payment records of one supplier and projects them into nested DTO types
 * for a replacement screen. The two methods are independent queries, each filtered on the
 * payable's IdFornecedor and materialised with ToList.
 */
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class SubstituicaoDeBaixasReader : BasicReader
    {
        /// <summary>
        /// Sorting by Id after the due date gives payables that share a due date a fixed order.
        /// </summary>
        public List<SubstituicaoDeBaixasDTO.ContaAPagar> ListaContasAPagar(int idFornecedor)
        {
            var query = Db.ContasAPagar
                .Where(contaAPagar => contaAPagar.IdFornecedor == idFornecedor)
                .OrderBy(contaAPagar => contaAPagar.DataVencimento).ThenBy(contaAPagar => contaAPagar.Id)
                .Select(contaAPagar => new SubstituicaoDeBaixasDTO.ContaAPagar
                {
                    DataVencimento = contaAPagar.DataVencimento,
                    Id = contaAPagar.Id,
                    NumeroDocumento = contaAPagar.NumeroDocumento,
                    NumeroParcela = contaAPagar.NumeroParcela,
                    Valor = contaAPagar.Valor
                });
            return query.ToList();
        }

        public List<SubstituicaoDeBaixasDTO.Baixa> ListaBaixas(int idFornecedor)
        {
            // This is an inner join, so a payable with no payments adds nothing, and one with
            // three payments yields three Baixa rows. The supplier filter is applied through the
            // payable because payments are matched only by IdContaAPagar. No ordering is applied.
            var query = Db.ContasAPagar
                .Join(Db.GetTable<PagamentoDeTitulo>(), contaAPagar => contaAPagar.Id, pagamento => pagamento.IdContaAPagar, (contaAPagar, pagamento) => new { contaAPagar, pagamento })
                .Where(join => join.contaAPagar.IdFornecedor == idFornecedor)
                .Select(join => new SubstituicaoDeBaixasDTO.Baixa
                {
                    DataPagamento = join.pagamento.DataPagamento,
                    Id = join.pagamento.Id,
                    IdContaAPagar = join.pagamento.IdContaAPagar,
                    IdContaCorrente = join.pagamento.IdContaCorrente,
                    IdMovimentacaoFinanceira = join.pagamento.IdMovimentacaoFinanceira,
                    ValorPago = join.pagamento.ValorPago
                });
            return query.ToList();
        }
    }
}
