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
            // Conditions are combined into one query and run only at ToList, giving active
            // customers sorted by name.
            var query = QueryClientesFornecedores;
            query = query.Where(c => c.IsCliente);
            query = query.Where(c => c.IsAtivo);
            query = query.OrderBy(c => c.Nome);

            return query.ToList();
        }
    }
}
