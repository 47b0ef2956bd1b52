using DataAccess.Entity;
using Domain.Nuntec;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ParametrosDeIxverencaoNuntecRepository : RepositoryBase, IParametrosDeIxverencaoNuntecRepository
    {
        public ParametrosDeIxverencaoNuntecBO ConsultaParametros()
        {
            throw new NotImplementedException();
        }

        public void SalvaParametros(ParametrosDeIxverencaoNuntecBO parametros)
        {
            throw new NotImplementedException();
        }
    }
}
