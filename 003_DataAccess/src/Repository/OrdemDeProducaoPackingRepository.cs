using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeProducaoPackingRepository : RepositoryBase, IOrdemDeProducaoPackingRepository
    {
        public OrdemDeProducaoPackingBO ConsultaOrdem(int idOrdemDeProducaoPacking)
        {
            throw new NotImplementedException();
        }

        public void ExcluiOrdens(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeProducaoPackingBO> ListaOrdens(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public void SalvaOrdem(OrdemDeProducaoPackingBO ordemBO)
        {
            throw new NotImplementedException();
        }

        public void SalvaRelacaoNotasFiscaisDeSaida(OrdemDeProducaoPackingBO ordemBO)
        {
            throw new NotImplementedException();
        }
    }
}
