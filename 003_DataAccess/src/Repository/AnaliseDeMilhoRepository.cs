using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AnaliseDeMilhoRepository : RepositoryBase, IAnaliseDeMilhoRepository
    {
        public AnaliseDeMilhoBO ConsultaAnalise(int idAnalise)
        {
            throw new NotImplementedException();
        }

        public void ExcluiAnalises(IEnumerable<int> idsAnalises)
        {
            throw new NotImplementedException();
        }

        public void SalvaAnalise(AnaliseDeMilhoBO analise)
        {
            throw new NotImplementedException();
        }
    }
}
