using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class NotaFiscalDeCompraRepository : RepositoryBase, INotaFiscalDeCompraRepository
    {
        public void CarregaUnidadesDeMedidaDaOrdemDeCompra(NotaFiscalDeCompraBO nota)
        {
            throw new NotImplementedException();
        }

        public NotaFiscalDeCompraBO ConsultaNota(int idNota, IRepositorio repositorio)
        {
            throw new NotImplementedException();
        }

        public void ExcluiNota(int idNota)
        {
            throw new NotImplementedException();
        }

        public List<NotaFiscalDeCompraBO> ListaCuponsFiscaisAcobertados(int id)
        {
            throw new NotImplementedException();
        }

        public List<NotaFiscalDeCompraBO> ListaNotas(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaNota(NotaFiscalDeCompraBO nota)
        {
            throw new NotImplementedException();
        }
    }
}
