using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EmpenhoRepository : RepositoryBase, IEmpenhoRepository
    {
        public EmpenhoBO ConsultaEmpenho(int idEmpenho)
        {
            throw new NotImplementedException();
        }

        public SumarioDeComprasPorEmpenhoDTO ConsultaSumarioDeCompras(int id)
        {
            throw new NotImplementedException();
        }
    }
}
