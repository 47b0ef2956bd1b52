/*
 * Lists the payment authorizations whose reference date lies between the two bounds, both
 * inclusive, ordered by date then id. Each one carries the sum of its items' authorized values,
 * and one query does it all.
 */
using DataAccess.Entity;
using DataTransfer.Proxy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The payment authorizations of a period of reference dates, with the total they authorize.
    /// </summary>
    public class AutorizacoesDePagamentoProxyReader : BasicReader
    {
        public List<AutorizacaoDePagamentoProxy> Lista(DateTime dataInicial, DateTime dataFinal)
        {
            return (from autorizacao in Db.GetTable<AutorizacaoDePagamentoEntity>()
                    where autorizacao.DataDeReferencia >= dataInicial && autorizacao.DataDeReferencia <= dataFinal
                    orderby autorizacao.DataDeReferencia, autorizacao.Id
                    select new AutorizacaoDePagamentoProxy
                    {
                        // ValorAutorizado is a correlated subquery per authorization. The decimal?
                        // cast lets an authorization with no items sum to null, which ?? then
                        // turns into 0.
                        Id = autorizacao.Id,
                        DataDeReferencia = autorizacao.DataDeReferencia,
                        IdContaCorrente = autorizacao.IdContaCorrente,
                        PagamentoAutorizado = autorizacao.PagamentoAutorizado,
                        ValorAutorizado = Db.GetTable<ItemDeAutorizacaoDePagamentoEntity>().Where(i => i.IdAutorizacao == autorizacao.Id).Sum(i => (decimal?)i.ValorAutorizado) ?? 0m
                    }).ToList();
        }
    }
}
