using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ReciboDeServicosRepository : RepositoryBase, IReciboDeServicosRepository
    {
        public ReciboDeServicosBO ConsultaRecibo(int idRecibo)
        {
            throw new NotImplementedException();
        }

        public void ExcluiRecibo(int idRecibo)
        {
            throw new NotImplementedException();
        }

        public List<ReciboDeServicosBO> ListaRecibos(IEnumerable<int> idsRecibos)
        {
            throw new NotImplementedException();
        }

        public void SalvaRecibo(ReciboDeServicosBO recibo)
        {
            throw new NotImplementedException();
        }

        public void SalvaRecibos(IEnumerable<ReciboDeServicosBO> recibos)
        {
            throw new NotImplementedException();
        }
    }
}
