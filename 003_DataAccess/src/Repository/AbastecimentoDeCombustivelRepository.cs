using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AbastecimentoDeCombustivelRepository : RepositoryBase, IAbastecimentoDeCombustivelRepository
    {
        public AbastecimentoDeCombustivelBO ConsultaAbastecimento(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiAbastecimento(int idAbastecimento)
        {
            throw new NotImplementedException();
        }

        public void IncluiAbastecimentos(IEnumerable<AbastecimentoDeCombustivelBO> abastecimentos)
        {
            throw new NotImplementedException();
        }

        public void SalvaAbastecimento(AbastecimentoDeCombustivelBO abastecimento)
        {
            throw new NotImplementedException();
        }
    }
}
