using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BudgetRepository : RepositoryBase, IBudgetRepository
    {
        public void ExcluiBudget(int idBudget)
        {
            throw new NotImplementedException();
        }

        public void SalvaBudget(BudgetBO budget)
        {
            throw new NotImplementedException();
        }
    }
}
