/*
 * Lists the payments of titles made in a period by every company whose name equals nomeEmpresa,
 * one row per payment, in a single database query. Each payment is joined to its payable account,
 * and through that account to the company and the supplier. The current account is an optional
 * join, so a payment without one still appears, only with no account name. Rows come sorted by
 * supplier name, then payment date, then payable account id.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payments made by a company (by name) to its suppliers in a period, by supplier and date.
    /// </summary>
    public class RelatorioDePagamentosAFornecedorReader : BasicReader
    {
        public List<PagamentoAFornecedorDTO> MontaRelatorio(string nomeEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            var inicio = dataInicial.Date;
            // The range is half-open: its end is midnight at the start of the day after dataFinal.
            // Payments made at any hour of the final day are included, and any time on either
            // given date is ignored.
            var fim = dataFinal.Date.AddDays(1);
            return (from pagamento in Db.GetTable<PagamentoDeTitulo>()
                    join conta in Db.GetTable<ContaAPagar>() on pagamento.IdContaAPagar equals conta.Id
                    join empresa in Db.GetTable<EmpresaEntity>() on conta.IdEmpresa equals empresa.Id
                    join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on conta.IdFornecedor equals fornecedor.Id
                    join contaCorrente in Db.GetTable<ContaCorrenteEntity>() on pagamento.IdContaCorrente equals contaCorrente.Id into contasCorrentes
                    from contaCorrente in contasCorrentes.DefaultIfEmpty()
                    where empresa.Nome == nomeEmpresa && pagamento.DataPagamento >= inicio && pagamento.DataPagamento < fim
                    orderby fornecedor.Nome, pagamento.DataPagamento, conta.Id
                    select new PagamentoAFornecedorDTO
                    {
                        IdContaAPagar = conta.Id,
                        IdFornecedor = conta.IdFornecedor,
                        NomeDoFornecedor = fornecedor.Nome,
                        Data = pagamento.DataPagamento,
                        NomeDaEmpresa = empresa.Nome,
                        NomeDaContaCorrente = contaCorrente.Nome,
                        Valor = pagamento.ValorPago,
                        DataVencimento = conta.DataVencimento,
                        Origem = conta.Origem,
                        Situacao = conta.Tipo,
                        NumeroDoDocumento = conta.NumeroDocumento
                    }).ToList();
        }
    }
}
