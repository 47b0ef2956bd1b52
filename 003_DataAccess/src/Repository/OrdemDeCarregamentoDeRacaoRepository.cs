using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeCarregamentoDeRacaoRepository : RepositoryBase, IOrdemDeCarregamentoDeRacaoRepository
    {
        public OrdemDeCarregamentoDeRacaoBO ConsultaOrdem(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiOrdem(int idOrdem)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeCarregamentoDeRacaoBO> ListaOrdens(IEnumerable<int> idsOrdens)
        {
            throw new NotImplementedException();
        }

        public void SalvaOrdem(OrdemDeCarregamentoDeRacaoBO ordemBO)
        {
            throw new NotImplementedException();
        }
    }
}
