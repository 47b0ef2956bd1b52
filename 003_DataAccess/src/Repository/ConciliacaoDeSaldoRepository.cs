using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ConciliacaoDeSaldoRepository : RepositoryBase, IConciliacaoDeSaldoRepository
    {
        public void ExcluiConciliacao(int idConciliacao)
        {
            throw new NotImplementedException();
        }

        public void SalvaConciliacao(ConciliacaoDeSaldoBO conciliacao)
        {
            throw new NotImplementedException();
        }
    }
}
