/*
 * Lists a company's service receipts for one calendar month in a single query, joining each to its
 * customer and working out, inside the query, which invoice billed it and what its items total.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class ReciboDeServicosProxyReader : BasicReader
    {
        /// <summary>
        /// The company's receipts issued in the month, by date, with their customer, invoice and
        /// totals (gross is the sum of the items, net is gross less the discount).
        /// </summary>
        public List<ReciboDeServicosProxy> ListaRecibos(int idEmpresa, int ano, int mes)
        {
            // The range runs from the first day of the month up to, but not including, the first
            // day of the next, so the last day counts at any hour; a month outside 1 to 12 makes
            // the DateTime constructor throw.
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);

            // The receipt's own IdFatura wins; otherwise the lowest invoice id among invoice items
            // of origin "RECIBO DE SERVIÇOS" that name it, or null. Items are summed as decimal?
            // and defaulted to 0, so a receipt without items totals 0; items of 100 and 50 with a
            // discount of 20 give 150 and 130.
            var recibos = from recibo in Db.GetTable<ReciboDeServicosEntity>()
                          join cliente in Db.GetTable<ClienteFornecedorEntity>() on recibo.IdCliente equals cliente.Id
                          where recibo.IdEmpresa == idEmpresa && recibo.DataDeEmissao >= inicio && recibo.DataDeEmissao < fim
                          let idFatura = recibo.IdFatura ?? Db.GetTable<ItemDeFaturaEntity>()
                              .Where(i => i.TipoDeOrigem == "RECIBO DE SERVIÇOS" && i.IdOrigem == recibo.Id).Select(i => (int?)i.IdFatura).Min()
                          let valorTotal = Db.GetTable<ItemDeReciboDeServicosEntity>().Where(i => i.IdRecibo == recibo.Id).Sum(i => (decimal?)i.Valor) ?? 0
                          orderby recibo.DataDeEmissao, recibo.Id
                          select new ReciboDeServicosProxy
                          {
                              Id = recibo.Id,
                              DataDeEmissao = recibo.DataDeEmissao,
                              ValorDoDesconto = recibo.ValorDoDesconto,
                              NomeDoCliente = cliente.Nome,
                              IdFatura = idFatura,
                              DataDaFatura = Db.GetTable<FaturaEntity>().Where(f => f.Id == idFatura).Select(f => (DateTime?)f.DataDeEmissao).Min(),
                              ValorTotal = valorTotal,
                              ValorTotalLiquido = valorTotal - recibo.ValorDoDesconto
                          };
            return recibos.ToList();
        }
    }
}
