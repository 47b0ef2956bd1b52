using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class VersaoDeRequisicaoDeCompraRepository : RepositoryBase, IVersaoDeRequisicaoDeCompraRepository
    {
        public int ConsultaNumeroDaUltimaVersao(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaVersao(VersaoDeRequisicaoDeCompraBO versao)
        {
            throw new NotImplementedException();
        }
    }
}
