using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TabelaDeClassificacaoDeGraosRepository : RepositoryBase, ITabelaDeClassificacaoDeGraosRepository
    {
        public TabelaDeClassificacaoDeGraosBO ConsultaTabela(int idTabela)
        {
            throw new NotImplementedException();
        }

        public void ExcluiTabela(int idTabela)
        {
            throw new NotImplementedException();
        }

        public void SalvaTabela(TabelaDeClassificacaoDeGraosBO tabela)
        {
            throw new NotImplementedException();
        }
    }
}
