using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeCompraRepository : RepositoryBase, IOrdemDeCompraRepository
    {
        public OrdemDeCompraBO Consulta(string uidOrdemDeCompra)
        {
            throw new NotImplementedException();
        }

        public OrdemDeCompraBO Consulta(int idOrdem)
        {
            throw new NotImplementedException();
        }

        public OrdemDeCompraBO Consulta(string origem, int idOrigem)
        {
            throw new NotImplementedException();
        }

        public OrdemDeCompraBO ConsultaOrdemPeloIdDoItem(int idItemDeOrdemDeCompra)
        {
            throw new NotImplementedException();
        }

        public void ExcluiOrdem(int idOrdem)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeCompraBO> ListaOrdens(string origem, IEnumerable<int> idsOrigens)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeCompraBO> ListaOrdens(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeCompraBO> ListaOrdensRelacionadasANotaFiscalDeCompra(int id)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<OrdemDeCompraBO> ordensDeCompraGerados)
        {
            throw new NotImplementedException();
        }

        public void Salva(OrdemDeCompraBO ordem)
        {
            throw new NotImplementedException();
        }
    }
}
