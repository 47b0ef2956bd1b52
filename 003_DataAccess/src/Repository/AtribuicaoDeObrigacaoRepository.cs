using DataAccess.Entity;
using Domain.Obrigacoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AtribuicaoDeObrigacaoRepository : RepositoryBase, IAtribuicaoDeObrigacaoRepository
    {
        public List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsAtribuicoes)
        {
            throw new NotImplementedException();
        }

        public List<AtribuicaoDeObrigacaoBO> Lista(IEnumerable<int> idsObrigacoes, IEnumerable<int> idsClientes)
        {
            throw new NotImplementedException();
        }

        public void Salva(AtribuicaoDeObrigacaoBO atribuicao)
        {
            throw new NotImplementedException();
        }
    }
}
