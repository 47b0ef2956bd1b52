using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ReceitaESocialRepository : RepositoryBase, IReceitaESocialRepository
    {
        public ReceitaESocialBO ConsultaReceita(int id)
        {
            throw new NotImplementedException();
        }

        public void CriaPool()
        {
            throw new NotImplementedException();
        }

        public void ExcluiReceitas(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaReceita(ReceitaESocialBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
