using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrcamentoRepository : RepositoryBase, IOrcamentoRepository
    {
        public void ExcluiOrcamento(int idOrcamento)
        {
            throw new NotImplementedException();
        }

        public void SalvaOrcamento(OrcamentoBO orcamento)
        {
            throw new NotImplementedException();
        }
    }
}
