using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CreditoDeContaAReceberRepository : RepositoryBase, ICreditoDeContaAReceberRepository
    {
        public void CarregaPool()
        {
            throw new NotImplementedException();
        }

        public List<CreditoDeContaAReceberDTO> ListaCreditosDeContaAReceber(int idContaAReceber)
        {
            throw new NotImplementedException();
        }
    }
}
