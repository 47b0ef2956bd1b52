/*
 * Runs one query that picks payables by kind and works out each one's open balance, then flattens
 * the result into a grid list in memory. The balance is principal plus exchange variation minus
 * the same two parts of every payment. Only payables still owing are kept, ordered by supplier
 * name, due date and id. The loop then puts a collapsed summary row before each supplier's
 * payables and adds the TOTAL row last. Grouping in memory keeps the query's order, so suppliers
 * stay in name order and each block stays in due-date order.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The open payables (what is still to pay of principal and exchange variation), forecasts
    /// and/or titles, grouped by supplier: each supplier's total row comes before its payables,
    /// and the listing ends with the total row.
    /// </summary>
    public class RelatorioDeContasAPagarPorFornecedorReader : BasicReader
    {
        /// <summary>
        /// previsao admits payables of kind "Previsao" and titulo admits every other kind; with
        /// both false no payable passes, and the result is just a TOTAL row of 0.
        /// </summary>
        public ContasAPagarPorFornecedorDTO MontaRelatorio(bool previsao, bool titulo)
        {
            // The cast to decimal? makes the sum of no payments null, which ?? turns into 0.
            // Example: principal 1000 and variation 50, with payments of 600+0 and 300+20, give
            // pago 920 and saldo 130. A payable paid in full (saldo 0) or overpaid (negative) is
            // left out.
            var contas = (from conta in Db.GetTable<ContaAPagar>()
                          where (previsao && conta.Tipo == "Previsao") || (titulo && conta.Tipo != "Previsao")
                          join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                          join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                          let pago = Db.GetTable<PagamentoDeTitulo>().Where(p => p.IdContaAPagar == conta.Id).Sum(p => (decimal?)(p.ValorPrincipal + p.ValorDaVariacaoCambial)) ?? 0m
                          let saldo = conta.ValorPrincipal + conta.ValorDaVariacaoCambial - pago
                          where saldo > 0m
                          orderby fornecedor.Nome, conta.DataVencimento, conta.Id
                          select new ContasAPagarPorFornecedorDetailDTO
                          {
                              // Valor carries the open balance, not the payable's original amount.
                              Id = conta.Id,
                              IdFornecedor = conta.IdFornecedor,
                              NomeDoFornecedor = fornecedor.Nome,
                              IdEmpresa = conta.IdEmpresa,
                              NomeDaEmpresa = empresa.Nome,
                              Tipo = conta.Tipo,
                              DataEmissao = conta.DataEmissao,
                              DataVencimento = conta.DataVencimento,
                              NumeroDocumento = conta.NumeroDocumento,
                              Valor = saldo
                          }).ToList();

            var linhas = new List<ContasAPagarPorFornecedorDetailDTO>();
            // Suppliers are keyed by id and name together, so two suppliers with the same name
            // still get separate blocks.
            foreach (var doFornecedor in contas.GroupBy(c => new { c.IdFornecedor, c.NomeDoFornecedor }))
            {
                // Only the summary row gets IsGroupSummary and IsCollapsed; its Valor is the sum
                // of the balances of this supplier's payables.
                linhas.Add(new ContasAPagarPorFornecedorDetailDTO
                {
                    IsGroupSummary = true,
                    IsCollapsed = true,
                    Caption = doFornecedor.Key.NomeDoFornecedor,
                    IdFornecedor = doFornecedor.Key.IdFornecedor,
                    NomeDoFornecedor = doFornecedor.Key.NomeDoFornecedor,
                    Valor = doFornecedor.Sum(c => c.Valor)
                });
                // The supplier's payables follow right after its summary row, in due-date order.
                linhas.AddRange(doFornecedor);
            }
            // The TOTAL sums the query's payables, not the summary rows, so no balance is counted
            // twice.
            linhas.Add(new ContasAPagarPorFornecedorDetailDTO { IsSummary = true, Caption = "TOTAL", Valor = contas.Sum(c => c.Valor) });

            return new ContasAPagarPorFornecedorDTO { Details = new BindingList<ContasAPagarPorFornecedorDetailDTO>(linhas) };
        }
    }
}
