using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContaDoBudgetRepository : RepositoryBase, IContaDoBudgetRepository
    {
        public ContaDoBudgetBO ConsultaConta(int idConta)
        {
            throw new NotImplementedException();
        }

        public void ExcluiConta(int idConta)
        {
            throw new NotImplementedException();
        }

        public void ExcluiContas(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaConta(ContaDoBudgetBO conta)
        {
            throw new NotImplementedException();
        }
    }
}
