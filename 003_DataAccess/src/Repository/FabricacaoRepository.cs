using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FabricacaoRepository : RepositoryBase, IFabricacaoRepository
    {
        public FabricacaoBO ConsultaFabricacao(int id)
        {
            throw new NotImplementedException();
        }

        public void ExcluiFabricacao(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaFabricacao(FabricacaoBO bo)
        {
            throw new NotImplementedException();
        }

        public void SalvaFabricacoes(IEnumerable<FabricacaoBO> bos)
        {
            throw new NotImplementedException();
        }
    }
}
