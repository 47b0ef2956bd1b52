using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PedidoDeRacaoRepository : RepositoryBase, IPedidoDeRacaoRepository
    {
        public PedidoDeRacaoBO ConsultaPedido(int idPedido)
        {
            throw new NotImplementedException();
        }

        public PedidoDeRacaoBO ConsultaPedidoUsandoItem(int idItemDePedido)
        {
            throw new NotImplementedException();
        }

        public void SalvaPedido(PedidoDeRacaoBO pedido)
        {
            throw new NotImplementedException();
        }
    }
}
