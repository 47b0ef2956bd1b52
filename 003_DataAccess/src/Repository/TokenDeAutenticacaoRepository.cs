using DataAccess.Entity;
using Domain.Ixverencao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TokenDeAutenticacaoRepository : RepositoryBase, ITokenDeAutenticacaoRepository
    {
        public TokenDeAutenticacaoBO Consulta(string token)
        {
            throw new NotImplementedException();
        }
    }
}
