using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EntregaDeCompraRepository : RepositoryBase, IEntregaDeCompraRepository
    {
        public void ExcluiEntregasDaNota(int idNota)
        {
            throw new NotImplementedException();
        }

        public void ExcluiEntregasDoConhecimentoDeTransporte(int idConhecimento)
        {
            throw new NotImplementedException();
        }

        public List<EntregaDeCompraBO> ListaEntregasDeItensDeOrdensDeCompras(IEnumerable<int> idsItensDeOrdense)
        {
            throw new NotImplementedException();
        }

        public List<EntregaDeCompraBO> ListaEntregasDeNotaFiscalDeCompra(int id)
        {
            throw new NotImplementedException();
        }

        public List<EntregaDeCompraBO> ListaEntregasDeOrdemDeCompra(int id)
        {
            throw new NotImplementedException();
        }

        public List<TotalEntreguePorItemDeOrdemDeCompraDTO> ListaTotaisEntreguesPorItemDeOrdem(IEnumerable<int> idsItensDeOrdem)
        {
            throw new NotImplementedException();
        }

        public void Salva(EntregaDeCompraBO entrega)
        {
            throw new NotImplementedException();
        }
    }
}
