using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OperadorRepository : RepositoryBase, IOperadorRepository
    {
        public OperadorBO ConsultaOperador(int idOperador)
        {
            throw new NotImplementedException();
        }

        public void CriaPool()
        {
            throw new NotImplementedException();
        }

        public void ExcluiOperadores(IEnumerable<int> idsOperadores)
        {
            throw new NotImplementedException();
        }

        public void SalvaOperador(OperadorBO operador)
        {
            throw new NotImplementedException();
        }
    }
}
