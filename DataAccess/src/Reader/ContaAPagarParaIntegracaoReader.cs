/*
 * Builds, in a single query that runs at the final ToList, the list of a supplier's payables in
 * one company whose principal is not yet covered by supplier-invoice integrations. The list is
 * sorted by due date and then document number, and each payable carries the amount integrated and
 * the date of its latest payment.
 */
using System.Linq;
using Constants.Constants;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists a supplier's payables in a company whose principal is not yet fully tied to
    /// supplier invoices, with the amount already tied to each one.
    /// </summary>
    public class ContaAPagarParaIntegracaoReader : BasicReader
    {
        public ContasAPagarParaIntegracaoDTO Lista(int idEmpresa, int idFornecedor)
        {
            // integrado sums the integrations of the payable type whose object is this payable, 0
            // when there are none. A principal of 1000 with 600 integrated is listed with 600
            // integrated, while 1000 integrated drops the payable.
            var itens = from conta in Db.GetTable<ContaAPagar>()
                        where conta.IdEmpresa == idEmpresa && conta.IdFornecedor == idFornecedor
                        let integrado = Db.GetTable<IntegracaoDeNotaFiscalDeFornecedor>()
                            .Where(i => i.TipoDeIntegracao == TiposDeIntegracaoDeNotasFiscaisDeFornecedores.ContaAPagar && i.IdObjeto == conta.Id)
                            .Sum(i => (decimal?)i.Valor) ?? 0m
                        let ultimoPagamento = Db.GetTable<PagamentoDeTitulo>()
                            .Where(p => p.IdContaAPagar == conta.Id)
                            .Max(p => (System.DateTime?)p.DataPagamento)
                        where conta.ValorPrincipal > integrado
                        orderby conta.DataVencimento, conta.NumeroDocumento
                        select new ContasAPagarParaIntegracaoDTO.Item
                        {
                            // DataDoUltimoPagamento is null for a payable with no payments, since
                            // Max over the nullable dates of an empty set gives null.
                            Id = conta.Id,
                            DataEmissao = conta.DataEmissao,
                            DataVencimento = conta.DataVencimento,
                            DataDoUltimoPagamento = ultimoPagamento,
                            NumeroDocumento = conta.NumeroDocumento,
                            NumeroParcela = conta.NumeroParcela,
                            Tipo = conta.Tipo,
                            Valor = conta.ValorPrincipal,
                            ValorIntegrado = integrado
                        };
            return new ContasAPagarParaIntegracaoDTO { Itens = itens.ToList() };
        }
    }
}
