using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CustoDeArmazenagemRepository : RepositoryBase, ICustoDeArmazenagemRepository
    {
        public void ExcluiCustos(IEnumerable<int> idsCustos)
        {
            throw new NotImplementedException();
        }

        public List<CustoDeArmazenagemBO> ListaCustos(IEnumerable<int> idsCustos)
        {
            throw new NotImplementedException();
        }

        public List<CustoDeArmazenagemBO> ListaCustos(int idLocalDeArmazenagem, int idItemDeEstoque)
        {
            throw new NotImplementedException();
        }

        public void SalvaCustos(IEnumerable<CustoDeArmazenagemBO> custos)
        {
            throw new NotImplementedException();
        }
    }
}
