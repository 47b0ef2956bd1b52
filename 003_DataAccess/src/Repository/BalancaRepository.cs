using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BalancaRepository : RepositoryBase, IBalancaRepository
    {
        public BalancaBO ConsultaBalanca(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaBalanca(BalancaBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
