using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RequisicaoDeMaterialRepository : RepositoryBase, IRequisicaoDeMaterialRepository
    {
        public RequisicaoDeMaterialBO ConsultaRequisicao(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaRequisicao(RequisicaoDeMaterialBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
