using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AlteracaoParticipanteSpedRepository : RepositoryBase, IAlteracaoParticipanteSpedRepository
    {
        public void Salva(IEnumerable<AlteracaoParticipanteSpedBO> alteracoes)
        {
            throw new NotImplementedException();
        }
    }
}
