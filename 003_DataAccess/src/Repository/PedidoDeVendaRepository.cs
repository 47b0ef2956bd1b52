using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PedidoDeVendaRepository : RepositoryBase, IPedidoDeVendaRepository
    {
        public PedidoDeVendaBO ConsultaPedido(int idPedido)
        {
            throw new NotImplementedException();
        }

        public void ExcluiPedidos(IEnumerable<int> idsPedidos)
        {
            throw new NotImplementedException();
        }

        public List<PedidoDeVendaBO> ListaPedidos(IEnumerable<int> idsPedidos)
        {
            throw new NotImplementedException();
        }

        public void SalvaPedido(PedidoDeVendaBO pedido)
        {
            throw new NotImplementedException();
        }
    }
}
