using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ApropriacaoDoBudgetRepository : RepositoryBase, IApropriacaoDoBudgetRepository
    {
        public ApropriacaoDoBudgetBO Consulta(string origem, int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void Exclui(ApropriacaoDoBudgetBO apropriacao)
        {
            throw new NotImplementedException();
        }

        public void Exclui(string origem, IEnumerable<int> idsOrigens)
        {
            throw new NotImplementedException();
        }

        public List<ApropriacaoDoBudgetBO> Lista(string origem, IEnumerable<int> idsOrigens)
        {
            throw new NotImplementedException();
        }

        public void Salva(ApropriacaoDoBudgetBO apropriacao)
        {
            throw new NotImplementedException();
        }
    }
}
