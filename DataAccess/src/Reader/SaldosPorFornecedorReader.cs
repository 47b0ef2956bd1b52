/*
 * Computes, per company and supplier, what remains unpaid on payables of every type except
 * Previsao: each payable's principal plus exchange variation, less the same two parts summed over
 * its payments. Per-payable balances are read into memory, and those at or below zero are dropped,
 * so an overpaid payable does not offset the others. The rest are summed by company and supplier,
 * and the part due before today is counted as overdue. Supplier name and tax ids come from one
 * more query, and the lines are sorted by supplier name, then company.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// What is still owed to each supplier by each company: the principal (with exchange
    /// variation) of the payables, not forecasts, less what was paid of it, split into overdue and
    /// falling due.
    /// </summary>
    public class SaldosPorFornecedorReader : BasicReader
    {
        public SaldosPorFornecedorDTO ListaSaldosPorFornecedor()
        {
            // Today at midnight; a payable due today is not overdue, since its date is not before
            // this.
            var hoje = DateTime.Today;

            // A payable with no payments gets a null sum, which becomes 0, so its whole amount is
            // the balance.
            var saldos = (from conta in Db.GetTable<ContaAPagar>()
                          where conta.Tipo != "Previsao"
                          let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id)
                                       .Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                          select new
                          {
                              conta.IdEmpresa,
                              conta.IdFornecedor,
                              conta.DataVencimento,
                              Saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                          }).ToList()
                         .Where(s => s.Saldo > 0m)
                         .GroupBy(s => new { s.IdEmpresa, s.IdFornecedor })
                         .Select(g => new
                         {
                             g.Key.IdEmpresa,
                             g.Key.IdFornecedor,
                             Saldo = g.Sum(s => s.Saldo),
                             Vencido = g.Where(s => s.DataVencimento.Date < hoje).Sum(s => s.Saldo)
                         }).ToList();

            var idsFornecedores = saldos.Select(s => s.IdFornecedor).Distinct().ToList();
            var fornecedores = Db.GetTable<ClienteFornecedorEntity>().Where(f => idsFornecedores.Contains(f.Id))
                .Select(f => new { f.Id, f.Nome, f.Cnpj, f.Cpf }).ToDictionary(f => f.Id);

            // The amount falling due is the balance less the overdue part, e.g. 500 owed with 200
            // past due gives 300.
            return new SaldosPorFornecedorDTO
            {
                Itens = saldos.Select(s => new SaldosPorFornecedorDTO.Item
                {
                    IdEmpresa = s.IdEmpresa,
                    IdFornecedor = s.IdFornecedor,
                    NomeDoFornecedor = fornecedores.ContainsKey(s.IdFornecedor) ? fornecedores[s.IdFornecedor].Nome : null,
                    CnpjDoFornecedor = fornecedores.ContainsKey(s.IdFornecedor) ? fornecedores[s.IdFornecedor].Cnpj : null,
                    CpfDoFornecedor = fornecedores.ContainsKey(s.IdFornecedor) ? fornecedores[s.IdFornecedor].Cpf : null,
                    SaldoAPagar = s.Saldo,
                    SaldoVencido = s.Vencido,
                    SaldoAVencer = s.Saldo - s.Vencido
                }).OrderBy(i => i.NomeDoFornecedor).ThenBy(i => i.IdEmpresa).ToList()
            };
        }
    }
}
