using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BeneficiamentoRepository : RepositoryBase, IBeneficiamentoRepository
    {
        public BeneficiamentoBO ConsultaBeneficiamento(int id)
        {
            throw new NotImplementedException();
        }

        public void ExcluiBeneficiamento(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaBeneficiamento(BeneficiamentoBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
