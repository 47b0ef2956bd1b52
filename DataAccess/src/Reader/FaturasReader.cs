/*
 * Reads invoices for reporting: the invoices of one month with the names of their company and
 * client, and the item lines of a single invoice. Both methods build LINQ queries over the
 * inherited Db tables and run them at once with ToList. Each call therefore returns a fully loaded
 * list, and the reader keeps no state between calls.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The invoices issued in a month, and the products (items) of one invoice.
    /// </summary>
    public class FaturasReader : BasicReader
    {
        public FaturasDTO ListaFaturas(int ano, int mes)
        {
            // The month is the half-open range from its first day up to the first day of the next
            // month, so invoices issued at any time on the last day still count; an invalid ano or
            // mes makes the DateTime constructor throw.
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);
            // The joins are inner joins, so any invoice whose company or client has no matching
            // row is left out. Invoices issued at the same moment are ordered by Id.
            return new FaturasDTO
            {
                Itens = (from fatura in Db.GetTable<FaturaEntity>()
                         where fatura.DataDeEmissao >= inicio && fatura.DataDeEmissao < fim
                         join empresa in Db.GetTable<EmpresaEntity>() on fatura.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on fatura.IdCliente equals cliente.Id
                         orderby fatura.DataDeEmissao, fatura.Id
                         select new FaturasDTO.Fatura
                         {
                             Id = fatura.Id,
                             DataDeEmissao = fatura.DataDeEmissao,
                             TipoDeFatura = fatura.TipoDeFatura,
                             IdEmpresa = fatura.IdEmpresa,
                             NomeDaEmpresa = empresa.Nome,
                             IdCliente = fatura.IdCliente,
                             NomeDoCliente = cliente.Nome,
                             ValorTotalBruto = fatura.ValorTotalBruto,
                             ValorTotalLiquido = fatura.ValorTotalLiquido
                         }).ToList()
            };
        }

        public List<FaturasDTO.Produto> ListaProdutosDaFatura(int idFatura)
        {
            // Items come in Id order. An idFatura with no items gives an empty list rather than
            // null.
            return Db.GetTable<ItemDeFaturaEntity>()
                .Where(item => item.IdFatura == idFatura)
                .OrderBy(item => item.Id)
                .Select(item => new FaturasDTO.Produto
                {
                    IdFatura = item.IdFatura,
                    TipoDeOrigem = item.TipoDeOrigem,
                    Especificacao = item.Especificacao,
                    Quantidade = item.Quantidade,
                    UnidadeDeMedida = item.UnidadeDeMedida,
                    PrecoUnitario = item.PrecoUnitario,
                    ValorLiquido = item.ValorLiquido
                }).ToList();
        }
    }
}
