using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EmbaladeiraRepository : RepositoryBase, IEmbaladeiraRepository
    {
        public EmbaladeiraBO ConsultaEmbaladeira(int idEmbaladeira)
        {
            throw new NotImplementedException();
        }

        public void ExcluiEmbaladeiras(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public List<EmbaladeiraBO> ListaEmbaladeiras(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public void SalvaEmbaladeira(EmbaladeiraBO embaladeiraBO)
        {
            throw new NotImplementedException();
        }
    }
}
