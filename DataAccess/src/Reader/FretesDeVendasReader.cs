/*
 * Lists sales freight. QueryFretes is the shared query of transport documents whose origin is a
 * sales invoice, with company, carrier, invoice and customer names. Each ListaFretes overload adds
 * one filter to it and wraps the loaded rows in the DTO. Settled or not is decided by the payment
 * authorization id; the closing date is only carried along.
 */
using System.Collections.Generic;
using System.Linq;
using Constants.Constants;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Freight of sales: the transport bills whose origin is a sales invoice. A freight is settled
    /// once it is linked to a payment authorization.
    /// </summary>
    public class FretesDeVendasReader : BasicReader
    {
        private IQueryable<FretesDeVendasDTO.Frete> QueryFretes
        {
            get
            {
                // The company join is an inner join, so documents without a matching company are
                // dropped. The carrier, invoice and customer are outer joins, and the customer is
                // reached through the invoice. IdOrigem is joined to sales invoices for every
                // document, and the origin condition then keeps only those from sales invoices.
                // Rows are sorted by issue date, then number.
                return from conhecimento in Db.GetTable<ConhecimentoDeTransporteEntity>()
                       join empresa in Db.GetTable<EmpresaEntity>() on conhecimento.IdEmpresa equals empresa.Id
                       join transportadora in Db.GetTable<ClienteFornecedorEntity>() on conhecimento.IdTransportadora equals transportadora.Id into transportadoras
                       from transportadora in transportadoras.DefaultIfEmpty()
                       join nota in Db.GetTable<NotaFiscalDeSaidaEntity>() on conhecimento.IdOrigem equals nota.Id into notas
                       from nota in notas.DefaultIfEmpty()
                       join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id into clientes
                       from cliente in clientes.DefaultIfEmpty()
                       where conhecimento.Origem == OrigensDeFretes.NotaFiscalDeSaida
                       orderby conhecimento.DataDeEmissao, conhecimento.Numero
                       select new FretesDeVendasDTO.Frete
                       {
                           Id = conhecimento.Id,
                           IdEmpresa = conhecimento.IdEmpresa,
                           NomeDaEmpresa = empresa.Nome,
                           DataDeEmissao = conhecimento.DataDeEmissao,
                           Numero = conhecimento.Numero,
                           Serie = conhecimento.Serie,
                           IdTransportadora = conhecimento.IdTransportadora,
                           NomeDaTransportadora = transportadora.Nome,
                           IdNota = conhecimento.IdOrigem,
                           NumeroDaNotaFiscal = nota.NumeroNotaFiscal,
                           NomeDoCliente = cliente.Nome,
                           PesoLiquido = conhecimento.PesoLiquido,
                           ValorTotalLiquido = conhecimento.ValorTotalLiquido,
                           DataDeFechamento = conhecimento.DataDeFechamento,
                           IdAutorizacaoDePagamento = conhecimento.IdAutorizacaoDePagamento
                       };
            }
        }

        public FretesDeVendasDTO ListaFretes(bool incluirFretesALiquidar, bool incluirFretesLiquidados)
        {
            // The flags combine with OR. Both true keeps every freight and both false keeps none.
            // Only IdAutorizacaoDePagamento is checked.
            var fretes = QueryFretes.Where(f => (incluirFretesALiquidar && f.IdAutorizacaoDePagamento == null)
                                                || (incluirFretesLiquidados && f.IdAutorizacaoDePagamento != null));
            return new FretesDeVendasDTO { Fretes = fretes.ToList() };
        }

        public FretesDeVendasDTO ListaFretes(List<int> ids)
        {
            // A null id list becomes empty, so the result is an empty freight list.
            var lista = ids ?? new List<int>();
            return new FretesDeVendasDTO { Fretes = QueryFretes.Where(f => lista.Contains(f.Id)).ToList() };
        }
    }
}
