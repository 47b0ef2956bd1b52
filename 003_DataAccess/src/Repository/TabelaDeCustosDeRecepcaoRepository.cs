using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TabelaDeCustosDeRecepcaoRepository : RepositoryBase, ITabelaDeCustosDeRecepcaoRepository
    {
        public TabelaDeCustosDeRecepcaoBO Consulta(int idTabela)
        {
            throw new NotImplementedException();
        }

        public void ExcluiTabela(int idTabela)
        {
            throw new NotImplementedException();
        }

        public void SalvaTabela(TabelaDeCustosDeRecepcaoBO tabela)
        {
            throw new NotImplementedException();
        }
    }
}
