/*
 * Lists clients from the base repository's client and supplier query, either all active ones or
 * those with crop-year sales invoices not yet carried by any invoice item, ordered by name in both
 * cases.
 */
namespace DataAccess.Reader
{
    using DataTransfer.Proxy;
    using DataAccess.Repository;
    using System.Collections.Generic;
    using System.Linq;

    public class ClienteFornecedorProxyReader : RepositoryBase
    {
        public List<ClienteFornecedorProxy> ListaClientesAtivos()
        {
            var query = QueryClientesFornecedores;
            query = query.Where(c => c.IsCliente);
            query = query.Where(c => c.IsAtivo);
            query = query.OrderBy(c => c.Nome);

            return query.ToList();
        }

        /// <summary>
        /// The clients, by name, with sales invoices of the crop year that no invoice (fatura)
        /// carries yet.
        /// </summary>
        public List<ClienteFornecedorProxy> ListaClientesComVendasAFaturar(int idAnoAgricola)
        {
            // This query is not run here; it is composed into the invoice query below, so the
            // exclusion happens in one database round trip.
            var faturadas = Db.GetTable<DataAccess.Entity.ItemDeFaturaEntity>().Where(i => i.TipoDeOrigem == VendasAFaturarReader.NotaFiscalDeSaida).Select(i => i.IdOrigem);
            // Distinct keeps one id per client even if it has several pending invoices; ToList
            // runs the query so the next step checks ids against an in-memory list.
            var idsClientes = Db.GetTable<DataAccess.Entity.NotaFiscalDeSaidaEntity>()
                .Where(n => n.IdAnoAgricola == idAnoAgricola && !faturadas.Contains(n.Id))
                .Select(n => n.IdCliente).Distinct().ToList();
            return QueryClientesFornecedores.Where(c => idsClientes.Contains(c.Id)).OrderBy(c => c.Nome).ToList();
        }
    }
}
