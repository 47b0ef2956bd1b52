using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AtivacaoDeCustosRepository : RepositoryBase, IAtivacaoDeCustosRepository
    {
        public void ExcluiAtivacoes(IEnumerable<AtivacaoDeCustosBO> ativacoes)
        {
            throw new NotImplementedException();
        }

        public List<AtivacaoDeCustosBO> ListaAtivacoes(IEnumerable<int> idsAtivacoes)
        {
            throw new NotImplementedException();
        }

        public void SalvaAtivacao(AtivacaoDeCustosBO ativacao)
        {
            throw new NotImplementedException();
        }
    }
}
