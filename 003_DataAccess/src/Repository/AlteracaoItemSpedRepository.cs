using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AlteracaoItemSpedRepository : RepositoryBase, IAlteracaoItemSpedRepository
    {
        public List<AlteracaoItemSpedBO> ListaAlteracoes(int idItemDeEstoque)
        {
            throw new NotImplementedException();
        }

        public void Salva(AlteracaoItemSpedBO alteracao)
        {
            throw new NotImplementedException();
        }
    }
}
