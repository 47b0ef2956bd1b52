using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ReciboRepository : RepositoryBase, IReciboRepository
    {
        public ReciboBO ConsultaRecibo(string origem, int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiRecibo(int idRecibo)
        {
            throw new NotImplementedException();
        }

        public void IncluiRecibos(IEnumerable<ReciboBO> recibos)
        {
            throw new NotImplementedException();
        }

        public void Salva(ReciboBO recibo)
        {
            throw new NotImplementedException();
        }

        public void SalvaRecibo(ReciboDTO recibo)
        {
            throw new NotImplementedException();
        }
    }
}
